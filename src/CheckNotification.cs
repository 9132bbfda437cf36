/*
 * Shows the modes and perks notification badges when the player's tris cover any item with a
 * nonzero price, and keeps the lowest such price in the static cheapestOption. Each check reloads
 * an item's saved values before comparing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckNotification : MonoBehaviour {

	[SerializeField]
    private Transform modesContainer, perksContainer;

	[SerializeField]
    private GameObject modesNotification, perksNotification, statsNotification;

    /// <summary>
    /// Stays 0 until a qualifying price is seen; CustomDisplayManager.toggle resets it to 0.
    /// </summary>
    public static float cheapestOption = 0;

    private void Start() {
        CheckCustomize();
        CheckPerks();
    }


    //check if player can afford anything
    public void CheckCustomize () {
        // Once one item qualifies, found stops later children from hiding the badge, so it ends up
        // shown if any child qualifies; an empty container leaves it unchanged.
        bool found = false;
        foreach (Transform child in modesContainer){
            child.GetComponent<CustomUI>().LoadValues();
            if (GameController.tris >= child.GetComponent<CustomUI>().myPriceText && child.GetComponent<CustomUI>().locked && child.GetComponent<CustomUI>().myPriceText != 0){
                modesNotification.SetActive(true);
                found = true;
                CheckCheapest(child.GetComponent<CustomUI>().myPriceText);
            }else if(!found) {
                modesNotification.SetActive(false);
            }
        }
	}


    public void CheckPerks() {
        bool found = false;
        foreach (Transform child in perksContainer) {
            // The title rows are skipped by name before PerkUI is read from a child.
            if(child.name != "PerksTitle" && child.name != "UpgradesTitle") {
                child.GetComponent<PerkUI>().LoadValues();
                if (GameController.tris >= child.GetComponent<PerkUI>().rank[child.GetComponent<PerkUI>().CurrentRank].price && child.GetComponent<PerkUI>().rank[child.GetComponent<PerkUI>().CurrentRank].price != 0) {
                    perksNotification.SetActive(true);
                    found = true;
                    CheckCheapest(child.GetComponent<PerkUI>().rank[child.GetComponent<PerkUI>().CurrentRank].price);
                }
                else if (!found) {
                    perksNotification.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Keeps the smallest nonzero price: starting from 0, prices 30, 20 and 45 leave 20.
    /// </summary>
    private void CheckCheapest(float num) {
        if(cheapestOption == 0) {
            cheapestOption = num;
        }
        if (num <= cheapestOption && cheapestOption != 0) {
            cheapestOption = num;
        }
    }
}
