/*
 * Shows one perk row in the shop: its name, the current rank's description and price, the rank
 * markers reached, and an Unlock or Upgrade button coloured by whether the player can afford it.
 * LoadValues reads the saved rank from ES2; UpdateUI redraws from CurrentRank and rewires the
 * button so a click sends the next rank's details to the PerkDisplayManager. The rank array has
 * one entry per rank, entry 0 being the locked state, so CurrentRank must stay below its length.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Rank
{
    public string description;
    public float cooldown;
    /// <summary>
    /// Cost of moving from this rank to the next; UpdateUI shows rank[CurrentRank].price and the
    /// click charges that same amount.
    /// </summary>
    public float price;
    public Image image;
}

public class PerkUI : MonoBehaviour
{
    /// <summary>
    /// Start does not load this; LoadValues must be called to pick up the saved rank, as
    /// PerksHandler.SpawnPerk does.
    /// </summary>
    public int CurrentRank = 0;
    public  Rank[] rank;
    public PerkDisplayManager pdm;

    [Header("Parts")]
    public Image image;
    public Image activatedImage;
    public Text myDescription;
    public Image backdrop;
    public GameObject unlockButton;
    public GameObject priceButton;
    public Text myPrice;
    public Text myName;
    public int id;
    private SoundHandler sh;
    private UnityEngine.Events.UnityAction transaction;

    [Header("Pieces")]
    public string perkName;
    public Sprite perkImage; 

    void Start()
    {
        sh = GameObject.Find("SoundHandler").GetComponent<SoundHandler>();

        unlockButton.GetComponent<Button>().onClick.AddListener(delegate
        {
            sh.GetComponent<AudioSource>().PlayOneShot(sh.clickSound);
        });

        UpdateUI();
    }

    public void LoadValues()
    {
        // Load Rank
        if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "_currentRank"))
            CurrentRank = ES2.Load<int>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "_currentRank");
        else
            CurrentRank = 0;
    }

    public void UpdateUI()
    {
        myName.text = perkName;
        myDescription.text = rank[CurrentRank].description;
        myPrice.text = rank[CurrentRank].price.ToString();
        image.sprite = perkImage;

        // Lights markers 0 to CurrentRank inclusive; at rank 2, entries 0, 1 and 2 are coloured.
        for (int i = 0; i < CurrentRank+1; i++)
        {
            if (rank[i].image != null)
                rank[i].image.color = new Color(255, 255, 255);
        }

        if (CurrentRank == 0)
        {
            unlockButton.transform.GetChild(0).GetComponent<Text>().text = "Unlock";
            activatedImage.sprite = pdm.lockedActive;
            backdrop.sprite = pdm.lockedBackdrop;
        }            
        else if (CurrentRank + 1 == rank.Length)
        {
            // At the last rank both buttons are hidden, so the listener wired below, which reads
            // rank[CurrentRank+1], can no longer be clicked.
            unlockButton.SetActive(false);
            priceButton.SetActive(false);
            activatedImage.sprite = pdm.unlockedActive;
            backdrop.sprite = pdm.unlockedBackdrop;
        }
        else
        {
            activatedImage.sprite = pdm.unlockedActive;
            backdrop.sprite = pdm.unlockedBackdrop;
            unlockButton.transform.GetChild(0).GetComponent<Text>().text = "Upgrade";
        }
            

        // Green when affordable, red otherwise; this is only a hint, since HandleTransaction
        // checks the balance again.
        if (GameController.tris >= rank[CurrentRank].price)
            unlockButton.GetComponent<Image>().color = new Color(29.0f / 255.0f, 159.0f / 255.0f, 12.0f / 255.0f);
        else
            unlockButton.GetComponent<Image>().color = new Color(159.0f / 255.0f, 12.0f / 255.0f, 12.0f / 255.0f);

        // The last refresh's listener is removed first, so one click opens the transaction once.
        // rank[CurrentRank+1] is read only when the click happens.
        unlockButton.GetComponent<Button>().onClick.RemoveListener(transaction);
        transaction = delegate
        {
            pdm.HandleTransaction(id, perkName, rank[CurrentRank+1].description, rank[CurrentRank].price, CurrentRank, gameObject);
        };
        unlockButton.GetComponent<Button>().onClick.AddListener(transaction);
    }
}
