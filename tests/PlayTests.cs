/*
 * Plays rounds through the host and checks the rules of play: mode settings, bricks broken by a
 * swipe, combos and score, redirects, speed steps and clamps, extra lives, every perk and its
 * timed notice, and pause, restart and return to the menu. Most tests start a default round, set
 * GameController fields directly to reach a case quickly, then swipe and wait in game time. A
 * straight-up swipe from the ball's start breaks the two bricks above it, one about every 0.8 to
 * 0.9 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    static GameController gc => GameController.gc;
    /// <summary>
    /// First throws if no brick sits at x 0 with that exact y.
    /// </summary>
    static GameObject BrickAt(float y) => GameObject.FindGameObjectsWithTag("Brick").First(b => b.transform.position.y == y && b.transform.position.x == 0);
    /// <summary>
    /// Notices returns the description text of each notification under the panel, in child order.
    /// </summary>
    static string[] Notices() => gc.GetComponent<NotificationDisplay>().notificationPanel.transform.Cast<Transform>().Select(t => t.GetComponent<Notification>().descriptionText.text).ToArray();

    [Fact]
    public void DefaultModeStartsMainWithDefaultValues()
    {
        StartRound();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(3f, gc.speed);
        Assert.Equal(5, gc.totalRedirects);
        Assert.False(CustomizeHandler.hardcore);
    }

    [Fact]
    public void HardcoreIsLockedUntilGoldThenStartsHardcore()
    {
        Launch();
        Do("click OKButton", "click PlayGameButton", "click HardmodeButton");
        // The locked mode shows its unlock rule and stays in the MainMenu scene.
        Assert.Equal("Earn a gold medal in default mode to unlock hardmode.", Get<Text>("UnlockPanel/Description").text);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        ES2.Save(true, Enc + "hardmode");
        Launch();
        Do("click PlayGameButton", "click HardmodeButton", "wait 0.1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // Hardcore starts at 7.5 speed with a single redirect, against 3 and 5 in default mode.
        Assert.Equal(7.5f, gc.speed);
        Assert.Equal(1, gc.totalRedirects);
    }

    [Fact]
    public void SwipeBreaksBricksInLineWithComboScoreAndNewBricks()
    {
        StartRound();
        // The second brick's color is read before the swipe destroys it.
        Color second = BrickAt(3.5f).GetComponent<SpriteRenderer>().color;
        Do("swipe 540 900 540 1300");
        // Straight up at the default speed gives velocity (0, 3); the swipe spends one redirect, 5
        // to 4.
        Assert.Equal(new Vector2(0, 3), gc.ball.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(4, gc.totalRedirects);
        Do("wait 1.5");
        Assert.Equal(2, gc.score);
        // Each of the two bricks hit gives a redirect back: 4 + 2 = 6.
        Assert.Equal(6, gc.totalRedirects);
        Assert.Equal(1, gc.comboTotal);
        Assert.Equal("x2", gc.comboText.text);
        Assert.Equal("2", gc.scoreText.text);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Brick").Length);
        Assert.Equal(2, GameObject.FindObjectsOfType<GameObject>().Count(o => o.name == "Pieces(Clone)"));
        // The top panel takes the second brick's color with alpha forced to 1.
        Assert.Equal(new Color(second.r, second.g, second.b), Get<Image>("TopPanel").color);
        Assert.Equal("brick", Get<AudioSource>("SoundHandler").lastOneShot.name);
        Assert.Equal(2f, Get<PlayerStats>("PlayerStats").modeStats[0].bricksDestroyed);
    }

    [Fact]
    public void RedirectsRunLowThenOutAndTapsSpendNone()
    {
        StartRound();
        // A zero-length swipe is a tap: no redirect is spent and the round does not start.
        Do("swipe 540 900 540 900");
        Assert.Equal(5, gc.totalRedirects);
        Assert.False(gc.gameStarted);
        // Four sideways swipes take redirects from 5 to 1, the point where the glow, the Low
        // Redirects notice and red text appear.
        for (int i = 0; i < 4; i++) Do("swipe 540 900 400 900");
        Assert.Equal(1, gc.totalRedirects);
        Assert.True(Active("Glow"));
        Assert.Contains("Low Redirects", Notices());
        Assert.Equal(Color.red, gc.redirectsText.color);
        // The upward swipe spends the last redirect; the sideways swipe after it has none to
        // spend, so the ball keeps an x velocity of 0.
        Do("swipe 540 900 540 1000", "swipe 540 900 400 900");
        Assert.Equal(0, gc.totalRedirects);
        Assert.Equal(0f, gc.ball.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void HardcoreHitRestoresOnlyTheOneRedirect()
    {
        StartRound();
        CustomizeHandler.hardcore = true;
        gc.totalRedirects = 1;
        // From one redirect the swipe drops to 0 and the first hit brings back only one.
        Do("swipe 540 900 540 1300", "wait 0.9");
        Assert.Equal(1, gc.score);
        Assert.Equal(1, gc.totalRedirects);
        Do("wait 0.6");
        // The second hit, 0.6 s later, still leaves one.
        Assert.Equal(1, gc.totalRedirects);
    }

    [Fact]
    public void SpeedRisesAtItsScoresWithinTheClamp()
    {
        StartRound();
        gc.score = 5;
        gc.SpeedHandler(true, 0.5f);
        // At score 5 the speed rises by the step 0.5 to 3.5 and the next threshold becomes 10; a
        // repeat call at the same score changes nothing.
        Assert.Equal(3.5f, gc.speed);
        Assert.Equal(10f, gc.speedIncreaseAmount);
        gc.SpeedHandler(true, 0.5f);
        Assert.Equal(3.5f, gc.speed);
        gc.score = 10;
        gc.SpeedHandler(true, 0.5f);
        Assert.Equal(25f, gc.speedIncreaseAmount);
        gc.score = 100;
        gc.speedIncreaseAmount = 100;
        gc.speed = 17.25f;
        gc.SpeedHandler(true, 0.5f);
        // 17.25 + 0.5 is clamped to 17.5, and the threshold still moves from 100 to 125.
        Assert.Equal(17.5f, gc.speed);
        Assert.Equal(125f, gc.speedIncreaseAmount);
        gc.speed = 3.05f;
        gc.SpeedHandler(false, 0.1f);
        // 3.05 - 0.1 gives 2.95, which is clamped up to 3.
        Assert.Equal(3f, gc.speed);
        gc.score = 125;
        gc.speedIncreaseAmount = 125;
        gc.TempSpeed(true, 3);
        gc.SpeedHandler(true, 0.5f);
        gc.SpeedHandler(true, 0.5f);
        gc.TempSpeed(false, 0);
        // Of the two raises during the temporary speed, only the one at threshold 125 counts, and
        // it survives the end of the temporary speed: 3 + 0.5 = 3.5.
        Assert.Equal(3.5f, gc.speed);
    }

    [Fact]
    public void BrickCountRisesAtFifteen()
    {
        StartRound();
        gc.score = 14;
        gc.speedIncreaseAmount = 25;
        Do("swipe 540 900 540 1300", "wait 0.9");
        Assert.Equal(15, gc.score);
        // Reaching 15 with one brick hit leaves five bricks on the field and posts the +2 New
        // Bricks notice.
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Brick").Length);
        Assert.Contains("+2 New Bricks", Notices());
    }

    [Fact]
    public void LeavingTheScreenSpendsALifeThenEndsTheRound()
    {
        StartRound();
        gc.extraLives = 1;
        Do("swipe 540 900 400 900", "wait 1.5");
        Assert.Equal(0, gc.extraLives);
        Assert.True(gc.usedLife);
        // Spending a life puts the ball back at (0, -0.5, 0) with a full five redirects, and the
        // round goes on.
        Assert.Equal(new Vector3(0, -0.5f, 0), gc.ball.transform.position);
        Assert.Equal(5, gc.totalRedirects);
        Assert.False(gc.gameOver);
        Do("swipe 540 900 400 900", "wait 1.5");
        Assert.True(gc.gameOver);
        Assert.True(Active("GameOverPanel"));
    }

    [Fact]
    public void TouchedPerkAppliesItsEffectWithATimedNotice()
    {
        StartRound();
        gc.perkPercent = 1;
        Do("swipe 540 900 540 1300", "wait 0.8");
        GameObject perk = GameController.ph.activePerk;
        Assert.NotNull(perk);
        Assert.Equal(0, perk.GetComponent<PerkHandler>().id);
        SwipeTo(perk.transform.position);
        // The loop polls every 0.02 s for at most 300 steps, 6 s of game time, until the ball
        // reaches the perk.
        for (int i = 0; i < 300 && gc.perkBonus == 0; i++) Do("wait 0.02");
        Assert.Equal(5f, gc.perkBonus);
        Assert.Equal(1, gc.perksActivated);
        Assert.Contains("+5 bonus Tris", Notices());
        Do("wait 2.5");
        // The notice is gone after 2.5 s, and the perk is gone with it.
        Assert.Empty(Notices());
        Assert.True(GameController.ph.activePerk == null);
    }

    [Fact]
    public void EachPerkIdHasItsEffect()
    {
        StartRound();
        GameController.ph.SpawnPerk();
        PerksHandler ph = GameController.ph;
        ph.HandlePerk(0, 5);
        // Perk 0 with value 5 gives a bonus of 30, not 5.
        Assert.Equal(30f, gc.perkBonus);
        ph.HandlePerk(1, 3);
        // The slowing perk leaves speed at the floor of 3.
        Assert.Equal(3f, gc.speed);
        ph.HandlePerk(4, 3);
        // The three-decimal precision allows for float error in 0.25.
        Assert.Equal(0.25f, gc.perkPercent, 3);
        ph.HandlePerk(5, 2);
        Assert.Equal(7, GameObject.FindGameObjectsWithTag("Brick").Length);
        // Perk 5 with value 2 adds four extra bricks to the three on the field.
        Assert.Equal(4, GameObject.FindObjectsOfType<Brick>().Count(b => b.extraBrick));
        gc.extraLives = 2;
        ph.HandlePerk(6, 3);
        Assert.Equal(3, gc.extraLives);
        ph.HandlePerk(7, 1);
        Assert.All(GameObject.FindGameObjectsWithTag("Brick"), b => Assert.Equal(new Vector3(0.5f, 0.4f, 1), b.transform.localScale));
        ph.HandlePerk(9, 2);
        Assert.Equal(10, gc.totalRedirects);
        ph.HandlePerk(8, 1);
        // Perk 8 removes every extra brick and leaves score at 7.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Brick"), b => b.GetComponent<Brick>().extraBrick);
        Assert.Equal(7, gc.score);
        // Eight HandlePerk calls count eight activated perks.
        Assert.Equal(8, gc.perksActivated);
    }

    [Fact]
    public void TimedPerksEndWhenTheirNoticeExpires()
    {
        StartRound();
        gc.extraLives = 3;
        GameController.ph.SpawnPerk();
        gc.totalRedirects = 0;
        GameController.ph.HandlePerk(3, 1);
        GameController.ph.HandlePerk(2, 1);
        Assert.Equal(3f, gc.speed);
        Assert.True(gc.tempSpeedActive);
        gc.speed = 3;
        Do("swipe 540 900 540 1000");
        // With infinite redirects active, the swipe from 0 leaves one redirect instead of spending
        // one.
        Assert.Equal(1, gc.totalRedirects);
        Do("wait 5.1");
        Assert.False(gc.infiniteRedirects);
        // After 5.1 s both timed perks have ended; their notices are gone 0.3 s later.
        Assert.False(gc.tempSpeedActive);
        Do("wait 0.3");
        Assert.Empty(Notices());
    }

    [Fact]
    public void PauseRestartAndMenu()
    {
        StartRound();
        Do("swipe 540 900 400 900", "click SettingsButton");
        Vector3 at = gc.ball.transform.position;
        Do("wait 0.5");
        // A paused game has time scale 0, so the ball does not move during the wait.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(at, gc.ball.transform.position);
        Do("click ResumeButton", "wait 0.1");
        Assert.NotEqual(at, gc.ball.transform.position);
        Do("click SettingsButton", "click PausePanel/RestartButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5, gc.totalRedirects);
        // Restart restores time scale 1 and a fresh round with five redirects that has not
        // started.
        Assert.False(gc.gameStarted);
        Do("swipe 540 900 540 1300", "wait 0.9");
        Assert.Equal(1, gc.score);
        PlayerStats stats = Get<PlayerStats>("PlayerStats");
        // The loading screen is found among the Canvas children because it is inactive until
        // MenuButton is clicked.
        GameObject loading = GameObject.Find("Canvas").transform.Cast<Transform>().Single(t => t.name == "LoadingScreen").gameObject;
        Do("click SettingsButton", "click PausePanel/MenuButton");
        Assert.True(loading.activeSelf);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Single(GameObject.FindObjectsOfType<PlayerStats>());
        // The menu scene holds exactly one PlayerStats, and it is a new object, not the one from
        // the round.
        Assert.NotSame(stats, Get<PlayerStats>("PlayerStats"));
        Do("click PlayGameButton", "click DefaultButton", "wait 0.1", "swipe 540 900 540 1300", "wait 0.9");
        // A new round after the menu starts from score 0 again, so one brick gives 1.
        Assert.Equal(1, gc.score);
    }
}
