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
        Assert.Equal(1500f, GameController.tris);
        Assert.True(Active("ConfirmationPanel/IAPPanel"));
        Assert.Equal("Success", Get<Text>("IAPPanel/Header").text);
        Launch();
        Assert.Equal(1500f, GameController.tris);
    }
}
