/*
 * Handles buying and selecting the ball customizations listed as CustomUI children of
 * ballContainer. HandleTransaction opens a purchase prompt or a can't-afford panel. The prompt's
 * yes button calls confirmUnlock, which spends tris, saves the unlocked state and then calls
 * toggle. toggle sets CustomizeHandler.ballId, updates the ball sprite and saved data, then has
 * UpdateAllUI switch off, save and redraw every other item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class CustomDisplayManager : MonoBehaviour {

    public GameObject ballContainer;

    [Header("Confirmation")]
    public GameObject confirmationBox, cantAffordPanel, purchasePanel;
    public Button yesButton;
    public Image itemImage;

    public Text detailText, bonusDetailText;
    public AudioClip clickSound;
    private AudioSource sh;
    private CustomizeHandler ch;

    public Unlock_Notification un;

	// Use this for initialization
	void Start () {
        // Both objects are looked up by name, so the scene must contain them under exactly these
        // names.
        sh = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
        ch = GameObject.Find("Game Controller").GetComponent<CustomizeHandler>();
	}

    public void UpdateAllUI() {
        foreach (Transform child in ballContainer.transform) {
            // Only the item matching the selected ballId keeps activated; every other one is
            // switched off before it is saved and redrawn.
            if(CustomizeHandler.ballId != child.GetComponent<CustomUI>().id) {
                child.GetComponent<CustomUI>().activated = false;
            }
            PlayerData.SaveCustomization(child.GetComponent<CustomUI>().id, child.GetComponent<CustomUI>().locked, child.GetComponent<CustomUI>().activated);
            child.GetComponent<CustomUI>().UpdateUI();
        }
    }

    public void HandleTransaction(int id, string name, float price, GameObject ui) {
        if (GameController.tris >= price) {
            confirmationBox.SetActive(true);
            purchasePanel.SetActive(true);
            itemImage.sprite = ui.GetComponent<CustomUI>().ballImage;
            // The same yes button serves every item, so old listeners are cleared first; otherwise
            // earlier items' unlock calls would also fire.
            yesButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(() => sh.PlayOneShot(clickSound));
            yesButton.onClick.AddListener(() => confirmUnlock(id, price, ui));
            detailText.text = "Would you like to unlock " + name + " ball for " + price + " Tris?";
            bonusDetailText.text = string.Empty;
        }
        else {
            confirmationBox.SetActive(true);
            cantAffordPanel.SetActive(true);
        }
    }


    //sets new selected mode to active, resets old mode
    public void toggle(int id, CustomUI self) {

        //debugging purposes
        string eventName = "ToggleMode";
        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        // Sends the chosen id as a Unity Analytics custom event.
        Analytics.CustomEvent(eventName, parameters);

        //toggle active state
        self.activated = !self.activated;

        //update UI
        self.UpdateUI();

        // Saving and redrawing every item happen only when a different id is selected.
        if (CustomizeHandler.ballId != id) {
            CustomizeHandler.ballId = id;

            //update new ball
            ch.UpdateBall(id);

            PlayerData.SaveCustomization(id, self.locked, self.activated);

            //save new ball
            PlayerData.SaveBallStats();
            // Lets CheckNotification work out the lowest price again.
            CheckNotification.cheapestOption = 0;
            UpdateAllUI();
        }
    }

    public void confirmUnlock(int id, float price, GameObject self)
    {
        //debugging purposes
        string eventName = "PurchaseMode";
        var parameters = new Dictionary<string, object>();
        parameters["id"] = id;
        Analytics.CustomEvent(eventName, parameters);


        // With 120 tris and a price of 50, 70 remain, saved before the item is marked unlocked.
        GameController.tris -= price;
        PlayerData.SaveData();

        //update UI
        self.GetComponent<CustomUI>().locked = false;

        //save state
        PlayerData.SaveCustomization(id, self.GetComponent<CustomUI>().locked, self.GetComponent<CustomUI>().activated);
        self.GetComponent<CustomUI>().UpdateUI();
        confirmationBox.SetActive(false);
        purchasePanel.SetActive(false);
        // The item just bought is selected at once.
        toggle(id, self.GetComponent<CustomUI>());
    }
}
