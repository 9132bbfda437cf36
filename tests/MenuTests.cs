/*
 * Drives the main menu: opening and closing panels, the affordability badges, the per-mode stats
 * panel and the volume options, with values checked again after a relaunch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static Button MenuButton(string name) => Get<Button>("MainMenuPanel/" + name);

    [Fact]
    public void MainButtonOpensItsPanelAndBackRestoresTheMenu()
    {
        Launch();
        Assert.Equal("250", Get<Text>("TriPanel").text);
        Assert.Equal("1.0.3", Get<Text>("Version").text);
        Do("click OKButton", "click StatsButton");
        Assert.True(Active("StatsPanel"));
        // While a panel is open the main buttons are disabled, so the PerksButton click below does
        // nothing.
        Assert.Equal("Enter", Get<Animator>("StatsPanel").state);
        Assert.False(Active("GameTitle") || Active("OptionsButton") || Active("CreditsButton") || Active("TriPanel"));
        Assert.All(new[] { "PlayGameButton", "PerksButton", "StatsButton" }, b => Assert.False(MenuButton(b).enabled));
        Assert.Equal("click", Get<AudioSource>("SoundHandler").lastOneShot.name);
        Do("click PerksButton");
        Assert.False(Active("PerksPanel"));
        Do("click StatsPanel/BackButton");
        Assert.True(Active("GameTitle") && Active("OptionsButton") && Active("CreditsButton") && Active("TriPanel"));
        // Back restores the menu at once, but the panel stays in its Exit state until the 0.2 s
        // wait, after which it is gone and the buttons work again.
        Assert.Equal("Exit", Get<Animator>("StatsPanel").state);
        Do("wait 0.2");
        Assert.False(Active("StatsPanel"));
        Assert.True(MenuButton("PerksButton").enabled);
        Do("click PerksButton");
        Assert.True(Active("PerksPanel") && Active("TriPanel"));
    }

    [Fact]
    public void BadgesShowWhenSomethingIsAffordable()
    {
        Launch();
        Assert.True(Active("CustomizeButton/Badge") && Active("PerksButton/Badge"));
        // The cheapest option costs 100, so the starting 250 lights both badges; at 120 only the
        // customize badge shows, and at 50 neither does.
        Assert.Equal(100f, CheckNotification.cheapestOption);
        GameController.tris = 120;
        // The badges are read after a Stats round trip, not right after tris is changed.
        Do("click OKButton", "click StatsButton", "click StatsPanel/BackButton");
        Assert.True(Active("CustomizeButton/Badge"));
        Assert.False(Active("PerksButton/Badge"));
        GameController.tris = 50;
        // The wait lets the Stats panel finish leaving so StatsButton is enabled again.
        Do("wait 0.2", "click StatsButton", "click StatsPanel/BackButton");
        Assert.False(Active("CustomizeButton/Badge") || Active("PerksButton/Badge"));
    }

    [Fact]
    public void StatsAreShownPerModeAndKeptAcrossLaunches()
    {
        StartRound();
        GameController.gc.score = 7;
        GameController.gc.comboTotal = 0;
        // The upward swipe breaks two bricks, ending the round at 7 + 2 = 9; the 4 s wait lets the
        // ball leave the screen.
        Do("swipe 540 900 540 1300", "wait 4", "click GameOverPanel/MenuButton", "wait 0.1");
        Launch();
        Do("click StatsButton");
        Assert.Equal("Best Score: 9", Get<Text>("Default/BestScore").text);
        Assert.Equal("Best Combo: 2", Get<Text>("Default/BestCombo").text);
        Assert.Equal("Total Bricks Broken: 2", Get<Text>("Default/Bricks").text);
        Assert.Equal("Total Games Played: 1", Get<Text>("Default/GamesPlayed").text);
        Assert.Equal("0", Get<Text>("Default/Bronze").text);
        Assert.Equal("Best Score: 0", Get<Text>("Hardcore/BestScore").text);
    }

    [Fact]
    public void VolumesCycleApplyAndAreShownNextLaunch()
    {
        Launch();
        Do("click OKButton", "click OptionsButton");
        // Music starts at High (1); each click moves to the next entry and wraps from Off back to
        // High.
        var steps = new[] { ("Volume: Medium", 0.5f), ("Volume: Low", 0.25f), ("Volume: Off", 0f), ("Volume: High", 1f) };
        foreach (var (text, volume) in steps)
        {
            Do("click MusicVolumeButton");
            Assert.Equal(text, Get<Text>("MusicVolumeButton/Text").text);
            Assert.Equal(volume, Get<AudioSource>("MusicHandler").volume);
        }
        // Two sound clicks leave sound at Low (0.25), and one music click leaves music at Medium
        // (0.5), which the relaunch below reads back.
        Do("click SoundVolumeButton", "click SoundVolumeButton", "click MusicVolumeButton");
        Assert.Equal(0.25f, Get<AudioSource>("SoundHandler").volume);
        Do("click TutorialButton");
        Assert.True(Active("TutorialPanel"));
        Launch();
        // Opening the tutorial from options does not make the next launch show it.
        Assert.False(Active("TutorialPanel"));
        Assert.Equal(0.5f, Get<AudioSource>("MusicHandler").volume);
        Do("click OptionsButton");
        Assert.Equal("Volume: Medium", Get<Text>("MusicVolumeButton/Text").text);
        Assert.Equal("Volume: Low", Get<Text>("SoundVolumeButton/Text").text);
        ES2.Delete("playerData.es?tag=musicVolume");
        ES2.Delete("playerData.es?tag=soundVolume");
        // With both volume tags deleted the launch falls back to High, so one click shows Medium.
        Launch();
        Do("click OptionsButton", "click MusicVolumeButton");
        Assert.Equal("Volume: Medium", Get<Text>("MusicVolumeButton/Text").text);
    }
}
