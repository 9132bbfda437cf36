/*
 * Checks what ending a round pays and records: tris added to the saved total, bonus and medal
 * texts, per-mode stats, unlocks, game-service reports and ads. EndRound starts a round in either
 * mode, overwrites the score, then swipes the ball sideways off the screen and waits three seconds
 * so the game-over panel is up before the asserts run. Every total is measured from the 250 tris
 * that a first launch on the test's empty save folder starts with.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class GameOverTests : GameTest
{
    static GameController gc => GameController.gc;
    static string Text(string path) => Get<Text>(path).text;

    void EndRound(int score, bool hardcore = false)
    {
        if (hardcore)
        {
            // The first launch writes the starting save, the hardmode flag is stored on top of it,
            // and a second launch reads it back so the Hardmode button opens a round.
            Launch();
            ES2.Save(true, Enc + "hardmode");
            Launch();
            Do("click PlayGameButton", "click HardmodeButton", "wait 0.1");
        }
        else StartRound();
        gc.score = score;
        Do("swipe 540 900 400 900", "wait 3");
    }

    [Fact]
    public void PayoutCompoundsMedalsAndIsSavedWithStats()
    {
        StartRound();
        gc.score = 100;
        gc.perkBonus = 5;
        gc.perksActivated = 1;
        gc.comboTotal = 2;
        PlayerData.adNum = 2;
        Do("swipe 540 900 400 900", "wait 3");
        // 454 is the starting 250 plus the payout of 204 shown in TrisText, which matches 100
        // score + 10 mode bonus + 6 perk bonus + 2 combo + 18 + 27 + 41 medals.
        Assert.Equal(454f, GameController.tris);
        Assert.Equal(454f, ES2.Load<float>(Enc + "tris"));
        Assert.Equal("+204", Text("TrisText"));
        Assert.Equal("454", Text("CurrentTris"));
        Assert.Equal("10", Text("ModeBonus"));
        Assert.Equal("6", Text("PerkBonus"));
        // Each medal pays half again the one before: 18, 27, then 40.5 shown as 41.
        Assert.Equal("+18\nTris", Text("BronzeMedal/Text"));
        Assert.Equal("+27\nTris", Text("SilverMedal/Text"));
        Assert.Equal("+41\nTris", Text("GoldMedal/Text"));
        ModeStats stats = Get<PlayerStats>("PlayerStats").modeStats[0];
        Assert.Equal((100f, 1f, 1f, 1f, 1f), (stats.bestScore, stats.gamesPlayed, stats.bronze, stats.silver, stats.gold));
        Assert.Equal(1f, ES2.Load<float>(Enc + "0gold"));
        Assert.True(Active("GameOverPanel/Highscore"));
        Assert.True(ES2.Load<bool>(Enc + "hardmode"));
        // A default-mode gold also clears the c8, c9 and c10 locked flags.
        Assert.All(new[] { 8, 9, 10 }, id => Assert.False(ES2.Load<bool>(Enc + "c" + id + "_locked")));
        Assert.True(NPBinding.GameServices.Achievements.ContainsKey("Hardcore"));
        Assert.Equal(100, NPBinding.GameServices.Scores["Default"]);
        // With adNum at 2 the interstitial is shown and the counter moves on to 3.
        Assert.Contains("Ad: interstitial shown", log.ToString());
        Assert.Equal(3, PlayerData.adNum);
        Assert.True(Active("GameOverPanel/Badge"));
    }

    [Fact]
    public void MedalThresholdsFollowTheModeAndPayOnce()
    {
        EndRound(24);
        // A score of 24 earns no default-mode medal and pays 26, for 276.
        Assert.Equal(250f + 24 + 2, GameController.tris);
        Assert.False(Active("BronzeMedal"));
        Assert.DoesNotContain("Ad: interstitial shown", log.ToString());
        // A second CallGameOver for the same round changes neither tris nor gamesPlayed.
        gc.GetComponent<GameOverHandler>().CallGameOver();
        Assert.Equal(276f, GameController.tris);
        Assert.Equal(1f, Get<PlayerStats>("PlayerStats").modeStats[0].gamesPlayed);

        // In hardcore 15 already earns bronze, where 24 earned nothing in default mode; it pays 26
        // and clears c11_locked.
        EndRound(15, hardcore: true);
        Assert.Equal(276f + 26, GameController.tris);
        Assert.True(Active("BronzeMedal"));
        Assert.False(Active("SilverMedal"));
        Assert.False(ES2.Load<bool>(Enc + "c11_locked"));
        Assert.Equal(1f, Get<PlayerStats>("PlayerStats").modeStats[1].bronze);
        Assert.Equal(15, NPBinding.GameServices.Scores["Hardcore"]);
    }

    [Fact]
    public void RewardedAdPaysThePayoutAgain()
    {
        EndRound(30);
        Do("click RewardButton");
        // A score of 30 pays 38, and a finished rewarded ad pays the 38 again: 250 + 76 = 326,
        // also saved.
        Assert.Equal(250f + 2 * 38, GameController.tris);
        Assert.Equal("+38 TRIs!", Text("RewardText"));
        Assert.False(Active("RewardButton"));
        Assert.Equal(326f, ES2.Load<float>(Enc + "tris"));
    }

    [Theory]
    [InlineData(true, ShowResult.Skipped)]
    [InlineData(true, ShowResult.Failed)]
    [InlineData(false, ShowResult.Finished)]
    public void RewardedAdNotFinishedPaysNothing(bool ready, ShowResult result)
    {
        // An ad that is not ready, or one that is skipped or fails, leaves only the first payout
        // (250 + 38 = 288) but still hides the reward button and its container.
        EndRound(30);
        Advertisement.ready = ready;
        Advertisement.result = result;
        Do("click RewardButton");
        Assert.Equal(288f, GameController.tris);
        Assert.False(Active("RewardButton"));
        Assert.False(Active("RewardContainer"));
    }
}
