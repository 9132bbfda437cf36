/*
 * Applies perks during play and decides when a perk pickup appears. One instance survives scene
 * loads; later copies destroy themselves in Start. On its first call in a round, SpawnPerk looks
 * up the Game Controller's components. Each call then spawns a PerkHandler prefab at a random
 * screen point with probability perkPercent, but only when no pickup is active and at least one
 * perk has a saved rank. When a pickup is collected, HandlePerk changes the GameController
 * according to the perk's id and rank and shows a notification with that rank's description and
 * cooldown. Perk ids, save tags and indices into perks are the same numbers.
 */
using UnityEngine;

public class PerksHandler : MonoBehaviour
{
    public PerkUI[] perks;
    public GameObject prefab;
    public GameObject activePerk;
    private NotificationDisplay notificationDisplay;
    private GameController gameController;

    private GameObject currentPerk;
    private GameObject[] allBricks;

    private static PerksHandler instance = null;

    public Sprite brickIncreaseImage;
    public Sprite fasterSpeedImage;

    private void Start()
    {
        // The first instance is kept; any later copy, such as one placed in a reloaded scene,
        // destroys its own GameObject.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);       
    }

    /// <summary>
    /// cr is the rank saved when the pickup spawned. The closing notification reads
    /// perks[id].rank[cr], so id must be a valid index into perks (20 included) and cr into that
    /// perk's ranks. A rank with no branch below changes nothing but still counts as activated and
    /// still shows the notification.
    /// </summary>
    public void HandlePerk(int id, int cr)
    {
        // Relies on the static GameController.gc and a Sound_Handler on the same object.
        GameController.gc.fxAudio.PlayOneShot(GameController.gc.GetComponent<Sound_Handler>().perkSound);
        // gameController is assigned only in SpawnPerk, so a perk can be handled only after
        // SpawnPerk has run in this round.
        gameController.perksActivated++;

        if (id == 0) // Increase Multiplier
        {         
            // Bonus by rank is 5, 10, 15, 25, 30, added to any earlier bonus, so two rank-2
            // pickups give +20.
            if (cr == 1)
                gameController.perkBonus += 5;
            else if (cr == 2)
                gameController.perkBonus += 10;
            else if (cr == 3)
                gameController.perkBonus += 15;
            else if (cr == 4)
                gameController.perkBonus += 25;
            else if (cr == 5)
                gameController.perkBonus += 30;        
        }
        else if (id == 1) // Increase Speed
        {
            // Ranks 1 to 3 pass 0.10, 0.15 and 0.25; other ranks make no call.
            if (cr == 1)
                gameController.SpeedHandler(false, 0.10f);
            else if (cr == 2)
                gameController.SpeedHandler(false, 0.15f);
            else if (cr == 3)
                gameController.SpeedHandler(false, 0.25f);
        }
        else if (id == 2) // Temp Speed
        {
            // Same call at every rank.
            gameController.TempSpeed(true, 3);
        }
        else if (id == 3) // Infinite Redirects
        {
            // A zero count is lifted to 1 before infiniteRedirects is switched on.
            if (gameController.totalRedirects == 0)
                gameController.totalRedirects = 1;

            gameController.infiniteRedirects = true;
        }
        else if (id == 4) // Increase Perk Frequency
        {
            if (cr == 1)
                gameController.perkPercent += 0.05f;
            else if (cr == 2)
                gameController.perkPercent += 0.1f;
            else if (cr == 3)
                gameController.perkPercent += 0.15f;

            // Additive, then clamped to 0..1; for example 0.95 plus a rank-3 0.15 becomes 1.0,
            // after which nearly every SpawnPerk roll succeeds.
            gameController.perkPercent = Mathf.Clamp(gameController.perkPercent, 0, 1);
        }
        else if (id == 5) // Spawn Bricks
        {
            // Spawns two bricks per rank: 2, 4, 6, 8 or 10 for ranks 1 to 5.
            if (cr == 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    gameController.SpawnBrick(true);
                }
            }
            else if (cr == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    gameController.SpawnBrick(true);
                }
            }
            else if (cr == 3)
            {
                for (int i = 0; i < 6; i++)
                {
                    gameController.SpawnBrick(true);
                }
            }
            else if (cr == 4)
            {
                for (int i = 0; i < 8; i++)
                {
                    gameController.SpawnBrick(true);
                }
            }
            else if (cr == 5)
            {
                for (int i = 0; i < 10; i++)
                {
                    gameController.SpawnBrick(true);
                }
            }
        }
        else if (id == 6) // Extra Life
        {
            // Ranks 1 to 3 add that many lives, capped at 3 in HandleExtraLife.
            if (cr == 1) // 1 
            {
                HandleExtraLife(1);
            }                
            else if (cr == 2) // 2
            {
                HandleExtraLife(2);
            }
            else if (cr == 3) // 3
            {
                HandleExtraLife(3);
            }
        }
        else if (id == 7) // Smaller Bricks
        {
            // Sets a fixed scale rather than shrinking by a factor, and only on bricks tagged
            // "Brick" that exist now; bricks spawned later keep their own scale.
            allBricks = GameObject.FindGameObjectsWithTag("Brick");

            foreach (GameObject brick in allBricks)
            {
                // Handle Smaller Bricks
                brick.transform.localScale = new Vector3(0.5f, 0.4f, 1f);
            }
        }
        else if (id == 8) // Destroy Bricks
        {
            // Every tagged brick must carry a Brick component for this call.
            allBricks = GameObject.FindGameObjectsWithTag("Brick");

            foreach (GameObject brick in allBricks)
            {
                // Handle Destroying Bricks
                gameController.DestroyBrick(brick.GetComponent<Brick>(), true);
            }
        }
        else if (id == 9) // Redirects
        {
            // Adds 3, 5 or 7 by rank, then refreshes the label and plays ChangeUp on it; the
            // refresh and animation run even for other ranks.
            if (cr == 1) // 3
                gameController.totalRedirects += 3;
            else if (cr == 2) // 5
                gameController.totalRedirects += 5;
            else if (cr == 3) // 7
                gameController.totalRedirects += 7;

            gameController.UpdateText();
            gameController.redirectsText.GetComponent<Animator>().SetTrigger("ChangeUp");
        }
        else if (id == 20) // Spawn Bricks
        {
            // Spawns a brick every second for the rest of the round; collecting it again restarts
            // the one spawner rather than adding another.
            CancelInvoke("SpawnBrickPerk");
            InvokeRepeating("SpawnBrickPerk", 0, 1);            
        }

        notificationDisplay.DisplayNotification(perks[id].perkImage, perks[id].rank[cr].description, perks[id].rank[cr].cooldown, perks[id].id);
    }

    private void HandleExtraLife(int amount)
    {
        gameController.extraLives += amount;
        // The cap applies after adding: 2 lives plus rank 3 gives 3, not 5.
        gameController.extraLives = Mathf.Clamp(gameController.extraLives, 0, 3);
        gameController.CheckLives();
    }

    private void SpawnBrickPerk()
    {
        // The Unity null check is also true once the round's GameController is destroyed, so the
        // repeating spawner on this persistent object skips ticks until SpawnPerk finds the new
        // one.
        if (gameController != null && !gameController.gameOver && !gameController.usedLife)
        {
            gameController.SpawnBrick(true);
        }
    }

    public void SpawnPerk()
    {
        if (gameController == null)
        {
            gameController = GameObject.Find("Game Controller").GetComponent<GameController>();
            notificationDisplay = GameObject.Find("Game Controller").GetComponent<NotificationDisplay>();
            // A new round: the last round's brick spawner stops.
            CancelInvoke("SpawnBrickPerk");
        }

        // Random.Range with ints excludes its upper bound, so y stays at least 32 pixels below the
        // top; depth 10 places the point 10 units in front of the camera.
        Vector3 chosenSpot = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height - 32), 10));

        float roll = Random.Range(0f, 1f);
        if (roll < gameController.perkPercent)
        {
            // Only one perk is on screen at a time; activePerk becomes null again once the spawned
            // object is destroyed. None spawns while no perk has a saved rank above 0.
            if (activePerk == null && System.Array.Exists(perks, p => { p.LoadValues(); return p.CurrentRank > 0; }))
            {
                // Array.Exists stops at the first match, so only the perks up to the first ranked
                // one reload their saved rank before this draw.
                PerkUI randomPerk = RandomPerk();

                currentPerk = Instantiate(prefab, chosenSpot, Quaternion.identity);
                activePerk = currentPerk;
                currentPerk.GetComponent<PerkHandler>().id = randomPerk.id;
                // Component.name renames the spawned GameObject itself to the PerkUI object's
                // name.
                currentPerk.GetComponent<PerkHandler>().name = randomPerk.name;
                currentPerk.GetComponent<PerkHandler>().currentRank = randomPerk.CurrentRank;
                // The pickup carries the cooldown of the rank held when it spawned, not of any
                // rank bought later.
                currentPerk.GetComponent<PerkHandler>().cooldown = randomPerk.rank[randomPerk.CurrentRank].cooldown;
                currentPerk.GetComponent<PerkHandler>().image = randomPerk.perkImage;
            }            
        }        
    }

    /// <summary>
    /// Keeps drawing random indices until it finds a saved rank above 0; SpawnPerk calls it only
    /// when some perk has one. The index is used as both save id and array index.
    /// </summary>
    private PerkUI RandomPerk()
    {
        bool pick = true;
        int i = 0;
        int cr = 0;
        while (pick)
        {
            i = Random.Range(0, perks.Length);
            if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + i + "_currentRank"))
            {
                cr = ES2.Load<int>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + i + "_currentRank");
                if (cr == 0)
                {
                    pick = true;
                }
                else
                {
                    pick = false;
                }
            }
            else
            {
                i = Random.Range(0, perks.Length);
            }
        }

        // The rank just loaded is written back to the PerkUI, so SpawnPerk copies that value into
        // the pickup.
        perks[i].CurrentRank = cr;
        return perks[i];
    } 
}
