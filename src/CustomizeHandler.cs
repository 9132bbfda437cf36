/*
 * Holds static ball settings shared with other scripts and picks the ball sprite. CheckCustom
 * loads the saved ball id or falls back to 0 and calls PlayerData.SaveBallStats, then UpdateBall
 * copies that item's sprite into the static ballImage.
 */
using UnityEngine;

//customizations for UI
[System.Serializable]
public class customization {
    public int id;
    public Sprite image;
}

public class CustomizeHandler : MonoBehaviour {

    public static Sprite ballImage;
    public Sprite tempImage;

    public customization[] customItem;
    public static int ballId, gameId;
    public static bool hardcore;
    public static float startingSpeed, speedIncrease, perkBonus;

    //start of the game
    public void CheckCustom () {
        //check for custom profile
        if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=ballid")) {
            ballId = ES2.Load<int>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=ballid");
        }else {
            //else set default colour
            ballId = 0;
            PlayerData.SaveBallStats();
        }
        UpdateBall(ballId);
	}

    public void UpdateBall(int id) {

        //update variables
        tempImage = customItem[id].image;
        // id is an index into customItem, not a match on the customization id field, so it must be
        // within the array.
        CustomizeHandler.ballImage = tempImage;
    }
}
