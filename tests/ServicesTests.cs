/*
 * Drives billing and sign-in and checks what the player gets and what is saved. Purchases are
 * completed directly through Billing, while UI paths use click steps. A second Launch shows
 * whether the saved state came back. Sign-in state is read from the local user, and the autoSignIn
 * flag is read back from ES2 under the Enc prefix.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class ServicesTests : GameTest
{
    [Fact]
    public void CompletedTriPackShowsSuccessAndIsSaved()
    {
        Launch();
        Billing.CompletePurchase(NPSettings.Billing.Products[2]);
        // The later Launch checks that the 1500 tris were saved and are not only held in memory.
        Assert.Equal(1500f, GameController.tris);
        Assert.True(Active("ConfirmationPanel/IAPPanel"));
        Assert.Equal("Success", Get<Text>("IAPPanel/Header").text);
        Launch();
        Assert.Equal(1500f, GameController.tris);
    }

    /// <summary>
    /// Read fresh on each use, so every assert sees the current sign-in state.
    /// </summary>
    static bool SignedIn => NPBinding.GameServices.LocalUser.IsAuthenticated;

    [Fact]
    public void AutoSignInViewsAndSignOutRemembered()
    {
        Launch();
        Assert.True(SignedIn);
        Assert.True(ES2.Load<bool>(Enc + "autoSignIn"));
        Do("click OKButton", "click OptionsButton", "click AchievementsButton", "click LeaderboardsButton");
        Assert.Contains("achievements view", log.ToString());
        Assert.Contains("leaderboards view", log.ToString());
        Do("click SignOutButton");
        Assert.False(SignedIn);
        Assert.False(ES2.Load<bool>(Enc + "autoSignIn"));
        Launch();
        Assert.False(SignedIn);
        Do("click OptionsButton");
        Assert.True(Active("SignInButton"));
        Do("click AchievementsButton");
        Assert.True(SignedIn);
        Assert.False(Active("SignInButton"));
    }

    [Fact]
    public void FailedSignInSavesNoAutoSignIn()
    {
        Launch();
        // A forced sign-in failure must store no autoSignIn, close the popup and leave the sign-in
        // button shown.
        NPBinding.GameServices.LocalUser.failSignIn = true;
        Do("click OKButton", "click OptionsButton", "click SignOutButton", "click SignInButton");
        Assert.False(SignedIn);
        Assert.False(ES2.Load<bool>(Enc + "autoSignIn"));
        Assert.False(Active("SignInPopup"));
        Assert.True(Active("SignInButton"));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        Launch();
        Do("click OKButton", "click StoreButton", "click TriPack6", "click RemoveAdsButton", "click RestoreButton");
        // Clicking store items without completing a purchase leaves the starting 250 tris and ads
        // on.
        Assert.Equal(250f, GameController.tris);
        Assert.True(PlayerData.showAds);
        Assert.False(Active("IAPPanel"));
        // An unrecognised product identifier grants no tris and shows no success panel.
        Billing.CompletePurchase(new BillingProduct { ProductIdentifier = "tris_unknown" });
        Assert.Equal(250f, GameController.tris);
        Assert.False(Active("IAPPanel"));
    }

    [Fact]
    public void CompletedRemoveAdsHidesTheButtonAndStopsAds()
    {
        Launch();
        Billing.CompletePurchase(NPSettings.Billing.Products[0]);
        Assert.False(PlayerData.showAds);
        Assert.False(Active("RemoveAdsButton"));
        Launch();
        Do("click StoreButton");
        Assert.False(Active("RemoveAdsButton"));
        Assert.True(Active("TriPack1"));
        Do("click StorePanel/BackButton");
        // Even with adNum set and a swipe that ends the game, the log must hold no interstitial
        // once ads are removed.
        PlayerData.adNum = 2;
        Do("wait 0.2", "click PlayGameButton", "click DefaultButton", "wait 0.1", "swipe 540 900 400 900", "wait 3");
        Assert.True(GameController.gc.gameOver);
        Assert.DoesNotContain("interstitial", log.ToString());
    }
}
