/*
 * Tests the store and the daily reward. OpenStore starts without the welcome coins, credits the
 * given number and opens the store. The tests cover a purchase that billing leaves unpaid, buying
 * tickets with coins, and a daily reward made due by moving its last reward time back.
 */
using System;
using UnityEngine;
using ValviTix.Bingo.BingoData;
using Xunit;

public class StoreTests : GameTest
{
    static string BoxTitle { get { return UnityEngine.Object.FindObjectOfType<UGUIMessageBox>().titleText.text; } }

    /// <summary>
    /// The balance equals the coins argument, because InitialCoinCredit set to 1 prevents the
    /// welcome credit.
    /// </summary>
    static void OpenStore(int coins)
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        IAPManager.SharedInstance.CreditBalance("coin", coins);
        Player.Tap("MainMenuScene.OnStoreButtonClicked");
        Player.RunSeconds(0.5f);
    }

    [Fact]
    public void BillingAnswersUnpaidSoNothingIsCreditedAndAdsStayOn()
    {
        // Billing leaves the ad-removal purchase unpaid, so the "Transaction failed" box appears,
        // ads stay on and no coins are added.
        OpenStore(0);
        Player.Tap("StoreRemoveAds.OnBuyButtonClicked");
        Player.RunSeconds(0.5f);
        Assert.Equal("Transaction failed", BoxTitle);
        Assert.True(SettingsManager.IsAdsEnabled);
        Assert.Equal(0, IAPManager.SharedInstance.GetCurrencyBalance("coin"));

        // A stored purchase record for the item makes the next attempt report it as already
        // bought.
        PlayerPrefs.SetInt("unibill-purchases-remove.ads", 1);
        Player.Tap("StoreRemoveAds.OnBuyButtonClicked");
        Player.Frame();
        Assert.Equal("Already purchased this item", BoxTitle);
    }

    [Fact]
    public void CoinsBuyTicketsThatTheWalletAndTheNextRunSee()
    {
        // With 30 coins the first ticket purchase completes and the second is refused. After a
        // restart the wallet holds 10 coins and 1 ticket, so a ticket costs 20 and 10 coins were
        // too few.
        OpenStore(30);
        Player.Tap("StoreTicketForCoins.OnBuyButtonClicked");
        Player.Frame();
        Assert.Equal("Transaction Completed", BoxTitle);
        Player.Tap("StoreTicketForCoins.OnBuyButtonClicked");
        Player.Frame();
        Assert.Equal("Cannot Buy This Item", BoxTitle);

        Player.Reset();
        Assert.Equal(10, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));
        Assert.Equal(1, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Ticket));
    }

    [Fact]
    public void ADueDailyRewardIsOfferedCreditedAndNotDueAgainUntilItsInterval()
    {
        // Waits one second at the menu before changing the reward, so the check at startup has
        // already run.
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        Player.RunSeconds(1);
        var reward = DailyRewardManager.SharedInstance.settings.Rewards[0];
        Assert.Equal("coin", reward.Currency);
        // Moves the last reward time back by the interval plus 0.01 days, so the reward is due by
        // a small margin and is offered within 2.5 seconds.
        reward.SetLastRewardTime(DateTime.UtcNow.AddDays(-reward.Interval - 0.01));
        Player.RunSeconds(2.5f);
        Assert.Equal("Congratulations!", BoxTitle);

        // Confirming credits reward.Amount to a balance that started at 0. The reward is then no
        // longer due, and no box opens in the next 3 seconds.
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Assert.Equal(reward.Amount, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.False(reward.ShouldReward());
        Player.RunSeconds(3);
        Assert.False(MessageBoxManager.SharedInstance.IsOpen);
    }
}
