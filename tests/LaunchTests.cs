/*
 * Checks what the first launch writes to an empty save folder and what a later launch reads back,
 * and that deleting the data makes the next start a first launch again.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchWritesStartingValuesAndOpensTutorial()
    {
        Launch();
        Assert.Equal(250f, ES2.Load<float>(Enc + "tris"));
        Assert.Equal(1, ES2.Load<int>(Enc + "0_currentRank"));
        Assert.False(ES2.Load<bool>(Enc + "c0_locked"));
        Assert.True(ES2.Load<bool>(Enc + "c0_activated"));
        // Volumes are stored under plain tags, outside the encrypted prefix.
        Assert.Equal(1f, ES2.Load<float>("playerData.es?tag=soundVolume"));
        Assert.Equal(1f, ES2.Load<float>("playerData.es?tag=musicVolume"));
        Assert.True(Active("ConfirmationPanel/TutorialPanel"));
    }
}

public class LaterLaunchTests : GameTest
{
    [Fact]
    public void LaterLaunchReadsValuesBackWithoutTutorial()
    {
        Launch();
        GameController.tris = 300;
        PlayerData.SaveData();
        // The relaunch resets every static, so tris can be 300 only if it was read back from the
        // save.
        Launch();
        Assert.False(Active("TutorialPanel"));
        Assert.Equal(300f, GameController.tris);
        Assert.True(PlayerData.showAds);
        Assert.Equal(0.1f, GameController.perkSpawnChance);
        Assert.Equal("ball0", CustomizeHandler.ballImage.name);
    }

    [Fact]
    public void DeletedDataMakesTheNextStartAFirstLaunch()
    {
        Launch();
        GameController.tris = 300;
        PlayerData.SaveData();
        // OKButton first closes the tutorial panel that a first launch opens.
        Do("click OKButton", "click OptionsButton", "click DeleteDataButton");
        // The delete removes the whole save file, not just its values.
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dir, "playerData.es")));
        Launch();
        Assert.True(Active("TutorialPanel"));
        Assert.Equal(250f, GameController.tris);
        Do("click OKButton", "click OptionsButton", "click DeleteDataButton", "click OptionsPanel/BackButton", "wait 0.2");
        Do("click PlayGameButton", "click DefaultButton", "wait 0.1");
        GameController.gc.perkPercent = 1;
        Do("swipe 540 900 540 1300", "wait 0.8");
        Assert.Equal(1, GameController.gc.score);
        // The same swipe with perkPercent at 1 spawns a perk in PlayTests; after the data was
        // deleted, none appears.
        Assert.True(GameController.ph.activePerk == null);
    }
}
