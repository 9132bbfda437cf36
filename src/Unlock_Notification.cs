/*
 * Shows the unlock panel with a text explaining how to earn a locked customization.
 */
using UnityEngine;
using UnityEngine.UI;

public class Unlock_Notification : MonoBehaviour
{
    public GameObject confirmationPanel;
    public GameObject unlockPanel;

    public Text description;


    public void Popup(string text)
    {
        confirmationPanel.SetActive(true);
        unlockPanel.SetActive(true);

        description.text = text;
    }

    public void CustomizeLock(int id)
    {
        string message = string.Empty;

        // Only ids 8 to 13 have a message: 8 to 10 are bronze, silver and gold in default mode,
        // and 11 to 13 are the same in hardcore. Any other id still opens the panel, with an empty
        // description.
        if (id == 13)
        {
            message = "Earn a gold medal in hardcore mode.";
        }
        else if (id == 12)
        {
            message = "Earn a silver medal in hardcore mode.";
        }
        else if (id == 11)
        {
            message = "Earn a bronze medal in hardcore mode.";
        }
        else if (id == 10)
        {
            message = "Earn a gold medal in default mode.";
        }
        else if (id == 9)
        {
            message = "Earn a silver medal in default mode.";
        }
        else if (id == 8)
        {
            message = "Earn a bronze medal in default mode.";
        }
        Popup(message);
    }
}
