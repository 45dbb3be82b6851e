/*
 * Tests the settings screen and nearby menu screens: the frame-rate and audio switches, the two
 * data-reset actions, the tutorial tip, the info and more-games links, and the account panel
 * before a player exists. OpenSettings and several tests set InitialCoinCredit to 1 before
 * starting; Answer taps one message-box button and advances a frame. Player.Reset checks what
 * survives a restart. CaptureOutput collects logged lines, so opened URLs can be compared as text.
 */
using System.Linq;
using UnityEngine;
using ValviTix.Bingo.BingoData;
using ValviTix.Services;
using Xunit;

public class SettingsTests : GameTest
{
    static string BoxTitle { get { return Object.FindObjectOfType<UGUIMessageBox>().titleText.text; } }

    static void OpenSettings()
    {
        // Marks the welcome credit as given, so the coin balance starts at 0. DeletingData relies
        // on this when it expects exactly 5 coins after crediting 5.
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        Player.Tap("MainMenuScene.OnSettingsButtonClicked");
        Player.Frame();
    }

    static void Answer(string button)
    {
        Player.Tap("UGUIMessageBox." + button);
        Player.Frame();
    }

    [Fact]
    public void PowerSaverAndTheSoundAndMusicSwitches()
    {
        OpenSettings();
        // The power saver asks for confirmation. Button 0 sets the frame rate to 30, both in
        // Application and in SettingsManager.
        Player.Tap("SettingsScene.PowerSaverButtonClicked");
        Player.Frame();
        Answer("OnButton0Clicked");
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(30, SettingsManager.TargetFramerate);

        Assert.Equal(1f, Object.FindObjectOfType<SettingsScene>().musicSlider.value);
        // Moving the music slider to 0 mutes the playlists and sets their master volume to 0.
        Player.Tap("musicSlider.set_value", "0");
        Assert.True(MasterAudio.PlaylistsMuted);
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);

        Player.Tap("soundSlider.set_value", "0");
        // Output is captured with the sound slider already at 0, so the missing "ButtonClicked"
        // line shows that the effect was not played.
        var output = CaptureOutput();
        SoundManager.PlaySoundFx(null, "ButtonClicked");
        Assert.DoesNotContain("ButtonClicked", output.ToString());

