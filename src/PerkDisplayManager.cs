/*
 * Runs the perk shop's purchase flow. A PerkUI's unlock button calls HandleTransaction, which
 * compares the player's tris with the price and opens either a confirmation panel, whose yes
 * button is rewired for that one perk, or a can't-afford panel. Confirming runs confirmUnlock,
 * which logs an analytics event, deducts the price, raises and saves the perk's rank, refreshes
 * every perk row, and for ids 99 and 98 changes GameController settings. It also holds the locked
 * and unlocked sprites that PerkUI reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PerkDisplayManager : MonoBehaviour
{
    public GameObject container;
    public GameObject perkUIPrefab;

    [Header("Images")] 
    public Sprite lockedBackdrop;
    public Sprite lockedActive;
    public Sprite unlockedBackdrop;
    public Sprite unlockedActive;

    [Header("Confirmation")]
    public GameObject confirmationBox;
    public GameObject purchasePerkPanel;
    public GameObject cantAffordPanel;
    public Button yesButton;
    public Image perkImage;
    public Text detailText;
    public Text bonusDetailText;
    public AudioClip clickSound;
    private AudioSource sh;
    public Transform contentContainer;

    private void Start()
    {
        sh = GameObject.Find("SoundHandler").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only checks and displays; nothing is spent until the yes button runs confirmUnlock.
    /// currentRank is the rank held now, so 0 means the perk is still locked, and price is the cost
    /// of the next rank.
    /// </summary>
    public void HandleTransaction(int id, string name, string bonus, float price, int currentRank, GameObject ui)
    {
        if (GameController.tris >= price)
        {
            confirmationBox.SetActive(true);
            purchasePerkPanel.SetActive(true);
            perkImage.sprite = ui.GetComponent<PerkUI>().perkImage;

            // Clearing first drops the listeners of whichever perk opened the box before; without
            // it, one yes click would also buy every perk shown earlier.
            yesButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(delegate
            {
                sh.PlayOneShot(clickSound);
            });

            yesButton.onClick.AddListener(delegate
            {
                confirmUnlock(id, price, currentRank, ui);
            });

            if (currentRank == 0)
                detailText.text = "Would you like to unlock " + name + " perk for " + price + " Tris?";
            else
                detailText.text = "Would you like to upgrade " + name + " perk for " + price + " Tris?";

            bonusDetailText.text = bonus;
        }
        else
        {
            confirmationBox.SetActive(true);
            // This method only turns these on; it never turns them off.
            cantAffordPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Children of contentContainer without a PerkUI are skipped.
    /// </summary>
    public void UpdateAllUI()
    {
        foreach (Transform child in contentContainer.transform)
        {
            if (child.GetComponent<PerkUI>() != null)
            {
                child.GetComponent<PerkUI>().UpdateUI();
            }
        }
    }

    /// <summary>
    /// Steps run in this order: analytics event with the new rank (currentRank + 1), price deducted
    /// and saved, rank raised and saved, rows refreshed, panels closed, then id-specific settings.
    /// currentRank is the rank before buying, so buying id 98 from rank 1 sets extraBalls to 2.
    /// </summary>
    public void confirmUnlock(int id, float price, int currentRank, GameObject self)
    {
        string eventName = "PurchasePerk";
        Dictionary<string, object> eventParams = new Dictionary<string, object>();
        eventParams.Add("id", id);
        eventParams.Add("rank", currentRank + 1);

        Analytics.CustomEvent(eventName, eventParams);

        GameController.tris -= price;
        PlayerData.SaveData();

        // Raises the PerkUI's own CurrentRank rather than using currentRank + 1, then saves it
        // under the tag built from id.
        self.GetComponent<PerkUI>().CurrentRank++;
        ES2.Save(self.GetComponent<PerkUI>().CurrentRank, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "_currentRank");

        UpdateAllUI(); 
        
        // Zeroes CheckNotification's static cheapestOption once the balance and this perk's next
        // price have changed.
        CheckNotification.cheapestOption = 0;
        confirmationBox.SetActive(false);
        purchasePerkPanel.SetActive(false);

        // Maps the rank held before buying to perkSpawnChance: 0 → 0.2, 1 → 0.4, 2 → 0.6; other
        // ranks leave it as it was. This value gets no tag of its own here.
        if (id == 99)
        {
            if (currentRank == 0)
                GameController.perkSpawnChance = 0.2f;
            else if (currentRank == 1)
                GameController.perkSpawnChance = 0.4f;
            else if (currentRank == 2)
                GameController.perkSpawnChance = 0.6f;
        }
        else if (id == 98)
        {
            // extraBalls becomes currentRank + 1 for ranks 0 to 2 and is saved under its own tag
            // each time.
            if (currentRank == 0)
            {
                GameController.extraBalls = 1;
                ES2.Save(GameController.extraBalls, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
            }
             
            else if (currentRank == 1)
            {
                GameController.extraBalls = 2;
                ES2.Save(GameController.extraBalls, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
            }
                
            else if (currentRank == 2)
            {
                GameController.extraBalls = 3;
                ES2.Save(GameController.extraBalls, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");               
            }
                
        }

        // Saved a second time, after the id-specific changes above.
        PlayerData.SaveData();
    }
}
