/*
 * Drives the online bingo flow from the main menu and checks the results: the age gate, the room
 * entry fee, buying and dealing cards, claims judged by the master client, play without a
 * connection, and the dialog shown when no opponents join. Two helpers hold the shared setup.
 * AnswerTheAgeQuestion picks a message-box button by looking up the dialog title in rightAnswers.
 * EnterARoom seeds a coin balance, stores the age as verified in PlayerPrefs and taps the lobby's
 * room button with a chosen allowPlayAlone value. Each test then advances time with
 * Player.RunSeconds and checks scene names, wallet balances, round state and statistics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValviTix.Bingo.BingoData;
using Xunit;

public class OnlineGameTests : GameTest
{
    /// <summary>
    /// Maps each age question's title, as read from the message box, to the button handler that
    /// counts as the right answer. A title missing from the map makes the lookup in
    /// AnswerTheAgeQuestion throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, string> rightAnswers = new Dictionary<string, string>
    {
        { "Really?", "OnButton0Clicked" }, { "Let's Be Safe...", "OnButton1Clicked" }, { "Prove It!", "OnButton2Clicked" },
    };

    /// <summary>
    /// Looked up again on every read, so it returns whichever UGUIMessageBox is in the scene at
    /// that moment. When there is none, reading titleText on the null result throws.
    /// </summary>
    static UGUIMessageBox Box { get { return Object.FindObjectOfType<UGUIMessageBox>(); } }

    /// <summary>
    /// For a wrong answer it taps OnButton1Clicked when the right one is OnButton0Clicked, and
    /// OnButton0Clicked in every other case. The button chosen therefore always differs from the
    /// right one.
    /// </summary>
    static void AnswerTheAgeQuestion(bool right)
    {
        Player.Tap("Toggle.set_isOn", "true");
        Player.Tap("UIOnlineGameModePanel.OnOnlineAgeToggleClicked");
        // One frame lets the question box appear before its title is read on the next line.
        Player.Frame();
        var answer = rightAnswers[Box.titleText.text];
        Player.Tap("UGUIMessageBox." + (right ? answer : answer == "OnButton0Clicked" ? "OnButton1Clicked" : "OnButton0Clicked"));
        Player.Frame();
    }

    /// <summary>
    /// Leaves the player wherever the room button leads, so callers check SceneName themselves. The
    /// return value is null when no game controller was created, as when the fee is refused.
    /// </summary>
    static BingoOnlineGameController EnterARoom(int coins, bool allowPlayAlone)
    {
        StartAtMainMenu();
        BingoPlayerWallet.SharedInstance.Add(Currency.Coin, coins);
        // A stored 1 is what a right answer to the age question writes, so setting it here skips
        // the gate.
        PlayerPrefs.SetInt(UIOnlineGameModePanel.OnlineAgeVerifiedKey, 1);
        Player.LoadScene("OnlineLobbyScene");
        Player.RunSeconds(0.5f);
        // The flag is set on the room's settings before the tap, so the room that is joined uses
        // it.
        Object.FindObjectOfType<BingoOnlineRoomButton>().roomSettings.allowPlayAlone = allowPlayAlone;
        Player.Tap("BingoOnlineRoomButton.OnButtonClicked");
        Player.RunSeconds(0.5f);
        return Object.FindObjectOfType<BingoOnlineGameController>();
    }

    [Fact]
    public void TheAgeGateRemembersARightAnswerAndRefusesAWrongOne()
    {
        StartAtMainMenu();
        Player.Tap("MainMenuScene.OnPlayOnlineGameButtonClicked");
        Player.Frame();
        Player.Tap("UIOnlineGameModePanel.OnPlayButtonClicked");
        Player.Frame();
        // Tapping Play while the age flag is unset opens the verification box first, and its
        // button 0 leads on to the question.
        Assert.Equal("Age Verification Required", Box.titleText.text);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");

        // The wrong answer leaves the flag at 0 and the right one stores 1. In the reverse order
        // the first check would already read 1.
        AnswerTheAgeQuestion(false);
        Assert.Equal(0, PlayerPrefs.GetInt(UIOnlineGameModePanel.OnlineAgeVerifiedKey));
        AnswerTheAgeQuestion(true);
        Assert.Equal(1, PlayerPrefs.GetInt(UIOnlineGameModePanel.OnlineAgeVerifiedKey));

        Player.Tap("UIOnlineGameModePanel.OnPlayButtonClicked");
        Player.RunSeconds(0.5f);
        Assert.Equal("OnlineLobbyScene", Player.SceneName);
        // The pattern expects a guest name ending in digits and exactly one player online, which
        // is this client.
        Assert.Matches(@"Connected as 'Guest\d+' \(1 players online\.\)", Object.FindObjectOfType<BingoLobby>().photonConnectStatusText.text);
    }

    [Fact]
    public void ARoomNeedsTheFeeForOneCard()
    {
        // With 0 coins entry is refused and the player stays in the lobby. Button 0 of the "Not
        // Enough Coins" box opens the Store scene.
        EnterARoom(0, false);
        Assert.Equal("OnlineLobbyScene", Player.SceneName);
        Assert.Equal("Not Enough Coins", Box.titleText.text);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Player.Frame();
        Assert.Equal("Store", Player.SceneName);
    }

    [Fact]
    public void BoughtCardsAreDealtAndPaidForAndAPlayerAloneRunsTheRoundToItsEnd()
    {
        // With allowPlayAlone set, the lone client joins the room and becomes its master client.
        var controller = EnterARoom(20, true);
        Assert.Equal("OnlineGameScene", Player.SceneName);
        Assert.True(PhotonNetwork.isMasterClient);
        // One tap of more cards followed by buy yields two cards, and the balance falls from 20 to
        // 10, so each card costs 5 coins.
        Player.Tap("BuyCardPanel.OnMoreCardsButtonClicked");
        Player.Tap("BuyCardPanel.OnBuyButtonClicked");
        Player.RunSeconds(0.5f);
        Assert.Equal(2, controller.myPlayerData.CardsCount);
        Assert.Equal(10, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));

        // After 20 seconds the round is in progress with both cards shown, and no AI opponent
        // controllers exist in the online room.
        Player.RunSeconds(20);
        Assert.Equal(BingoGameState.InProgress, controller.RoundData.State);
        Assert.Equal(2, Object.FindObjectsOfType<UIBingoCard>().Length);
        Assert.Empty(Object.FindObjectsOfType<AIBingoPlayerController>());
        // After a further 60 seconds card 0 has no cell daubed by the player, since the test never
        // taps a cell.
        Player.RunSeconds(60);
        Assert.DoesNotContain(controller.myPlayerData.GetCard(0).Cells, cell => cell.State.IsDaubedByPlayer());
        // Another 310 seconds bring the round to Finished, and the online games statistic reads 1.
        Player.RunSeconds(310);
        Assert.Equal(BingoGameState.Finished, controller.RoundData.State);
        Assert.Equal(1, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.OnlineGamesPlayed));
    }

    [Fact]
    public void TheMasterJudgesClaimsUpToTheRoomsMaximum()
    {
        var controller = EnterARoom(20, true);
        // Three taps of more cards buy enough cards for the claims below, which use card indices 0
        // to 2.
        for (int i = 0; i < 3; i++)
            Player.Tap("BuyCardPanel.OnMoreCardsButtonClicked");
        Player.Tap("BuyCardPanel.OnBuyButtonClicked");
        Player.RunSeconds(20);
        var me = controller.myPlayerData;
        // Every claim uses this first standard pattern; the expected codes below show that the
        // first claim on card 0 is accepted as valid.
        var row0 = ValviTix.Bingo.BingoEngine.AllStandard5x5BingoPatterns[0];
        var codes = new List<BingoResultCode>();
        // Card 0 claims twice and the second claim gets ErrorCalledBingoOnSamePattern. Card 1 is
        // valid. Card 2 gets MaxBingosReached, so this room allows two bingos and the round is
        // then Finished.
        foreach (var card in new[] { 0, 0, 1, 2 })
        {
            controller.PlayerCallsBingo(me, me.GetCard(card), row0, result => codes.Add(result.Code));
            // Each claim is followed by one frame before the next one, and codes holds the results
            // in claim order.
            Player.Frame();
        }

        Assert.Equal(new[] { BingoResultCode.Valid, BingoResultCode.ErrorCalledBingoOnSamePattern, BingoResultCode.Valid, BingoResultCode.MaxBingosReached }, codes);
        Assert.Equal(BingoGameState.Finished, controller.RoundData.State);
        var stats = BingoPlayerStatistics.SharedInstance;
        // The two valid bingos count one first place and one second place, each also as online,
        // and 2 for both Bingoed and OnlineBingoed.
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 2 }, new[] { PlayerStat.FirstPlaceFinished, PlayerStat.OnlineFirstPlaceFinished,
            PlayerStat.SecondPlaceFinished, PlayerStat.OnlineSecondPlaceFinished, PlayerStat.Bingoed, PlayerStat.OnlineBingoed }.Select(stat => stats.GetStat(stat)));
        // The game-over panel shows the XP this player earned as plain text.
        Assert.Equal(me.Earning[Currency.XP].ToString(), controller.GameOverPanel.xpText.text);
    }

    [Fact]
    public void APlayerWhoBoughtNothingGetsACardAtTheStart()
    {
        // A player who bought nothing is dealt one card when the round starts, and its fee takes
        // the balance from 20 to 15.
        var controller = EnterARoom(20, true);
        Player.RunSeconds(20);
        Assert.Equal(BingoGameState.InProgress, controller.RoundData.State);
        Assert.Equal(1, controller.myPlayerData.CardsCount);
        Assert.Equal(15, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));
    }

    [Fact]
    public void WithoutAConnectionBackLeavesAndTheRoomIsGivenUpAfterThreeTries()
    {
        // Dismisses the box shown at the menu, then opens the game scene directly without passing
        // through the lobby.
        StartAtMainMenu();
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        // Without a room, the scene's back handler returns to MainMenu.
        Player.LoadScene("OnlineGameScene");
        Player.Frame();
        Player.Tap("BingoOnlineGameScene.NavigateBack");
        Player.Frame();
        Assert.Equal("MainMenu", Player.SceneName);

        // Staying in the scene for 3 seconds ends in the "Cannot Join Room" box.
        Player.LoadScene("OnlineGameScene");
        Player.RunSeconds(3);
        Assert.Equal("Cannot Join Room", Box.titleText.text);
    }

    [Fact]
    public void AloneInARoomTheInviteMailsAFriendAndTheQuitRefundsTheFee()
    {
        // allowPlayAlone is false, so 16 seconds after buying, the "No Opponents" box appears.
        EnterARoom(20, false);
        Player.Tap("BuyCardPanel.OnBuyButtonClicked");
        Player.RunSeconds(16);
        Assert.Equal("No Opponents", Box.titleText.text);
        // Output is captured before the tap, so the OpenURL line logged by button 2 is included.
        var output = CaptureOutput();
        Player.Tap("UGUIMessageBox.OnButton2Clicked");
        Assert.Contains("OpenURL: mailto:?subject=Want%20to%20play%20online%20bingo%20with%20me%3F&body=Hi%20there%2C", output.ToString());
        // After the invite the box returns 16 seconds later, and the 5-coin fee is still held
        // (15). Button 1 then quits, restores 20 coins and leaves the game scene.
        Player.RunSeconds(16);
        Assert.Equal("No Opponents", Box.titleText.text);
        Assert.Equal(15, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));
        Player.Tap("UGUIMessageBox.OnButton1Clicked");
        Player.RunSeconds(1);
        Assert.Equal(20, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));
        Assert.NotEqual("OnlineGameScene", Player.SceneName);
    }
}
