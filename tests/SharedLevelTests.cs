/*
 * Tests shared-level lists, level sharing, the account panel and the friends board against the
 * service from ServiceTest. Levels are added as PuzzleData rows, and the list scene is refreshed
 * to pick them up. Likes and download counts are read back from those same rows.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ValviTix.Services;
using Xunit;

public class SharedLevelTests : ServiceTest
{
    /// <summary>
    /// Starts every test at the main menu, after ServiceTest has pointed the game at the service.
    /// </summary>
    public SharedLevelTests()
    {
        StartAtMainMenu();
    }

    /// <summary>
    /// Reads the body text, not the title, of the current message box.
    /// </summary>
    static string BoxText { get { return Object.FindObjectOfType<UGUIMessageBox>().bodyText.text; } }

    [Fact]
    public void LevelListsComeFromTheServiceAndCountLikesAndDownloads()
    {
        // Opening the "Daily" list with an empty table shows "No level found.", and only the
        // new-levels title is active.
        Player.Tap("MostDownloadLevelsScene.Open", "Daily");
        Player.RunSeconds(1);
        Assert.Equal("No level found.", BoxText);
        var list = Object.FindObjectOfType<MostDownloadLevelsScene>();
        Assert.Equal("titleNewLevels", Assert.Single(new[] { list.titleNewLevels, list.titlePopularLevels, list.titleStaffPicks }.Where(t => t.gameObject.activeSelf)).name);

        // Insert returns the stored row. Its imageuri receives a one-byte upload so that Ann's
        // level has a thumbnail to load.
        var ann = server.Insert("PuzzleData", JObject.Parse("{ AuthorName: 'Ann', Content: 'level data' }"));
        new System.Net.Http.HttpClient().PutAsync((string)ann["imageuri"], new System.Net.Http.ByteArrayContent(new byte[] { 1 })).Wait();
        server.Insert("PuzzleData", JObject.Parse("{ AuthorName: 'Ben', Content: 'other level' }"));
        Player.Tap("MostDownloadLevelsScene.OnRefreshButtonClicked");
        Player.RunSeconds(1);
        var buttons = Object.FindObjectsOfType<OnlineLevelButton>();
        // FindObjectsOfType returns the buttons in no fixed order, so the authors are sorted
        // before comparing.
        Assert.Equal(new[] { "Ann", "Ben" }, buttons.Select(b => b.authorText.Text).OrderBy(a => a));
        var annsLevel = buttons.Single(b => b.authorText.Text == "Ann");
        // Polls up to 200 times, 10 ms apart, with a frame each time, about two seconds in all,
        // until the thumbnail arrives.
        for (int i = 0; i < 200 && annsLevel.thumbnailTexture == null; i++)
        {
            System.Threading.Thread.Sleep(10);
            Player.Frame();
        }
        Assert.NotNull(annsLevel.thumbnailTexture);

        // The first rateButton touched likes one level. That level is found by its likes text of 1
        // and matched to its service row, which counts 1 like.
        Player.Touch("rateButton", 0, 0);
        Player.Frame();
        var liked = buttons.Single(b => b.likesText.Text == "1");
        Assert.Equal(1, (int)server.Rows("PuzzleData").First(r => (string)r["id"] == liked.dataContext.Id)["Likes"]);
        // A second like on the same level is refused with a message.
        Player.Touch("rateButton", 0, 0);
        Player.Frame();
        Assert.Equal("You already liked this puzzle.", BoxText);

        // The download count is raised directly and the callback is ignored. One frame is enough
        // for the row to show a count of 1.
        PuzzleBank.SharedInstance.IncrementDownloadCount(liked.dataContext, ZALRADEXPlayer.SharedInstance.Id, r => { });
        Player.Frame();
        Assert.Equal(1, (int)server.Rows("PuzzleData").First(r => (string)r["id"] == liked.dataContext.Id)["downloadcount"]);
    }

    [Fact]
    public void ALevelIsSharedWithItsShortId()
    {
        // The row is converted to PuzzleData so its shortid is known. The Share scene's text must
        // contain that id as the level parameter.
        var row = server.Insert("PuzzleData", JObject.Parse("{ AuthorName: 'Ann', Content: 'level data' }")).ToObject<PuzzleData>();
        ShareScene.ShareLevel(row, false);
        Player.RunSeconds(1);
        Assert.Equal("Share", Player.SceneName);
        Assert.Contains("level=" + row.shortid, Object.FindObjectOfType<ShareLevelPanel>().textBox.text);
        Player.Execute("key Escape");
        Player.RunSeconds(1);
        Assert.Equal("MainMenu", Player.SceneName);
    }

    [Fact]
    public void TheAccountPanelSignsInChangesTheTagAndRemovesTheDevice()
    {
        Player.LoadScene("Settings");
        Player.Frame();
        // The service holds Ann with password "pw". A wrong password is refused, and the right one
        // greets her and leaves exactly one PlayerDevice row.
        server.Insert("ZALRADEXPlayer", JObject.Parse("{ gamertag: 'Ann', Password: 'pw' }"));
        Player.Tap("PuzzleBankAccountPanel/gamerTagInputField.set_text", "Ann");
        Player.Tap("PuzzleBankAccountPanel/passwordInputField.set_text", "wrong");
        Player.Tap("PuzzleBankAccountPanel.OnZALRADEXPlayerProfileSignInButtonClicked");
        Player.RunSeconds(0.1f);
        Assert.Equal("Invalid password.", BoxText);
        Player.Tap("PuzzleBankAccountPanel/passwordInputField.set_text", "pw");
        Player.Tap("PuzzleBankAccountPanel.OnZALRADEXPlayerProfileSignInButtonClicked");
        Player.Frame();
        Assert.StartsWith("Hi Ann!", BoxText);
        Player.Frame();
        Assert.Single(server.Rows("PlayerDevice"));

        // Changing the tag rewrites the only ZALRADEXPlayer row to "Annie".
        Player.Tap("PuzzleBankAccountPanel/gamerTagInputField.set_text", "Annie");
        Player.Tap("PuzzleBankAccountPanel.OnZALRADEXPlayerProfileUpdateButtonClicked");
        Player.Frame();
        Assert.Equal("Your account is updated.", BoxText);
        Assert.Equal("Annie", (string)Assert.Single(server.Rows("ZALRADEXPlayer"))["gamertag"]);

        // Deleting asks for confirmation, and button 0 removes the device row.
        Player.Tap("PuzzleBankAccountPanel.OnZALRADEXPlayerProfileDeleteButtonClicked");
        Player.Frame();
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Player.Frame();
        Assert.Empty(server.Rows("PlayerDevice"));
        // After 0.6 seconds the panel shows both sign-in and register again, and a different
        // account can then sign in.
        Player.RunSeconds(0.6f);
        var panel = Object.FindObjectOfType<PuzzleBankAccountPanel>();
        Assert.True(panel.signInButton.gameObject.activeSelf && panel.registerButton.gameObject.activeSelf);
        server.Insert("ZALRADEXPlayer", JObject.Parse("{ gamertag: 'Ben', Password: 'pb' }"));
        Player.Tap("PuzzleBankAccountPanel/gamerTagInputField.set_text", "Ben");
        Player.Tap("PuzzleBankAccountPanel/passwordInputField.set_text", "pb");
        Player.Tap("PuzzleBankAccountPanel.OnZALRADEXPlayerProfileSignInButtonClicked");
        Player.Frame();
        Assert.StartsWith("Hi Ben!", BoxText);
    }

    [Fact]
    public void TheFriendsBoardAndTheOnScreenKeyboard()
    {
        Player.LoadScene("Leaderboard");
        Player.RunSeconds(0.5f);
        // Pressing the leaderboard's social button leaves IsFacebookConnected false.
        Player.Tap("LeaderboardPanel.OnFacebookButtonClicked");
        Assert.False(BradaVik.Utility.Social.IsFacebookConnected);

        Player.LoadScene("Settings");
        Player.RunSeconds(0.5f);
        var box = Object.FindObjectOfType<SettingsScene>().gamerTagTextBox;
        // The keyboard stays hidden until the gamer tag box is touched.
        Assert.False(Object.FindObjectOfType<Keyboard>().fullBackground.gameObject.activeSelf);
        Player.Touch("gamerTagTextBox", 0, 0);
        Assert.True(Keyboard.IsVisible);
        box.Text = string.Empty;
        // Keys are touched by object name. B, o and b type "Bob", DEL removes the last b and 2 is
        // appended, giving "Bo2". The two CAPS touches leave the letters as typed.
        foreach (var key in new[] { "B", "CAPS", "o", "b", "DEL", "CAPS", "2" })
            Player.Touch(key, 0, 0);
        Assert.Equal("Bo2", box.Text);
    }
}
