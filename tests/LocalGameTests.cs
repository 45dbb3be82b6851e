/*
 * Plays local rounds against AI opponents through the scenes. StartLocalRound credits coins, goes
 * from the main menu through the setup scene and starts a round; the tests then run game time
 * through the countdown, the ball calls and the end of the round. Round reads the shared
 * controller's current round data on every access, so it follows a round that is resumed or
 * restarted. Assertions cover the entry fee, daubing by touch, the wrong-call penalty, saving and
 * resuming, card placement, replay, and the setup and settings screens.
 */
using System.Linq;
using UnityEngine;
using ValviTix.Bingo.BingoData;
using Xunit;

public class LocalGameTests : GameTest
{
    static BingoRoundData Round { get { return BingoGameController.SharedInstance.RoundData; } }

    static void StartLocalRound(int coins)
    {
        StartAtMainMenu();
        IAPManager.SharedInstance.CreditBalance("coin", coins);
        Player.Tap("MainMenuScene.OnPlayButtonClicked");
        Player.Frame();
        Player.Tap("BingoLocalAIGameSetup.OnPlayButtonClicked");
        Player.Frame();
    }

    [Fact]
    public void ARoundTakesItsFeeCallsBallsTakesDaubsAndEndsWithTheGameOverPanel()
    {
        // 50 coins become 45: a round with no extra cards costs 5.
        StartLocalRound(50);
        Assert.Equal("LocalGameScene", Player.SceneName);
        Assert.Equal(45, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Player.Frame();
        Assert.StartsWith("Round starts in", Object.FindObjectOfType<RoundCountDownText>().text.text);

        // The countdown runs out just after 5 seconds, putting the round in progress.
        Player.RunSeconds(5.1f);
        Assert.Equal(BingoGameState.InProgress, Round.State);
        var card = Round.Players[0].GetCard(0);
        var index = card.Cells.FindIndex(c => c.Number == Round.Balls[0]);
        // If the first ball is not on the card, or matches only the free centre, cell 0 is touched
        // instead.
        if (index < 0 || index == 12)
            index = 0;
        // Touch coordinates are index / 5 and minus index % 5, so cell 7 is touched at (1, -2).
        Player.Touch("BingoCard(Clone)", index / 5, -(index % 5));
        Assert.True(card.Cells[index].State.IsDaubedByPlayer());

        // 300 seconds of game time lets the round finish; the Bingo button is then hidden, one
        // game is counted and the game-over panel shows the player's win count.
        Player.RunSeconds(300);
        Assert.Equal(BingoGameState.Finished, Round.State);
        Assert.False(Object.FindObjectOfType<UIBingoCard>().BingoButton.activeSelf);
        Assert.Equal(1, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.GamesPlayed));
        Assert.Equal(Round.Players[0].Wins.Count.ToString(), Object.FindObjectOfType<BingoGameOverPanel>().bingosText.text);
    }

    [Fact]
    public void TheBingoButtonChecksTheCardAndPenalisesAWrongCall()
    {
        StartLocalRound(50);
        Player.RunSeconds(5.1f);
        // A claim with nothing daubed is wrong: the card shows an 8-second penalty and hides the
        // button.
        Player.Tap("UIBingoCard.OnBingoButtonClicked");
        Player.Frame();
        var card = Object.FindObjectOfType<UIBingoCard>();
        Assert.Equal("WRONG BINGO CALL\nwait 8 seconds", card.wrongBingoText.Text);
        Assert.False(card.BingoButton.activeSelf);

        // Cells 0-4 form the first column group; marking them called and daubed directly, then
        // waiting out the 8 s, lets the next claim win with Column0.
        foreach (var i in new[] { 0, 1, 2, 3, 4 })
            card.CardData.Cells[i].State |= CellState.NumberCalled | CellState.DaubedByPlayer;
        Player.RunSeconds(8);
        Player.Tap("UIBingoCard.OnBingoButtonClicked");
        Assert.Equal(WinningPattern.Column0, Assert.Single(Round.Players[0].Wins).Pattern);
    }

