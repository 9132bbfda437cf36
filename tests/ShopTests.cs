using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void BoughtBallAndPerkRankSurviveRestart()
    {
        Launch();
        Do("click OKButton", "click CustomizeButton", "click Ball1/UnlockButton", "click YesButton", "click CustomizePanel/BackButton", "wait 0.2");
        Do("click PerksButton", "click Perk0/UnlockButton", "click PurchasePanel/YesButton");
        Assert.Equal(0f, GameController.tris);
        Launch();
        Assert.Equal(1, CustomizeHandler.ballId);
        Assert.Equal("ball1", CustomizeHandler.ballImage.name);
        Do("click PerksButton", "click CustomizeButton");
        Assert.Equal(2, Get<PerkUI>("Perk0").CurrentRank);
        Do("click PerksPanel/BackButton", "wait 0.2", "click CustomizeButton");
        Assert.False(Get<CustomUI>("Ball1").locked);
        Assert.Equal("ACTIVE", Get<Text>("Ball1/UnlockButton/Text").text);
    }

    [Fact]
    public void BoughtExtraBallsSurviveRestartAndASave()
    {
        Launch();
        GameController.tris = 1000;
        Do("click PerksButton", "click Perk98/UnlockButton", "click PurchasePanel/YesButton");
        Launch();
        Assert.Equal(1, GameController.extraBalls);
        PlayerData.SaveData();
        Assert.Equal(1, ES2.Load<int>(Enc + "extraBalls"));
        Do("click PlayGameButton", "click DefaultButton", "wait 0.1");
        Assert.Equal(1, GameController.gc.extraLives);
    }
}
