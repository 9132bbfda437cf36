/*
 * Buys balls and perks through the customize and perks panels and checks the charge, the saved ES2
 * values and the labels shown. It also checks that purchases survive a relaunch and carry into a
 * game. Tris are set directly where a known balance is needed, so each price can be read off the
 * difference. The perk tests also cover the confirmation texts, the hiding of buttons at max rank
 * and the can't-afford path.
 */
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
        // Buying Ball1 and one Perk0 rank spends the whole starting balance.
        Assert.Equal(0f, GameController.tris);
        Launch();
        Assert.Equal(1, CustomizeHandler.ballId);
        Assert.Equal("ball1", CustomizeHandler.ballImage.name);
        Do("click PerksButton");
        // One purchase from the start leaves Perk0 at rank 2 after the relaunch.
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
        // SaveData writes extraBalls, so ES2 can read back the bought count of 1. The game then
        // turns that count into one extra life.
        PlayerData.SaveData();
        Assert.Equal(1, ES2.Load<int>(Enc + "extraBalls"));
        Do("click PlayGameButton", "click DefaultButton", "wait 0.1");
        Assert.Equal(1, GameController.gc.extraLives);
    }
}

public class PerkShopTests : GameTest
{
    [Fact]
    public void UnlockConfirmsChargesSavesAndMaxRankHidesTheButton()
    {
        Launch();
        GameController.tris = 2000;
        Do("click OKButton", "click PerksButton", "click Perk7/UnlockButton");
        Assert.Equal("Would you like to unlock Smaller Bricks perk for 350 Tris?", Get<Text>("PurchasePanel/Detail").text);
        Assert.Equal("Smaller bricks", Get<Text>("PurchasePanel/BonusDetail").text);
        Do("click PurchasePanel/YesButton");
        // 2000 minus the 350 quoted for Smaller Bricks leaves 1650, both in memory and in the
        // saved tris.
        Assert.Equal(1650f, GameController.tris);
        Assert.Equal(1650f, ES2.Load<float>(Enc + "tris"));
        Assert.Equal(1, ES2.Load<int>(Enc + "7_currentRank"));
        Assert.Equal("Smaller bricks", Get<Text>("Perk7/Description").text);
        // Perk7 reaches its top rank in one purchase, so neither its unlock button nor its price
        // button stays shown.
        Assert.False(Active("Perk7/UnlockButton") || Active("Perk7/PriceButton"));
        Do("click Perk0/UnlockButton");
        Assert.Equal("Would you like to upgrade Multiplier perk for 150 Tris?", Get<Text>("PurchasePanel/Detail").text);
        // The Perk0 dialog is left unconfirmed. Clicking Perk99 opens its own dialog, and
        // confirming it raises the spawn chance to 0.2, which survives the relaunch.
        Do("click Perk99/UnlockButton", "click PurchasePanel/YesButton");
        Assert.Equal(0.2f, GameController.perkSpawnChance);
        Assert.Equal(0.2f, ES2.Load<float>(Enc + "perkSpawnChance"));
        Assert.Equal("Upgrade", Get<Text>("Perk99/UnlockButton/Text").text);
        Launch();
        Assert.Equal(0.2f, GameController.perkSpawnChance);
    }

    [Fact]
    public void TooPoorGetsTheCantAffordPanel()
    {
        Launch();
        // 199 tris is below both the Perk1 price and the Ball3 price, so only the can't-afford
        // panel appears and nothing is charged.
        GameController.tris = 199;
        Do("click OKButton", "click PerksButton", "click Perk1/UnlockButton");
        Assert.True(Active("CantAffordPanel"));
        Assert.False(Active("PurchasePanel"));
        Do("click CantAffordPanel/OKButton", "click PerksPanel/BackButton", "wait 0.2", "click CustomizeButton", "click Ball3/UnlockButton");
        Assert.True(Active("CantAffordPanel"));
        Assert.Equal(199f, GameController.tris);
    }

    [Fact]
    public void SelectedBallIsActiveAndPlaysAndMedalBallShowsItsHint()
    {
        Launch();
        GameController.tris = 1000;
        Do("click OKButton", "click CustomizeButton", "click Ball2/UnlockButton", "click YesButton");
        // Ball2 costs 200, so the balance goes from 1000 to 800.
        Assert.Equal(800f, GameController.tris);
        Assert.Equal("ACTIVE", Get<Text>("Ball2/UnlockButton/Text").text);
        Assert.False(Active("Ball0/UnlockButton"));
        Do("click Ball0");
        Assert.Equal("ACTIVE", Get<Text>("Ball0/UnlockButton/Text").text);
        Assert.False(Active("Ball2/UnlockButton"));
        // Switching back to Ball0 clears Ball2's saved activation and stores ballid 0.
        Assert.False(ES2.Load<bool>(Enc + "c2_activated"));
        Assert.Equal(0, ES2.Load<int>(Enc + "ballid"));
        Do("click Ball8");
        Assert.Equal("Earn a bronze medal in default mode.", Get<Text>("UnlockPanel/Description").text);
        Do("click UnlockPanel/OKButton", "click Ball2", "click CustomizePanel/BackButton", "wait 0.2", "click PlayGameButton", "click DefaultButton", "wait 0.1");
        // Reselecting Ball2 before play makes the in-game ball use the ball2 sprite.
        Assert.Equal("ball2", Get<SpriteRenderer>("Ball").sprite.name);
    }
}
