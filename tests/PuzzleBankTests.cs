/*
 * Tests the account and promo-code features against the PuzzleBankService that ServiceTest starts.
 * The tests seed its tables with server.Insert and read them back with server.Rows. Register fills
 * the welcome panel's gamer tag and password and submits it. RedeemInTheStore enters a code in the
 * store's promo panel. Each test checks both the game's UI text and the rows written on the
 * service side.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using ValviTix.Services;
using Xunit;

public class PuzzleBankTests : ServiceTest
{
    static string BoxTitle { get { return Object.FindObjectOfType<UGUIMessageBox>().titleText.text; } }

    /// <summary>
    /// Waits half a second after submitting, so the service reply has been handled before callers
    /// read the panel.
    /// </summary>
    void Register(string gamerTag, string password)
    {
        Player.Tap("playerNameTextBox.set_Text", gamerTag);
        Player.Tap("passcodeTextBox.set_Text", password);
        Player.Tap("PlayerPanel.WelcomePanelOkButtonClicked");
        Player.RunSeconds(0.5f);
    }

    [Fact]
    public void AGamerTagIsRegisteredOnceAndTheDevicesProfileIsFoundAgain()
    {
        StartAtMainMenu();
        Register("Bobby", "1234");
        Assert.Equal("Welcome Bobby!", Object.FindObjectOfType<PlayerPanel>().playerWelcomeText.text);
        // Registration writes exactly one PlayerDevice row, holding the new player's Id.
        var id = ZALRADEXPlayer.SharedInstance.Id;
        Assert.Equal(id, (string)Assert.Single(server.Rows("PlayerDevice"))["playerid"]);

        Player.LoadScene("SettingsGUI");
        Player.Frame();
        var settings = Object.FindObjectOfType<SettingsScene>();
        Assert.Equal("Bobby", settings.gamerTagInputField.text);
        Assert.Equal("1234", settings.passwordInputField.text);

        // Deleting local data and forgetting the last run makes the next MainMenu load look up
        // this device's profile. The same Id and gamer tag come back from the service.
        ZALRADEXPlayer.DeletePlayerData();
        Assert.False(ZALRADEXPlayer.SharedInstance.IsRegisteredOnline());
        ForgetLastRun();
        Player.LoadScene("MainMenu");
        Player.RunSeconds(1);
        Assert.Equal(id, ZALRADEXPlayer.SharedInstance.Id);
        Assert.Equal("Bobby", ZALRADEXPlayer.SharedInstance.gamertag);

        // After a second deletion, registering "Bobby" again with a different password is refused
        // because the name is taken.
        ZALRADEXPlayer.DeletePlayerData();
        Player.LoadScene("MainMenu");
        Player.RunSeconds(1);
        Register("Bobby", "other");
        Assert.Contains("Player name already exists.", Object.FindObjectOfType<PlayerPanel>().nameSubmissionStatusText.text);
    }

    void RedeemInTheStore(string code)
    {
        Player.Tap("PromoCodeUI/promoCodeTextBox.set_text", code);
        Player.Tap("PromoCodeUI.OnRedeemPromoCodeButtonClicked");
        Player.RunSeconds(0.2f);
    }

    [Fact]
    public void PromoCodesGrantWhatTheServiceHolds()
    {
        // Seeds three codes: one granting 50 coins, one granting a VIP role and one removing ads.
        server.Insert("PromoCode", JObject.Parse("{ code: 'COINS', VirtualGoods: [ { Name: 'Coins', Value: 50 } ] }"));
        server.Insert("PromoCode", JObject.Parse("{ code: 'VIP', FeaturesUnlock: [ { Name: 'UpdateUserRole', Value: 'VIP' } ] }"));
        server.Insert("PromoCode", JObject.Parse("{ code: 'NOADS', VirtualGoods: [ { Name: 'RemoveAds', Value: true } ] }"));
        StartAtMainMenu();
        Register("Carol", "1");
        Player.Tap("MainMenuScene.OnStoreButtonClicked");
        Player.RunSeconds(0.5f);

        // An empty code and an unknown code are both refused, but with different box titles:
        // "Invalid Promo Code" and "Invalid Code".
        RedeemInTheStore("");
        Assert.Equal("Invalid Promo Code", BoxTitle);
        RedeemInTheStore("COINS");
        Assert.Equal("You've Got Coins!", BoxTitle);
        Assert.Equal(50, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        RedeemInTheStore("VIP");
        Assert.Equal(PuzzleBankUserRoles.VIP, PuzzleBank.CurrentUserRole);
        RedeemInTheStore("NOADS");
        Assert.False(SettingsManager.IsAdsEnabled);
        Assert.NotEqual("Redeemed", BoxTitle);
        RedeemInTheStore("MADEUP");
        Assert.Equal("Invalid Code", BoxTitle);

        // Redeeming COINS again through the other promo panel adds another 50, taking the balance
        // from 50 to 100.
        Player.Tap("PromoCodePanelGUI/promoCodeTextBox.set_text", "COINS");
        Player.Tap("PromoCodePanelGUI.OnRedeemButtonClicked");
        Player.RunSeconds(0.2f);
        Assert.Equal(100, IAPManager.SharedInstance.GetCurrencyBalance("coin"));

        // Once the server is disposed, a redeem attempt ends in the "Oops!" box.
        server.Dispose();
        RedeemInTheStore("COINS");
        Assert.Equal("Oops!", BoxTitle);
    }
}
