/*
 * Shows the current GameController.tris on this object's Text, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriPanel : MonoBehaviour
{
    void Update()
    {
        if (gameObject.activeSelf)
        {
            GetComponent<Text>().text = GameController.tris.ToString();
        }
    }
}
