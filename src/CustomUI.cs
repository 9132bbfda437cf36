/*
 * Drives one entry in the ball customization list by loading its saved locked and activated flags
 * and then setting its own button, the unlock button and the price display to match. The unlock
 * button goes to CustomDisplayManager.HandleTransaction, and an unlocked, inactive entry's button
 * calls toggle. The manager calls UpdateUI again after each purchase or selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomUI : MonoBehaviour {

    [Header("Parts")]
    public GameObject unlockButton;
    public GameObject priceButton;
    public Text myPrice;

    [HideInInspector]
    public Sprite ballImage;
    public bool activated, locked;
    public string customName;
    public float myPriceText;
    public int id;
    SoundHandler sh;
    public CustomDisplayManager cdm;
    CustomizeHandler ch;

    //gets values from other script
    void Start () {
        ch = GameObject.Find("Game Controller").GetComponent<CustomizeHandler>();
        // id indexes customItem directly, so it must be within that array.
        ballImage = ch.customItem[id].image;
        // The saved flags are loaded before UpdateUI so the entry shows its stored state.
        LoadValues();
        sh = GameObject.Find("SoundHandler").GetComponent<SoundHandler>();

        //set up button clicks
        unlockButton.GetComponent<Button>().onClick.AddListener(() => sh.GetComponent<AudioSource>().PlayOneShot(sh.clickSound));
        // Hands its own price and object over so the manager can unlock and redraw this entry.
        unlockButton.GetComponent<Button>().onClick.AddListener(() => cdm.HandleTransaction(id, customName, myPriceText, gameObject));

        UpdateUI();
    }

    //loads the current state of the customization
    public void LoadValues() {
        // When neither saved entry exists, the locked and activated values set on the component
        // are kept.
        if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=c" + id + "_locked") || ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=c" + id + "_activated")) {

            //update status
            locked = ES2.Load<bool>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=c" + id + "_locked");
            activated = ES2.Load<bool>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=c" + id + "_activated");
        }
    }

    public void UpdateUI() {
        //if theme is unlocked (locked)
        if (!locked) {
            // Listeners are cleared on each redraw so repeated calls don't stack duplicate toggle
            // handlers.
            GetComponent<Button>().onClick.RemoveAllListeners();

            //show active if its activated
            if (!activated) {
                GetComponent<Button>().enabled = true;

                //call toggle function
                GetComponent<Button>().onClick.AddListener(() => cdm.toggle(id,this));
                GetComponent<Button>().onClick.AddListener(() => sh.GetComponent<AudioSource>().PlayOneShot(sh.clickSound));
            }

            //disable unlock button
            unlockButton.SetActive(false);
            priceButton.SetActive(false);

            //show the active button
            if (activated) {
                unlockButton.SetActive(true);
                // The active entry's unlock button turns into a disabled "ACTIVE" label.
                unlockButton.GetComponent<Button>().enabled = false;
                unlockButton.transform.GetChild(0).GetComponent<Text>().text = "ACTIVE";
            }
        }
        else
        {
            GetComponent<Button>().enabled = false;
            unlockButton.SetActive(true);
            priceButton.SetActive(true);
            myPrice.text = myPriceText.ToString();
        }

        // A locked item priced 0 can't be bought; its click passes the id to cdm.un.CustomizeLock,
        // and the unlock button reads "LOCKED".
        if(myPriceText == 0 && !activated && locked) {
            GetComponent<Button>().enabled = true;
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() => cdm.un.CustomizeLock(id));
            GetComponent<Button>().onClick.AddListener(() => sh.GetComponent<AudioSource>().PlayOneShot(sh.clickSound));
            unlockButton.GetComponent<Button>().enabled = false;
            priceButton.SetActive(false);
            unlockButton.transform.GetChild(0).GetComponent<Text>().text = "LOCKED";
        }
        //display unlockbutton's status
        if ((GameController.tris >= myPriceText && myPriceText != 0) || !locked) {
            // Green marks an unlocked entry or an affordable nonzero price; with 40 tris and a
            // locked price of 50, the else branch paints it red.
            unlockButton.GetComponent<Image>().color = new Color(29f / 255f, 159f / 255f, 12f / 255f);
        }else {
            unlockButton.GetComponent<Image>().color = new Color(159f / 255f, 12f / 255f, 12f / 255f);
        }
    }
}
