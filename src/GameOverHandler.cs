/*
 * Ends a round and shows its results. CallGameOver stops play, then GetTotalScore works out the
 * round's TRI earnings with stacked medal bonuses, adds them to the shared GameController.tris
 * balance and unlocks achievements. Two coroutines then count the score and TRI displays upward.
 * The score counter calls CheckMedal at each step, so medals appear as it passes each threshold.
 * Player stats are read and saved through the PlayerStats object found in Start, and an
 * interstitial or an optional rewarded video can follow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;

public class GameOverHandler : MonoBehaviour {
    [Header("Panels")]
    public GameObject gameOverPanel;
    public GameObject bronzeMedal;
    public Text bronzeText;
    public GameObject silverMedal;
    public Text silverText;
    public GameObject goldMedal;
    public Text goldText;
    public GameObject notificationPanel;
    [Header("Text")]
    public Text TrisText;
    public Text scoreText;
    public Text comboText;
    public Text perkText;
    public GameObject settingsButton;
    public GameObject highscoreText;
    public Text modeBonusText;
    [Header("Panel Colors")]
    public Image[] panels;

    private GameController gameController;
    private float bronzeBonus = 0.0f;
    private float silverBonus = 0.0f;
    private float goldBonus = 0.0f;
    /// <summary>
    /// Medal thresholds compared against the raw game score. They are set in SetMedalReq and stay
    /// zero until Start has run.
    /// </summary>
    private int bronzeRequirement = 0;
    private int silverRequirement = 0;
    private int goldRequirement = 0;
    /// <summary>
    /// Guard flags so each medal is shown and counted in the stats once, even though CheckMedal
    /// runs on every counter step.
    /// </summary>
    private bool bronzeRewarded = false;
    private bool silverRewarded = false;
    private bool goldRewarded = false;
    private float totalScore = 0.0f;
    /// <summary>
    /// Animated counters for the TRI and score displays. They start at zero and only the coroutines
    /// raise them.
    /// </summary>
    private float currentTri = 0;
    private float currentScore = 0;
    private float modeBonus = 0.0f;
    private PlayerStats ps;
    private int rewardCase;
    public GameObject notificationButton;
    public AudioClip gameOverSound;
    [SerializeField] private Text currentTris;
    /// <summary>
    /// TRI balance captured before this round's earnings are added, so the counter animates from
    /// the old balance to the new one.
    /// </summary>
    private float tempTris;

    [Header("Ad")]
    public GameObject confirmationPanel;
    public GameObject rewardButton;
    public GameObject rewardContainer;
    public GameObject quitContainer;
    public Text rewardText;

    void Start() {
        // Needs an object named exactly PlayerStats in the scene. Find returns null otherwise, and
        // the GetComponent call then throws.
        ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();
        gameController = GetComponent<GameController>();
        SetMedalReq();
    }

    void SetMedalReq() {
        bronzeRequirement = 25;
        silverRequirement = 50;
        goldRequirement = 100;
        // Hardcore lowers the thresholds from 25/50/100 to 15/25/50.
        if(CustomizeHandler.hardcore) {
            bronzeRequirement = 15;
            silverRequirement = 25;
            goldRequirement = 50;
        }
    }

    /// <summary>
    /// Adds up score, perk bonuses, combo total and mode bonus, then applies each medal's bonus in
    /// turn to the already-raised total, so the percentages compound. For example, in default mode
    /// with a score of 60 and no other parts: start at 60, bronze adds round(9) to reach 69, silver
    /// adds round(13.8) = 14 to reach 83, and gold is skipped because 60 is under 100.
    /// </summary>
    void GetTotalScore() {
        // CustomizeHandler.perkBonus acts as a multiplier on the raw score here; a score of 40 at
        // 0.25 gives a mode bonus of 10.
        modeBonus = Mathf.Round(gameController.score * CustomizeHandler.perkBonus);
        // Read before the balance is increased at the end of this method.
        tempTris = GameController.tris;
        currentTris.text = tempTris.ToString();
        totalScore = (gameController.score +
            gameController.perkBonus +
            gameController.perksActivated +
            gameController.comboTotal +
            modeBonus);

        if(gameController.score >= bronzeRequirement) {
            // Taking the rounded difference makes this 15 percent of the running total as a whole
            // number.
            bronzeBonus = Mathf.Round(totalScore * 1.15f - totalScore);
            totalScore += bronzeBonus;

            // Achivements
            if(CustomizeHandler.hardcore) {
                PlayerData.SaveCustomization(11, false, false);
                AchievementHandler.Unlock("A Great Start");
            } else {
                PlayerData.SaveCustomization(8, false, false);
                AchievementHandler.Unlock("A Good Start");
            }
        }

        if(gameController.score >= silverRequirement) {
            silverBonus = Mathf.Round(totalScore * 1.20f - totalScore);
            totalScore += silverBonus;

            // Achivements
            if(CustomizeHandler.hardcore) {
                PlayerData.SaveCustomization(12, false, false);
                AchievementHandler.Unlock("Becoming the Best");
            } else {
                PlayerData.SaveCustomization(9, false, false);
                AchievementHandler.Unlock("Getting Better");
            }
        }

        if(gameController.score >= goldRequirement) {
            goldBonus = Mathf.Round(totalScore * 1.25f - totalScore);
            totalScore += goldBonus;

            // Achivements
            if(CustomizeHandler.hardcore) {
                PlayerData.SaveCustomization(13, false, false);
                AchievementHandler.Unlock("The Best");
            } else {
                // Default-mode gold also stores true under the hardmode tag, which matches the
                // unlock hint LevelManager shows while hard mode is locked.
                ES2.Save(true, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=hardmode");
                PlayerData.SaveCustomization(10, false, false);
                AchievementHandler.Unlock("Hardcore");
            }
        }

        // The rewarded video is offered only after earnings are known, since its payout is based
        // on totalScore.
        rewardButton.SetActive(true);        
        // Added here, before CallGameOver calls PlayerData.SaveData, so the save includes the new
        // balance.
        GameController.tris += totalScore;
    }

    /// <summary>
    /// Shows and counts each medal once the animated score reaches its threshold, using the bonus
    /// figures from GetTotalScore; the gameOver check keeps it inert during play. Stats for the
    /// current mode are saved on every call, including calls that change nothing.
    /// </summary>
    void CheckMedal() {
        if(gameController.gameOver) {
            if(currentScore >= bronzeRequirement && !bronzeRewarded) {
                bronzeMedal.SetActive(true);
                bronzeMedal.GetComponent<Animator>().SetTrigger("Enter");
                bronzeText.text = "+" + bronzeBonus.ToString() + "\nTris";
                bronzeRewarded = true;
                ps.modeStats[CustomizeHandler.gameId].bronze++;
            }
            if(currentScore >= silverRequirement && !silverRewarded) {
                silverMedal.SetActive(true);
                silverMedal.GetComponent<Animator>().Play("Enter");
                silverText.text = "+" + silverBonus.ToString() + "\nTris";
                silverRewarded = true;
                ps.modeStats[CustomizeHandler.gameId].silver++;
            }
            if(currentScore >= goldRequirement && !goldRewarded) {
                goldMedal.SetActive(true);
                goldMedal.GetComponent<Animator>().Play("Enter");
                goldText.text = "+" + goldBonus.ToString() + "\nTris";
                goldRewarded = true;
                ps.modeStats[CustomizeHandler.gameId].gold++;
            }
        }

        ps.SaveStats(ps.modeStats[CustomizeHandler.gameId]);
    }

    void ShowAd(){
        // A value in [0,1]; with the 0.85 cut, an eligible call shows the ad about 85 percent of
        // the time.
        float rand = UnityEngine.Random.Range(0f,1f);
        // adNum counts calls, and values of 0 or any odd number never show an ad. The first and
        // second game overs are therefore skipped, and from the third on at most every other one
        // can show an ad.
        if(PlayerData.adNum != 0 && rand <= 0.85f && PlayerData.adNum%2==0 && PlayerData.showAds && Advertisement.IsReady()){
            Advertisement.Show();
        }
        PlayerData.adNum++;
    }

    /// <summary>
    /// The sound, leaderboard submission and analytics event run on every call. Everything else
    /// runs only on the first call of a round, because the gameOver flag is set inside the guard.
    /// </summary>
    public void CallGameOver() {
        gameController.fxAudio.PlayOneShot(gameOverSound);

        // Leaderboards
        if(CustomizeHandler.hardcore) {
            AchievementHandler.SubmitToLeaderboard("Hardcore", gameController.score);
        } else {
            AchievementHandler.SubmitToLeaderboard("Default", gameController.score);
        }

        // Analytics
        Analytics.CustomEvent("GameOver", new Dictionary<string, object> {{ "score", gameController.score }});

        if (gameController.gameOver == false) {
            // Bricks are cleared with the second argument false before gameOver is set;
            // GameController decides what that flag changes.
            GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
            foreach (GameObject brick in bricks) {
                gameController.DestroyBrick(brick.GetComponent<Brick>(), false);
            }
            gameController.gameOver = true;

            //Set panel colors
            foreach(Image image in panels) {
                image.color = new Color(Background_Handler.globalColor.r, Background_Handler.globalColor.g, Background_Handler.globalColor.b, image.color.a);
            }

            ShowAd();

            notificationPanel.SetActive(false);
            settingsButton.SetActive(false);
            // Must run before the texts and coroutines below, which read totalScore and modeBonus,
            // and before the save further down.
            GetTotalScore();
            ps.UpdateGamesPlayed();

            // Compares against the stored best for the current mode before updating it, so the
            // highscore label shows only for a strictly higher score.
            if(gameController.score > ps.modeStats[CustomizeHandler.gameId].bestScore) {
                ps.UpdateBestScore(gameController.score);
                highscoreText.SetActive(true);
            } else {
                highscoreText.SetActive(false);
            }

            scoreText.text = gameController.score.ToString();
            perkText.text = (gameController.perkBonus + gameController.perksActivated).ToString();
            comboText.text = gameController.comboTotal.ToString();
            modeBonusText.text = modeBonus.ToString();
            // Zeroes the ball's velocity so it stops moving once play ends.
            gameController.ball.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            gameOverPanel.SetActive(true);
            PlayerData.SaveData();
            gameController.totalRedirects = 0;
            gameController.gameStarted = false;
            // Both counters run in parallel; ScoreIncrease also drives the medal pop-ups through
            // CheckMedal.
            StartCoroutine(ScoreIncrease());
            TrisText.text = "+" + totalScore.ToString();
            StartCoroutine(TriIncrease());
            CheckAchievement();
            CheckCheapestOption();
        }
    }

    /// <summary>
    /// Raises currentScore by one per wait. The delay totalScore/(totalScore*totalScore*3) reduces
    /// to 1/(3*totalScore) seconds; a total of 83 gives about 0.004 seconds, which is shorter than
    /// a frame, so in practice it steps about once per frame. With a score of 0 the loop never runs
    /// and CheckMedal is not called.
    /// </summary>
    IEnumerator ScoreIncrease() {
		while(currentScore < gameController.score) {
				currentScore++;
                CheckMedal();
                yield return new WaitForSeconds(totalScore/(totalScore * (totalScore*3)));
		}
	}

    /// <summary>
    /// Totals up to 100 count by one; larger totals count by round(totalScore/100), giving roughly
    /// 100 steps, so a total of 830 counts by 8. The last step can overshoot, so the final line
    /// sets the exact sum of the old balance and the earnings.
    /// </summary>
    IEnumerator TriIncrease() {
		while(currentTri < totalScore) {
            if(totalScore <= 100) {
                currentTri++;
            }else {
                currentTri = currentTri + Mathf.Round(totalScore /100);
            }
            currentTris.text = (tempTris + currentTri).ToString();
            yield return new WaitForSeconds(totalScore/(totalScore * (totalScore*3)));
		}
        currentTris.text = (tempTris + totalScore).ToString();
	}

    /// <summary>
    /// Plays the rewardedVideo placement if it is ready; otherwise the button is hidden. The
    /// analytics event records whether the video was started.
    /// </summary>
    public void ShowRewardedAd() {        
        bool shown = false;
        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo")) {
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
            shown = true;
        }else{
            rewardButton.SetActive(false);
        }

        // Analytics
        Analytics.CustomEvent("RewardVideo", new Dictionary<string, object> {{ "shown", shown }});
    }

    /// <summary>
    /// Only a finished video pays out. amount is round(2t - t), which is totalScore itself, so the
    /// round's earnings double: 83 earned gives +83 more. Every listed outcome hides the reward
    /// button.
    /// </summary>
    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result) {
        switch (result) {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                float amount = Mathf.Round(totalScore*2 - totalScore);
                confirmationPanel.SetActive(true);
                rewardContainer.SetActive(true);
                quitContainer.SetActive(false);
                rewardText.text = "+" + amount + " TRIs!";
                GameController.tris += amount;
                // Shows the full balance directly instead of through the counter animation.
                currentTris.text = GameController.tris.ToString();
                PlayerData.SaveData();
                rewardButton.SetActive(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                rewardButton.SetActive(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                rewardButton.SetActive(false);
                break;
        }
    }

    void CheckCheapestOption() {
        // A cheapestOption of zero is treated as nothing to afford, so the button stays hidden.
        if(GameController.tris >= CheckNotification.cheapestOption && CheckNotification.cheapestOption != 0) {
            notificationButton.SetActive(true);
        } else {
            notificationButton.SetActive(false);
        }
    }

    /// <summary>
    /// Sums stats from mode slots 0 and 1, so 60 bricks in one slot and 45 in the other passes the
    /// 100 threshold. The brick thresholds are checked separately, so a total of 1000 or more
    /// unlocks both brick achievements in one call.
    /// </summary>
    void CheckAchievement() {
        float gamesPlayed = ps.modeStats[0].gamesPlayed + ps.modeStats[1].gamesPlayed;
        if(gamesPlayed >= 100) {
            AchievementHandler.Unlock("Restart");
        }

        float bricksDestroyed = ps.modeStats[0].bricksDestroyed + ps.modeStats[1].bricksDestroyed;
        if(bricksDestroyed >= 100) {
            AchievementHandler.Unlock("Poor Bricks");
        }
        if(bricksDestroyed >= 1000) {
            AchievementHandler.Unlock("Brick Breaker");
        }
    }

}