        // After the reset both sliders read 0 again, restored from saved settings. The same output
        // capture is still read, so raising sound to 1 lets the effect's line appear.
        Player.Reset();
        OpenSettings();
        var scene = Object.FindObjectOfType<SettingsScene>();
        Assert.Equal(new[] { 0f, 0f }, new[] { scene.soundSlider.value, scene.musicSlider.value });
        Player.Tap("soundSlider.set_value", "1");
        SoundManager.PlaySoundFx(null, "ButtonClicked");
        Assert.Contains("ButtonClicked", output.ToString());
    }

    [Fact]
    public void DeletingDataKeepsThePlayerAndResettingProgressClearsRoundsAndStatistics()
    {
        OpenSettings();
        // Sets up a saved player, 5 coins, 2 games played and a saved local game in slot 0, which
        // the two reset actions below act on.
        ZALRADEXPlayer.CreateNewPlayer().Save();
        var tag = ZALRADEXPlayer.SharedInstance.gamertag;
        IAPManager.SharedInstance.CreditBalance("coin", 5);
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.GamesPlayed, 2);
        BingoSavedGameData.SaveGame("LocalGame1", 0, new BingoRoundData { Settings = new BingoRoundSettings { LocalOpponentModes = new System.Collections.Generic.List<BingoPlayerMode>() } });

        // Resetting progress removes the saved game and the statistics but leaves the 5 coins.
        Player.Tap("SettingsScene.ResetAllProgressButtonClicked");
        Player.Frame();
        Answer("OnButton0Clicked");
        Assert.Equal("Success", BoxTitle);
        Assert.Null(BingoSavedGameData.TryReadSavedGame(0));
        Assert.Equal(0, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.GamesPlayed));
        Assert.Equal(5, IAPManager.SharedInstance.GetCurrencyBalance("coin"));

        // Deleting all data asks twice. After the first confirmation the coins are still 5, and
        // after the second they are 0.
        Player.Tap("SettingsScene.DeleteAllDataButtonClicked");
        Player.Frame();
        Answer("OnButton0Clicked");
        Assert.Equal(5, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Answer("OnButton0Clicked");
        Assert.Equal(0, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        // After a restart the saved player's gamer tag is unchanged, so the player survives the
        // deletion.
        Player.Reset();
        Assert.Equal(tag, ZALRADEXPlayer.SharedInstance.gamertag);
    }

    [Fact]
    public void AClosedTipStaysClosedUntilTheTutorialsAreReset()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        // Once closed, the tip is gone and stays gone when MainMenu is loaded again.
        Player.Tap("TipBox.OnTipBoxCloseButtonClicked");
        Player.RunSeconds(1);
        Assert.Null(Object.FindObjectOfType<TipBox>());

        Player.LoadScene("MainMenu");
        Player.RunSeconds(0.5f);
        Assert.Null(Object.FindObjectOfType<TipBox>());

        Player.Tap("MainMenuScene.OnSettingsButtonClicked");
        Player.Frame();
        // Resetting the tutorials brings the tip back on the next MainMenu load.
        Player.Tap("SettingsScene.ResetTutorialsButtonClicked");
        Player.LoadScene("MainMenu");
        Player.RunSeconds(0.5f);
        Assert.NotNull(Object.FindObjectOfType<TipBox>());
    }

    [Fact]
    public void TheInfoScreensOpenTheirLinksAndGoBack()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        // Capture starts before the taps. The expected URL list follows the tap order: the three
        // About buttons, the privacy button, then the first more-apps panel's store button.
        var output = CaptureOutput();
        Player.Tap("MainMenuScene.OnInfoButtonClicked");
        Player.RunSeconds(0.1f);
        var credits = Object.FindObjectOfType<AboutSceneCreditPane>();
        Assert.Equal(new[] { "support@publisher.example", "http://facebook.example/publisher" }, new[] { credits.supportText.Text, credits.facebookText.Text });
        Player.Tap("AboutScene.OnWebSiteButtonClicked");
        Player.Tap("AboutScene.OnSupportEmailClicked");
        Player.Tap("AboutScene.OnFacebookButtonClicked");
        Player.LoadScene("SettingsGUI");
        Player.Tap("SettingsScene.ProfilePanePrivacyButtonClicked");
        Player.LoadScene("MoreApps");
        Player.Frame();
        var panels = Object.FindObjectsOfType<MoreGamesPanelGUI>();
        Assert.Equal(new[] { "Knox's Room", "Ludo Zombies", "Tap The Birds 2", "2048 Friends" }, panels.Select(p => p.titleText.text));
        Player.Tap("MoreGamesPanelGUI.OnGooglePlayButtonClicked");
        // Only lines starting with OpenURL are compared, each trimmed, in the order they were
        // logged.
        Assert.Equal(new[] { "OpenURL: http://www.publisher.example", "OpenURL: mailto:support@publisher.example?subject=Support request&body=[type here]",
            "OpenURL: http://facebook.example/publisher", "OpenURL: http://privacypolicy.example", "OpenURL: http://nstll.com/knoxsroom" },
            output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).Select(l => l.Trim()));

        // The MoreGames scene shows three panels. Touching the download button logs, as the last
        // output line, a market URL ending in that button's appId.
        Player.Tap("LevelLoader.LoadLevel", "MoreGames");
        Player.RunSeconds(0.5f);
        Assert.Equal(3, Object.FindObjectsOfType<MoreGamesPanel>().Length);
        var store = Object.FindObjectOfType<DownloadGameButton>();
        Player.Touch(store.name, 0, 0);
        Assert.EndsWith("OpenURL: market://details?id=" + store.appId, output.ToString().Trim());

        // Pressing Escape in the tutorial scene returns to MainMenu.
        Player.LoadScene("TutorialGUI");
        Player.Execute("key Escape");
        Player.Frame();
        Assert.Equal("MainMenu", Player.SceneName);
    }

    [Fact]
    public void BeforeThePlayerIsNamedTheAccountPanelAndThePromoCodeStillAnswer()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        // Before a player is named, the account panel still offers its register button.
        Player.Tap("SettingsScene.Open");
        Player.RunSeconds(1);
        Assert.True(Object.FindObjectOfType<PuzzleBankAccountPanel>().registerButton.gameObject.activeSelf);

        // A code redeemed from the settings screen before a player is named ends in the "Oops!"
        // box.
        Player.Tap("promoCodeTextBox.set_text", "COINS");
        Player.Tap("SettingsScene.OnRedeemPromoCodeButtonClicked");
        Player.RunSeconds(0.5f);
        Assert.Equal("Oops!", BoxTitle);
    }
}
