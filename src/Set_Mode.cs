/*
 * Sets the shared game settings for a chosen mode. Default uses speed 3 and perk bonus 0.1 with id
 * 0; hardcore uses speed 7.5 and bonus 0.5 with id 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Set_Mode : MonoBehaviour
{
    public void SetDefault()
    {
        CustomizeHandler.startingSpeed = 3;
        CustomizeHandler.speedIncrease = 0.5f;
        CustomizeHandler.perkBonus = 0.1f;
        CustomizeHandler.hardcore = false;
        // gameId selects the PlayerStats entry that later stat updates write to.
        CustomizeHandler.gameId = 0;
    }

    public void SetHardcore()
    {
        CustomizeHandler.hardcore = true;
        CustomizeHandler.startingSpeed = 7.5f;
        CustomizeHandler.speedIncrease = 0.5f;
        CustomizeHandler.perkBonus = 0.5f;
        CustomizeHandler.gameId = 1;
    }
}
