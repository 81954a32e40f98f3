/*
 * Drives the bank popup through the headless player and checks what it offers and what each
 * purchase does to coins, booster stock and the popups that follow. Each test opens the bank
 * through OpenBank and runs frames after every click before asserting, so the popups have reacted
 * first. Store packages, priced in USD, end in the payment-failed popup unless
 * AppStore.SetPaying(true) was called for the run. In-game packages, priced as a bare number, are
 * paid from the balance the test sets through Coins.
 */
using System.Linq;
using com.calnero.managers.inventoryManager;
using FluxCore.DataGenerator;
using Store;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>The bank: its packages and prices, store purchases (unpaid) and in-game purchases.</summary>
public class BankTests : LivesAndBankTest
{
    /// <summary>
    /// Reads booster stock by type number straight from the inventory, not from what the popup
    /// shows.
    /// </summary>
    private int Boosters(int type)
    {
        return Inventory.GetValue(ExchangeType.Booster, type);
    }

    private void OpenBank()
    {
        // Tests read the popup only after these two frames have run following Show.
        Popups.Show<BankPopup>();
        Engine.RunFrames(2);
    }

    [Fact]
    public void ThePackagesShowWithTheirPrices()
    {
        OpenBank();
        // Never paid: the starter pack, then the first pack; then the coin packs in order.
        Assert.Equal("Starter Pack", TextOf("BankPopup/Special1/Name"));
        Assert.Equal("1.99 USD", TextOf("BankPopup/Special1/BuyButton/Price"));
        // The starter pack gives 2000 coins and two items of 2 each, and no third item row is
        // shown.
        Assert.Equal("x2000", TextOf("BankPopup/Special1/CoinAmount"));
        Assert.Equal("x2", TextOf("BankPopup/Special1/Items/Item1/Amount"));
        Assert.Equal("x2", TextOf("BankPopup/Special1/Items/Item2/Amount"));
        Assert.False(IsShown("BankPopup/Special1/Items/Item3"));
        Assert.Equal("StarterPack", Player.Find("BankPopup/Special1/Image").GetComponent<Image>().sprite.name);
        Assert.Equal("Booster Box", TextOf("BankPopup/Special2/Name"));
        // A price with no currency is in coins: the later tests take exactly this 2500 from the
        // balance.
        Assert.Equal("2500", TextOf("BankPopup/Special2/BuyButton/Price"));
        Assert.Equal("x100", TextOf("BankPopup/Special2/CoinAmount"));

        // The four coin packs, Coins1 to Coins4, give more coins the higher their price.
        Assert.Equal(new[] { "x1000", "x2800", "x6000", "x13000" },
            new[] { 1, 2, 3, 4 }.Select(i => TextOf("BankPopup/Coins" + i + "/CoinAmount")));
        Assert.Equal(new[] { "1.99 USD", "4.99 USD", "9.99 USD", "19.99 USD" },
            new[] { 1, 2, 3, 4 }.Select(i => TextOf("BankPopup/Coins" + i + "/BuyButton/Price")));
        // Coins2 carries the MostPopular badge and Coins4 the BestPrice one, while Coins1 has no
        // MostPopular badge.
        Assert.True(IsShown("BankPopup/Coins2/MostPopular"));
        Assert.True(IsShown("BankPopup/Coins4/BestPrice"));
        Assert.False(IsShown("BankPopup/Coins1/MostPopular"));
    }

