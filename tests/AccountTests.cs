/*
 * Drives the account flows through the UI as a player would. Each step taps a named handler or
 * types into a named field through Player, then runs game time before asserting on GameSparks
 * authentication, message box titles and leaderboard rows. Register and SignIn chain those taps.
 * FinishARoundWithBingos hands a finished round to a throwaway controller, and the boards then
 * show that round's bingos and XP under whichever player is signed in. The leaderboard tests rely
 * on that order: a player is registered before each fake round, and the Leaderboard scene is
 * loaded afterwards to read what was posted.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Bingo.BingoData;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>
    /// Title of the first message box found; a null result from FindObjectOfType would throw here,
    /// so it is read only where a box is expected to be open.
    /// </summary>
    static string BoxTitle { get { return Object.FindObjectOfType<UGUIMessageBox>().titleText.text; } }

    /// <summary>
    /// Taps a field's set_text entry with the text as argument, which is how every typed value
    /// reaches the input fields in these tests.
    /// </summary>
    static void Type(string field, string text) { Player.Tap(field + ".set_text", text); }

    /// <summary>
    /// Starts from the profile tile, switches the log-in panel to its register form, fills the
    /// three fields and submits; the half second of game time comes before callers assert on
    /// GS.Authenticated.
    /// </summary>
    static void Register(string id, string name, string password)
    {
        Player.Tap("GameSparksUserTile.OpenFullProfileUI");
        Player.Tap("UGUILogInUI.OnShowRegisterUIButtonClicked");
        Type("userIdForRegister", id);
        Type("userNameForRegister", name);
        Type("passwordForRegister", password);
        Player.Tap("UGUILogInUI.OnRegisterButtonClicked");
        Player.RunSeconds(0.5f);
    }

    /// <summary>
    /// Expects the log-in form to be open already; callers open it through the profile tile first.
    /// </summary>
    static void SignIn(string id, string password)
    {
        Type("userNameForLogIn", id);
        Type("passwordForLogIn", password);
        Player.Tap("UGUILogInUI.OnLogInButtonClicked");
        Player.RunSeconds(0.5f);
    }

    [Fact]
    public void PlayersRegisterSignInChangeTheirDetailsAndSignOut()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        Register("alice", "Alice", "secret");
        Assert.True(GS.Authenticated);
        Player.Execute("key Escape");
        Player.RunSeconds(0.5f);
        // Escape closes the profile panel, after which the name label shows the registered display
        // name and the online indicator is on.
        Assert.False(GameSparksProfileUI.SharedInstance.IsVisible);
        Assert.Equal("Alice", Object.FindObjectOfType<GSAutoFillUserName>().GetComponent<Text>().text);
        Assert.True(Object.FindObjectOfType<GameSparkUIManager>().OnlineIndicator.activeSelf);

        Player.Tap("GameSparksUserTile.OpenFullProfileUI");
        Type("userNameForUpdate", "Ally");
        // A wrong current password makes the update fail with the Oops box; the retry below
        // replaces only the password field, so the new name and new password typed here are sent
        // again.
        Type("passwordForUpdate", "wrong");
        Type("newPasswordForUpdate", "better");
        Player.Tap("UGUILogInUI.OnUpdateButtonClicked");
        Player.RunSeconds(0.5f);
        Assert.Equal("Oops...", BoxTitle);
        Type("passwordForUpdate", "secret");
        Player.Tap("UGUILogInUI.OnUpdateButtonClicked");
        Player.RunSeconds(1);
        Assert.Equal("Account Updated", BoxTitle);
        // The cached account details take the new display name once the update succeeds.
        Assert.Equal("Ally", GameSparkUIManager.CurrentAccountDetails.DisplayName);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");

        // After signing out, only the changed password works: the original one is refused with a
        // Cannot Sign In box and authentication stays false.
        Player.Tap("UGUILogInUI.OnLogout");
        Player.Execute("key Escape");
        Player.RunSeconds(0.5f);
        Assert.False(GS.Authenticated);
        Assert.True(Object.FindObjectOfType<GameSparkUIManager>().OfflineIndicator.activeSelf);
        Player.Tap("GameSparksUserTile.OpenFullProfileUI");
        SignIn("alice", "secret");
        Assert.False(GS.Authenticated);
        Assert.Equal("Cannot Sign In", BoxTitle);
        SignIn("alice", "better");
        Assert.True(GS.Authenticated);
    }

    static void FinishARoundWithBingos(int bingos)
    {
        var controller = new GameObject("controller").AddComponent<BingoGameController>();
        // Payouts gets one empty list per bingo, so with 2 bingos the settings have two payout
        // slots; each winner takes the next finishing position (0, then 1) and is also added to
        // player 0's own wins.
        var round = new BingoRoundData { Settings = new BingoRoundSettings { Payouts = Enumerable.Range(0, bingos).Select(i => new System.Collections.Generic.List<Payout>()).ToList() }, State = BingoGameState.Finished };
        round.Players.Add(new BingoPlayerData { Id = 0 });
        for (int i = 0; i < bingos; i++)
        {
            round.Winners.Add(new BingoWinningInfo { PlayerId = 0, FinishingPosition = i });
            round.Players[0].Wins.Add(round.Winners[i]);
        }
        // Adds 100 XP per bingo to the local statistics before the round is handed over.
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.XPEarned, 100 * bingos);
        // The round is already in the Finished state when it is handed over; the controller is
        // destroyed afterwards so each call works with its own.
        controller.RoundData = round;
        Player.RunSeconds(0.5f);
        Object.Destroy(controller.gameObject);
    }

    [Fact]
    public void RoundsOfSignedInPlayersFeedTheBoards()
    {
        StartAtMainMenu();
        Register("alice", "Alice", "a");
        FinishARoundWithBingos(1);
        Player.Tap("UGUILogInUI.OnLogout");
        Register("bob", "Bob", "b");
        FinishARoundWithBingos(2);
        Player.Execute("key Escape");

        Player.LoadScene("Leaderboard");
        Player.RunSeconds(2);
        var rows = Object.FindObjectOfType<MostBingoLeaderboardPanel>().contentPanel.GetComponentsInChildren<GameSparksSimpleLeaderboardItem>();
        // Bingo board rows read rank, name and score: Bob's two bingos rank above Alice's one.
        Assert.Equal(new[] { "1 Bob 2", "2 Alice 1" }, rows.Select(r => r.rankText.text + " " + r.usernameText.text + " " + r.scoreText.text));
        var xp = Object.FindObjectOfType<MostXPLeaderboardPanel>().contentPanel.GetComponentsInChildren<GameSparksSimpleLeaderboardItem>();
        // Bob's 300 is Alice's 100 XP plus his own 200, so the XP total posted for him includes
        // what was earned earlier in the run; Alice's entry stays at 100.
        Assert.Equal(new[] { "Bob 300", "Alice 100" }, xp.Select(r => r.usernameText.text + " " + r.scoreText.text));
    }

    [Fact]
    public void BoardsShowTheirCacheFirstAndAskForASignedInPlayer()
    {
        StartAtMainMenu();
        Register("alice", "Alice", "a");
        FinishARoundWithBingos(1);
        Player.LoadScene("Leaderboard");
        Player.RunSeconds(2);
        // The first Leaderboard visit filled the cache while signed in; signing out and rewriting
        // the stored cache date as ticks gives the next visit a known timestamp to check.
        GameSparkUIManager.LogOut(null);
        var cacheDate = new System.DateTime(2020, 1, 2, 3, 4, 0, System.DateTimeKind.Utc);
        PlayerPrefs.SetString("MostBingoLeaderboarddate", cacheDate.Ticks.ToString());

        Player.LoadScene("Leaderboard");
        Player.RunSeconds(0.6f);
        var board = Object.FindObjectsOfType<MostBingoLeaderboardPanel>();
        var allTime = board.First(b => b.leaderboardType == BingoLeaderboardType.AllTimeMostBingos);
        Assert.Equal("Alice", allTime.contentPanel.GetComponentInChildren<GameSparksSimpleLeaderboardItem>().username);
        // The cached row and its date appear within 0.6 s; the date is shown in local time as
        // month/day/year hours:minutes.
        Assert.Equal(string.Format("Last update {0:MM/dd/yyyy HH:mm}", cacheDate.ToLocalTime()), allTime.lastUpdateText.text);
        Player.RunSeconds(1);
        // A second later the weekly board asks for a signed-in player instead of showing rows.
        Assert.Equal("Please sign in first.", board.First(b => b.leaderboardType == BingoLeaderboardType.WeeklyMostOnlineBingos).lastUpdateText.text);
    }
}