    [Fact]
    public void AnUnfinishedRoundIsSavedAndResumedWhereItStopped()
    {
        StartLocalRound(50);
        Player.RunSeconds(12);
        // The draw position after 12 s is kept to compare with the resumed round.
        int drawn = Round.NextBallIndex;
        Player.Tap("BingoLocalGameScene.NavigateBack");
        Player.Frame();
        Assert.Equal("MainMenu", Player.SceneName);

        Player.LoadScene("LocalGameSetupScene");
        Player.Frame();
        // Resume restores the same draw position and rebuilds the drawn-numbers panel from the
        // first drawn balls, compared in sorted order; the balance stays 45, so resuming takes no
        // second fee.
        Player.Tap("BingoLocalAIGameSetup.OnResumeButtonClicked");
        Player.Frame();
        Player.Frame();
        Assert.Equal("LocalGameScene", Player.SceneName);
        Assert.Equal(drawn, Round.NextBallIndex);
        var shown = Object.FindObjectOfType<BingoLocalGameScene>().AllDrawnNumberUI.Container.GetComponentsInChildren<UIBall>().Select(ball => ball.number);
        Assert.Equal(Round.Balls.Take(drawn).OrderBy(n => n), shown.OrderBy(n => n));
        Assert.Equal(50 - 5, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
    }

    [Fact]
    public void ThreeCardsSwitchPlacesAndTheDrawnNumbersPanelOpensAndCloses()
    {
        StartAtMainMenu();
        IAPManager.SharedInstance.CreditBalance("coin", 50);
        Player.Tap("MainMenuScene.OnPlayButtonClicked");
        Player.Frame();
        Player.Tap("BingoLocalAIGameSetup.OnBuyCardsButtonClicked");
        Player.Tap("BingoLocalAIGameSetup.OnBuyCardsButtonClicked");
        Player.Tap("BingoLocalAIGameSetup.OnPlayButtonClicked");
        Player.RunSeconds(6);
        var cards = Object.FindObjectsOfType<UIBingoCard>();
        // With two extra cards, three are shown and only the third starts minimized; rotating
        // brings it forward and minimizes the second.
        Assert.Equal(new[] { false, false, true }, cards.Select(c => c.minimized));
        var third = cards[2];

        Player.Tap("BingoPlayerController.RotateCardUI", "true");
        Assert.False(third.minimized);
        Assert.True(cards[1].minimized);

        Player.Tap("BingoGameController.ShowAllDrawnNumbersPanel");
        Assert.True(Object.FindObjectOfType<BingoLocalGameScene>().AllDrawnNumberUI.gameObject.activeSelf);
        Player.Tap("BingoGameController.HideAllDrawnNumbersPanel");
        Assert.False(BingoGameController.SharedInstance.IsAllDrawnNumbersPanelVisibled);
    }

    [Fact]
    public void PlayAgainTakesTheFeeAndCountsDownAgain()
    {
        StartLocalRound(50);
        Player.RunSeconds(300);
        Assert.Equal(BingoGameState.Finished, Round.State);

        // Play again charges another 5 (45 to 40), puts the round back to waiting for players and
        // restarts the countdown, with still one AI controller in the scene rather than two.
        Player.Tap("BingoGameOverPanel.OnPlayAgainButtonClicked");
        Player.Frame();
        Assert.Equal(40, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.Equal(BingoGameState.WaitForMorePlayers, Round.State);
        Assert.Single(Object.FindObjectsOfType<AIBingoPlayerController>());
        var countdown = Object.FindObjectOfType<RoundCountDownText>();
        Assert.True(countdown.text.gameObject.activeInHierarchy);
        Assert.StartsWith("Round starts in", countdown.text.text);
    }

    [Fact]
    public void SetupChargesForTheCardsAndLetsTheFastestOpponentSetThePace()
    {
        StartAtMainMenu();
        Player.Tap("MainMenuScene.OnPlayButtonClicked");
        Player.Frame();
        Player.Tap("BingoLocalAIGameSetup.OnPlayButtonClicked");
        Player.Frame();
        // With no coins the play button opens Not Enough Coins, whose first button leads to the
        // Store.
        Assert.Equal("Not Enough Coins", Object.FindObjectOfType<UGUIMessageBox>().titleText.text);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Player.Frame();
        Assert.Equal("Store", Player.SceneName);

        IAPManager.SharedInstance.CreditBalance("coin", 10);
        Player.LoadScene("LocalGameSetupScene");
        Player.Frame();
        // Two taps set opponent 1 to expert, whose 2-second ball drop the detail text reports and
        // the round settings keep, along with a 4-second penalty against the 8 seconds of the
        // default round.
        Player.Tap("BingoLocalAIGameSetup.OnOpponent1ButtonClicked");
        Player.Tap("BingoLocalAIGameSetup.OnOpponent1ButtonClicked");
        Assert.EndsWith("(ball drop every 2 seconds.)", Object.FindObjectOfType<BingoLocalAIGameSetup>().roundDetailText.text);
        Player.Tap("BingoLocalAIGameSetup.OnBuyCardsButtonClicked");
        Player.Tap("BingoLocalAIGameSetup.OnPlayButtonClicked");
        // One bought card on top of the 5 fee spends all 10 coins.
        Assert.Equal(0, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.Equal(BingoPlayerMode.AIExpert, BingoLocalGameScene.RoundSettings.LocalOpponentModes[1]);
        Assert.Equal(2f, BingoLocalGameScene.RoundSettings.BallCallSpeed);
        Assert.Equal(4f, BingoLocalGameScene.RoundSettings.PenaltyTime);
    }

    [Fact]
    public void BingoSettingsSetTheBallCallersVolumeAndResetTheStatistics()
    {
        StartAtMainMenu();
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.GamesPlayed, 3);
        Player.LoadScene("SettingsGUI");
        Player.Frame();
        Assert.Equal("3", Object.FindObjectOfType<PlayerStatsPanel>().totalGamesText.text);

        Player.Tap("BingoGameSettings.OnAnnouncerVoiceVolumeSliderValueChanged", "0.25");
        // A new controller reads back the slider's 0.25, so the volume is kept outside any single
        // controller.
        Assert.Equal(0.25f, new GameObject().AddComponent<BingoGameController>().GetAnnouncerVolume());

        // Reset asks for confirmation first; its first button clears the games-played count.
        Player.Tap("BingoGameSettings.OnResetStatisticsButtonClicked");
        Player.Frame();
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Assert.Equal(0, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.GamesPlayed));
    }
}