    [Fact]
    public void BuyingAStorePackageEndsInThePaymentFailedPopup()
    {
        OpenBank();
        // Coins1 is a store package, and in this test the store has not been told to pay.
        Player.Click("BankPopup/Coins1/BuyButton");
        Engine.RunFrames(2);
        Assert.True(Popups.IsOpen<PaymentFailPopup>());
        Assert.False(Popups.IsOpen<PaymentSuccessPopup>());
        // A failed store purchase grants nothing, so the balance stays at 0.
        Assert.Equal(0, Coins);
        // The result unblocks the bank.
        Assert.True(Player.Find("BankPopup/Coins1/BuyButton").GetComponent<Button>().enabled);
        Assert.False(IsShown("MainCanvas/LoadingPanel"));

        // Tapping the fail popup closes it, and the bank is still open beneath it.
        Player.Tap("PaymentFailPopup");
        Engine.RunFrames(2);
        Assert.False(Popups.IsOpen<PaymentFailPopup>());
        Assert.True(Popups.IsOpen<BankPopup>());
    }

    [Fact]
    public void AnInGamePackageIsPaidFromTheBalanceAndItsItemsArrive()
    {
        Coins = 3000;
        OpenBank();
        Player.Click("BankPopup/Special2/BuyButton");
        Engine.RunFrames(2);
        // 3000 − 2500 + 100 = 600: the price is taken and the box's own 100 coins are added, and
        // boosters 4 and 5 arrive 2 each.
        Assert.Equal(3000 - 2500 + 100, Coins);
        Assert.Equal(2, Boosters(4));
        Assert.Equal(2, Boosters(5));
        Assert.True(Popups.IsOpen<PaymentSuccessPopup>());
        Assert.Equal("BoosterBox", Player.Find("PaymentSuccessPopup/PackageImage").GetComponent<Image>().sprite.name);

        Player.Click("PaymentSuccessPopup/OkButton");
        Engine.RunFrames(2);
        Assert.False(Popups.IsOpen<PaymentSuccessPopup>());
    }

    [Fact]
    public void AnInGamePackageIsRefusedWhenTheBalanceIsShort()
    {
        // 2499 is one coin short of the 2500 price.
        Coins = 2499;
        OpenBank();
        Player.Click("BankPopup/Special2/BuyButton");
        Engine.RunFrames(2);
        // Nothing is taken or granted, the fail popup opens and the buy button is enabled again.
        Assert.Equal(2499, Coins);
        Assert.Equal(0, Boosters(4));
        Assert.True(Popups.IsOpen<PaymentFailPopup>());
        Assert.True(Player.Find("BankPopup/Special2/BuyButton").GetComponent<Button>().enabled);
    }

    [Fact]
    public void AStorePurchasePaysOnlyWhenTheTestMakesTheStorePay()
    {
        // From here on the store completes purchases, until StartGame begins a new run.
        AppStore.SetPaying(true);
        OpenBank();
        Player.Click("BankPopup/Special1/BuyButton");
        Engine.RunFrames(2);
        // The starter pack brings 2000 coins and 2 of booster 1.
        Assert.Equal(2000, Coins);
        Assert.Equal(2, Boosters(1));
        Assert.True(Popups.IsOpen<PaymentSuccessPopup>());
        // TotalPayment records the 1.99 paid, compared to 3 decimal places.
        Assert.Equal(1.99, ProjectContext.Instance.Container.Resolve<DataManager>().GetFluxData<FluxCommonData>("Common").TotalPayment, 3);

        // A player who paid is not offered the starter pack again.
        Player.Click("PaymentSuccessPopup/OkButton");
        Player.Click("BankPopup/CloseButton");
        Engine.RunFrames(2);
        OpenBank();
        // With the starter pack gone, Booster Box moves up to Special1 and Big Pack fills
        // Special2.
        Assert.Equal("Booster Box", TextOf("BankPopup/Special1/Name"));
        Assert.Equal("Big Pack", TextOf("BankPopup/Special2/Name"));

        // A new run answers unpaid again.
        StartGame();
        OpenBank();
        Player.Click("BankPopup/Coins1/BuyButton");
        Engine.RunFrames(2);
        // The 2000 coins from before StartGame are still there, and the failed Coins1 purchase
        // leaves them unchanged.
        Assert.Equal(2000, Coins);
        Assert.True(Popups.IsOpen<PaymentFailPopup>());
    }
}
