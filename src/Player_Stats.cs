/*
 * Keeps per-mode statistics in memory, loads them from the save file at Awake, and writes a whole
 * mode back each time one value changes. Each ModeStats entry pairs the numbers for one game mode
 * with the Text fields that display them. The update methods pick an entry by
 * CustomizeHandler.gameId, while saving tags it by the entry's own id. UpdateText pushes every
 * entry's numbers to its labels and must be called for the UI to change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the numbers and labels for one game mode, edited in the inspector as an element of
/// PlayerStats.modeStats.
/// </summary>
[System.Serializable]
public class ModeStats
{
	public string myName;
	/// <summary>
	/// Prefix for every save tag of this mode; for example, 2 gives 2bestScore and 2gold. The
	/// update methods find entries by array index, so each id should equal its index.
	/// </summary>
	public int id;

	public float bestScore;
	public float bestCombo;
	/// <summary>
	/// Saved and loaded under the totalBricks tag, not under a tag of this name.
	/// </summary>
	public float bricksDestroyed;
	public float gamesPlayed;
    /// <summary>
    /// The medal counts are loaded, saved and shown, but no method here changes them.
    /// </summary>
    public float bronze;
    public float silver;
    public float gold;

    /// <summary>
    /// Every label must be assigned, because UpdateText writes each one for every entry.
    /// </summary>
    public Text bestScoreText;
	public Text bestComboText;
	public Text bricksDestroyedText;
	public Text gamesPlayedText;
    public Text bronzeText;
    public Text silverText;
    public Text goldText;
}

public class PlayerStats : MonoBehaviour
{
	/// <summary>
	/// Needs at least three entries, because GetData writes to indices 0, 1 and 2 directly.
	/// </summary>
	public ModeStats[] modeStats;

	private static PlayerStats instance;

	private void Awake()
	{
		GetData();
	}

	private void GetData()
	{
		// Each mode loads only if its bestScore tag exists; otherwise its entry keeps the
		// inspector values. The three blocks differ only in the index.
		if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "bestScore"))
		{
			modeStats[0].bestScore = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "bestScore");
			modeStats[0].bestCombo = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "bestCombo");
			modeStats[0].bricksDestroyed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "totalBricks");
			modeStats[0].gamesPlayed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "gamesPlayed");
            modeStats[0].bronze = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "bronze");
            modeStats[0].silver = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "silver");
            modeStats[0].gold = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 0 + "gold");
        }
		if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "bestScore"))
		{
			modeStats[1].bestScore = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "bestScore");
			modeStats[1].bestCombo = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "bestCombo");
			modeStats[1].bricksDestroyed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "totalBricks");
			modeStats[1].gamesPlayed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "gamesPlayed");
			modeStats[1].bronze = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "bronze");
			modeStats[1].silver = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "silver");
			modeStats[1].gold = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 1 + "gold");
		}
		if (ES2.Exists("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "bestScore"))
		{
			modeStats[2].bestScore = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "bestScore");
			modeStats[2].bestCombo = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "bestCombo");
			modeStats[2].bricksDestroyed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "totalBricks");
			modeStats[2].gamesPlayed = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "gamesPlayed");
			modeStats[2].bronze = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "bronze");
			modeStats[2].silver = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "silver");
			modeStats[2].gold = ES2.Load<float>("playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=" + 2 + "gold");
		}
	}

	/// <summary>
	/// Overwrites the best score without comparing, so any comparison must happen in the caller.
	/// </summary>
	public void UpdateBestScore(float score)
	{
        modeStats[CustomizeHandler.gameId].bestScore = score;
        SaveStats(modeStats[CustomizeHandler.gameId]);
    }

	/// <summary>
	/// Adds one brick and rewrites all seven stats of the mode, so every brick broken triggers a
	/// full save.
	/// </summary>
	public void UpdateBricks()
	{
        modeStats[CustomizeHandler.gameId].bricksDestroyed++;
        SaveStats(modeStats[CustomizeHandler.gameId]);
    }

	public void UpdateGamesPlayed()
	{
        modeStats[CustomizeHandler.gameId].gamesPlayed++;
        SaveStats(modeStats[CustomizeHandler.gameId]);
    }

	/// <summary>
	/// Writes every stat of the mode at once, tagged by mode.id rather than by gameId.
	/// </summary>
	public void SaveStats(ModeStats mode)
	{
		PlayerData.SaveStats(mode.id, mode.bestScore, mode.bestCombo, mode.bricksDestroyed, mode.gamesPlayed, mode.bronze, mode.silver, mode.gold);
	}

	public void UpdateText()
    {
        // Numbers use default float formatting, so 12 shows as 12 and 12.5 shows as 12.5.
        for(int i = 0; i < modeStats.Length; i++) {
            modeStats[i].bestScoreText.text = "Best Score: " + modeStats[i].bestScore.ToString();
            modeStats[i].bestComboText.text = "Best Combo: " + modeStats[i].bestCombo.ToString();
            modeStats[i].bricksDestroyedText.text = "Total Bricks Broken: " + modeStats[i].bricksDestroyed.ToString();
            modeStats[i].gamesPlayedText.text = "Total Games Played: " + modeStats[i].gamesPlayed.ToString();
            modeStats[i].bronzeText.text = modeStats[i].bronze.ToString();
            modeStats[i].silverText.text = modeStats[i].silver.ToString();
            modeStats[i].goldText.text = modeStats[i].gold.ToString();
        }
    }
}
