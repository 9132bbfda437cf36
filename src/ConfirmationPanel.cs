/*
 * Inspector references for the confirmation and purchase panels, their texts and the remove-ads
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationPanel : MonoBehaviour
{
    public GameObject confirmationPanel;
    public GameObject iapPanel;

    public Text headerText;
    public Text descriptionText;


    public GameObject removeAdsButton;
}
