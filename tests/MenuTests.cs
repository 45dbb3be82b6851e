/*
 * Checks main menu navigation, message box handling and the review prompts in a started game. Each
 * check taps a handler by name, then reads the loaded scene name, the box results collected
 * through the callback, or the text the game writes to the captured console output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuButtonsOpenTheirScenes()
    {
        // Maps each main menu handler to the scene it loads; the menu is reloaded after each so
        // every tap starts from it.
        var targets = new Dictionary<string, string>
        {
            { "OnPlayButtonClicked", "LocalGameSetupScene" }, { "OnPlayOnlineGameButtonClicked", "OnlineGameLobbyScene" },
            { "OnMiniGamesButtonClicked", "MiniGamesMenu" }, { "OnLeaderboardButtonClicked", "Leaderboard" },
            { "OnStoreButtonClicked", "Store" }, { "OnMoreAppsButtonClicked", "MoreApps" }, { "OnSettingsButtonClicked", "SettingsGUI" },
            { "OnHelpButtonClicked", "TutorialGUI" }, { "OnInfoButtonClicked", "AboutGUI" },
        };
        StartAtMainMenu();
        foreach (var target in targets)
        {
            Player.Tap("MainMenuScene." + target.Key);
            Player.Frame();
            Assert.Equal(target.Value, Player.SceneName);
            Player.LoadScene("MainMenu");
        }
    }

    [Fact]
    public void EscapeClosesTheOpenBoxFirstThenGoesBack()
    {
        var results = new List<ZALRADEXMessageBoxResult>();
        StartAtMainMenu();
        Player.Tap("MainMenuScene.OnStoreButtonClicked");
        Player.RunSeconds(1);
        // A YesNo box opened over the Store scene records its result in the list.
        MessageBoxManager.ShowMessageBox("Title", "Line", "", "", ZALRADEXMessageBoxButtons.YesNo, (b, r) => results.Add(r));
        Player.RunSeconds(1);

        // The first Escape only closes the box, with Cancel, and leaves the scene; the second goes
        // back to the main menu.
        Player.Execute("key Escape");
        Assert.Equal(new[] { ZALRADEXMessageBoxResult.Cancel }, results);
        Assert.Equal("Store", Player.SceneName);

        Player.Execute("key Escape");
        Player.Frame();
        Assert.Equal("MainMenu", Player.SceneName);
    }

    [Fact]
    public void BoxButtonsHandTheirResultToTheCallback()
    {
        var results = new List<ZALRADEXMessageBoxResult>();
        StartAtMainMenu();
        MessageBoxManager.ShowMessageBox("Title", "Line", "", "", ZALRADEXMessageBoxButtons.YesNo, (b, r) => results.Add(r));
        Player.Frame();
        // Button 1 of a YesNo box answers No; with a list of three custom labels, button 2 answers
        // CustomButton3 and shows the third label.
        Player.Tap("UGUIMessageBox.OnButton1Clicked");
        MessageBoxManager.ShowMessageBox("Title", "Line", "", "", new List<string> { "a", "b", "c" }, (b, r) => results.Add(r));
        Player.Frame();
        Player.Tap("UGUIMessageBox.OnButton2Clicked");

        Assert.Equal(new[] { ZALRADEXMessageBoxResult.No, ZALRADEXMessageBoxResult.CustomButton3 }, results);
        Assert.Equal("c", Object.FindObjectOfType<UGUIMessageBox>().button2.transform.Find("Text").GetComponent<Text>().text);
    }

    [Fact]
    public void TheFifthLaunchAsksToRateTheGameInItsStore()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        // Four launches are counted before start-up, making the launch at StartAtMainMenu the
        // fifth; 2.5 seconds later the rating box is up.
        for (int i = 0; i < 4; i++)
            ValviTix.ReviewManager.IncrementEventOccuranceCount(ValviTix.ReviewManager.CommonEvents.Launch);
        StartAtMainMenu();
        Player.RunSeconds(2.5f);
        Assert.Equal("Enjoy Bingo?", Object.FindObjectOfType<UGUIMessageBox>().titleText.text);
        // Output is captured only once the box is open, so the assertion sees what the first
        // button logs, the store page it opens.
        var output = CaptureOutput();
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Assert.Contains("OpenURL: market://details?id=example.publisher.bingo", output.ToString());
    }

    [Fact]
    public void ReviewForCoinsPaysOncePerVersion()
    {
        StartAtMainMenu();
        int before = IAPManager.SharedInstance.GetCurrencyBalance("coin");

        // The second tap pays nothing: the balance rises by 100 once and a Thank you box is shown.
        Player.Tap("MainMenuScene.OnReviewForCoinsButtonClicked");
        Player.Tap("MainMenuScene.OnReviewForCoinsButtonClicked");
        Player.Frame();

        Assert.Equal(before + 100, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.Equal("Thank you", Object.FindObjectOfType<UGUIMessageBox>().titleText.text);
    }
}
