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
        Assert.Equal(1f, ES2.Load<float>("playerData.es?tag=soundVolume"));
        Assert.Equal(1f, ES2.Load<float>("playerData.es?tag=musicVolume"));
        Assert.True(Active("ConfirmationPanel/TutorialPanel"));
    }
}
