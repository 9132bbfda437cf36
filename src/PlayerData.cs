/*
 * Reads and writes the player's progress in one save file through keyed tags, and keeps a few
 * global flags in static fields. GetData either loads saved values into GameController and the
 * static flags or, when the file is absent, seeds defaults and writes them. Awake runs GetData
 * before asking the sibling CustomizeHandler to check customizations, so those checks see loaded
 * data. The other static methods each write one group of tags, mostly with the same encryption
 * parameters in the path string.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
    public static bool hardmode;
    public static bool showAds;
    public static int adNum;

    private void Awake()
    {
        GetData();
        GetComponent<CustomizeHandler>().CheckCustom();
    }

    public void DeleteData()
    {
        // Removes the whole file, so the next GetData takes the first-run path and reseeds every
        // default.
        ES2.Delete("playerData.es");
    }

    public static void SaveData()
    {
        // Only these three values are written here; showAds and hardmode are not part of this
        // save.
        ES2.Save(GameController.tris, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=tris");
        ES2.Save(GameController.perkSpawnChance, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=perkSpawnChance");
        ES2.Save(GameController.extraBalls, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
    }

    public static void SaveStats(int id, float bestScore, float bestCombo, float totalBricks, float gamesPlayed, float bronze, float silver, float gold)
    {
        // Each tag is the mode id followed by the stat name, so id 1 stores its best score under
        // 1bestScore.
        ES2.Save(bestScore, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "bestScore");
        ES2.Save(bestCombo, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "bestCombo");
        ES2.Save(totalBricks, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "totalBricks");
        ES2.Save(gamesPlayed, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "gamesPlayed");
        ES2.Save(bronze, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "bronze");
        ES2.Save(silver, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "silver");
        ES2.Save(gold, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + id + "gold");
    }

    public static void GetData()
    {
        // The check is on the bare file name, so any existing file takes this branch whatever tags
        // it holds.
        if (ES2.Exists("playerData.es"))
        {
            showAds = ES2.Load<bool>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=showAds");
            GameController.tris = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=tris");
            GameController.perkSpawnChance = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=perkSpawnChance");
            GameController.extraBalls = ES2.Load<int>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
            hardmode = ES2.Load<bool>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=hardmode");
        }
        else
        {
            Debug.Log("New Data File");
            // On first run, besides showing the tutorial, this branch seeds tris to 250, perk
            // chance to 0.1, both volumes to 1 and rank 1 for mode 0. It then unlocks and
            // activates customization 0.
            Options_Handler.TutorialPanelPopup();
            GameController.tris = 250;
            ES2.Save(GameController.tris, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=tris");
            GameController.perkSpawnChance = 0.1f;
            ES2.Save(GameController.perkSpawnChance, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=perkSpawnChance");
            // extraBalls is saved with whatever value it already holds, because this branch never
            // assigns it.
            ES2.Save(GameController.extraBalls, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=extraBalls");
            hardmode = false;
            ES2.Save(hardmode, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=hardmode");
            showAds = true;
            ES2.Save(showAds, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=showAds");
            // The volume tags are written without the encryption parameters the other tags use.
            ES2.Save(1f, "playerData.es?tag=soundVolume");
            ES2.Save(1f, "playerData.es?tag=musicVolume");
            ES2.Save(1, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "_currentRank");
            SaveCustomization(0, false, true);
        }
    }

    public static void SaveCustomization(int id, bool locked, bool activated)
    {
        // Each tag is c, then the id, then a suffix, so id 3 writes c3_locked and c3_activated.
        ES2.Save(locked, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + "c" + id + "_locked");
        ES2.Save(activated, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + "c" + id + "_activated");
    }

    public static void SaveBallStats()
    {
        // Stores the currently selected ball id from CustomizeHandler under the ballid tag.
        ES2.Save(CustomizeHandler.ballId, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + "ballid");
    }
}
