/*
 * Drives one perk pickup in play: PerksHandler.SpawnPerk instantiates it and fills its public
 * fields, then Start shows the image and schedules removal after 5 seconds. A collider named
 * "Ball" entering it plays Collected, destroys it 0.15 seconds later and passes id and rank to
 * PerksHandler.
 */
using UnityEngine;

public class PerkHandler : MonoBehaviour
{
    public int id;
    public int arrayid;
    public int currentRank;
    public Sprite image;
    public float cooldown;

    private SpriteRenderer prefabImage;
    private  PerksHandler perksHandler;

    // STATE
    private bool collected = false;

    private void Start()
    {
        perksHandler = GameController.ph;
        prefabImage = transform.GetChild(0).GetComponent<SpriteRenderer>();
        prefabImage.sprite = image;

        Invoke("DestroyPerk", 5);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Ball" && !collected)
        {
            // The flag and the disabled collider keep a second contact within the 0.15 seconds
            // from applying the perk twice.
            collected = true;
            gameObject.GetComponent<Animator>().SetTrigger("Collected");
            Destroy(gameObject, 0.15f);
            GetComponent<Collider2D>().enabled = false;
            perksHandler.HandlePerk(id, currentRank);
        }
    }

    private void DestroyPerk()
    {
        GetComponent<Collider2D>().enabled = false;
        gameObject.GetComponent<Animator>().SetTrigger("Collected");
        Destroy(gameObject, 0.15f);
    }
}
