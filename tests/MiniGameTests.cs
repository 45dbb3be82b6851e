/*
 * Exercises the capture-the-coins mini game and its menu: entry uses free rounds first, then a
 * ticket, and otherwise sends the player to the Store. StartAGame goes from the main menu through
 * the mini games menu and the game's main screen into play. Board reads the game's non-public
 * GameBoard grid by reflection so tests can find blocked, open and target dots and touch them by
 * sprite name. Game reads the current game instance on every access.
 */
using System.Collections.Generic;
using System.Linq;
using CaptureTheDot;
using UnityEngine;
using ValviTix.Bingo.BingoData;
using Xunit;

public class MiniGameTests : GameTest
{
    static string BoxTitle { get { return Object.FindObjectOfType<UGUIMessageBox>().titleText.text; } }
    static CaptureTheCoinsGamePlay Game { get { return CaptureTheCoinsGamePlay.instance; } }

    static void OpenTheMiniGamesMenu()
    {
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        StartAtMainMenu();
        Player.Tap("MainMenuScene.OnMiniGamesButtonClicked");
        Player.Frame();
    }

    static void StartAGame()
    {
        OpenTheMiniGamesMenu();
        PlayerPrefs.SetInt("LaunchCount", 2);
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.RunSeconds(0.5f);
        Player.Tap("CaptureTheCoinsMainScreen.OnPlayButtonPressed");
        Player.RunSeconds(1);
    }

    static List<List<Dot>> Board
    {
        // Reflection on the non-public instance field; the rows of dots are flattened with
        // SelectMany wherever a single dot is searched for.
        get { return (List<List<Dot>>)typeof(CaptureTheCoinsGamePlay).GetField("GameBoard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game); }
    }

    [Fact]
    public void TheMenuLetsThePlayerInFreeThenForTicketsElseOffersTheStore()
    {
        OpenTheMiniGamesMenu();
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.Frame();
        Assert.Equal("CaptureTheCoinsMainScene", Player.SceneName);
        // The first entry is free and starts with 5 rounds.
        Assert.Equal(5, CaptureTheCoinsGameController.GetRemainingRounds());

        // With no rounds left, one ticket buys entry: the ticket is spent and 3 rounds remain.
        CaptureTheCoinsGameController.SetRemainingRounds(0);
        BingoPlayerWallet.SharedInstance.Add(Currency.Ticket, 1);
        Player.LoadScene("MiniGamesMenu");
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.Frame();
        Assert.Equal("CaptureTheCoinsMainScene", Player.SceneName);
        Assert.Equal(3, CaptureTheCoinsGameController.GetRemainingRounds());
        Assert.Equal(0, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Ticket));

        // With no rounds and no tickets, the box offers the Store through its first button.
        CaptureTheCoinsGameController.SetRemainingRounds(0);
        Player.LoadScene("MiniGamesMenu");
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.Frame();
        Assert.Equal("Not Enough Tickets", BoxTitle);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Player.Frame();
        Assert.Equal("Store", Player.SceneName);

        Player.LoadScene("MiniGamesMenu");
        // The archery button loads the bowandarrow scene with no rounds or tickets left.
        Player.Tap("MiniGameMenuScene.OnPlayArcheryButtonClicked");
        Player.Frame();
        Assert.Equal("bowandarrow", Player.SceneName);
    }

    [Fact]
    public void TheMainScreenUsesRoundsAndRemembersDifficultyAndSound()
    {
        OpenTheMiniGamesMenu();
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.RunSeconds(0.5f);
        // One press sets EASY and stores level 0 under DifficultyLevel.
        Player.Tap("CaptureTheCoinsMainScreen.OnDifficultyPressed");
        Assert.Equal("DIFFICULTY : EASY", Object.FindObjectOfType<CaptureTheCoinsMainScreen>().txtDifficulty.text);
        Assert.Equal(0, PlayerPrefs.GetInt("DifficultyLevel"));

        var screen = Object.FindObjectOfType<CaptureTheCoinsMainScreen>();
        Player.RunSeconds(0.6f);
        // Each sound press toggles playlist muting and swaps the icon between the two sprites.
        Player.Tap("CaptureTheCoinsMainScreen.OnSoundButtonPressed");
        Assert.True(MasterAudio.PlaylistsMuted);
        Assert.Same(screen.SoundOff, screen.imgSound.sprite);
        Player.RunSeconds(0.6f);
        Player.Tap("CaptureTheCoinsMainScreen.OnSoundButtonPressed");
        Assert.False(MasterAudio.PlaylistsMuted);
        Assert.Same(screen.SoundOn, screen.imgSound.sprite);

        Player.RunSeconds(0.6f);
        Player.Tap("CaptureTheCoinsMainScreen.OnPlayButtonPressed");
        Player.RunSeconds(1);
        // Starting play uses one of the 5 free rounds; on easy, 15 or 16 dots start blocked.
        Assert.Equal(4, CaptureTheCoinsGameController.GetRemainingRounds());
        Assert.InRange(Board.SelectMany(r => r).Count(d => d.isBlocked), 15, 16);

        // Out of rounds but holding a ticket, Play shows No More Rounds; accepting with its first
        // button leaves 2 rounds.
        CaptureTheCoinsGameController.SetRemainingRounds(0);
        BingoPlayerWallet.SharedInstance.Add(Currency.Ticket, 1);
        Player.LoadScene("CaptureTheCoinsMainScene");
        Player.RunSeconds(0.5f);
        Player.Tap("CaptureTheCoinsMainScreen.OnPlayButtonPressed");
        Player.Frame();
        Assert.Equal("No More Rounds", BoxTitle);
        Player.Tap("UGUIMessageBox.OnButton0Clicked");
        Assert.Equal(2, CaptureTheCoinsGameController.GetRemainingRounds());
    }

    [Fact]
    public void ATouchBlocksADotAndTheCoinEscapesOrIsCaptured()
    {
        StartAGame();
        var coin = Game.TargetDot;
        // Touching a dot that is already blocked is ignored: no move counts and the coin stays on
        // its dot.
        Player.Touch(Board.SelectMany(r => r).First(d => d.isBlocked).dotSprite.name, 0, 0);
        Player.RunSeconds(0.6f);
        Assert.Equal(0, Game.MovesCount);
        Assert.Same(coin, Game.TargetDot);

        // An open dot that isn't the coin's becomes blocked and counts one move.
        var open = Board.SelectMany(r => r).First(d => !d.isBlocked && !d.isTargetDot);
        Player.Touch(open.dotSprite.name, 0, 0);
        Player.Frame();
        Assert.True(open.isBlocked);
        Assert.Equal(1, Game.MovesCount);

        // Up to 40 turns, each blocking the open dot farthest from the coin and so leaving its way
        // out open, until the game ends with the missed title and no coins paid.
        for (int i = 0; i < 40 && !Game.isGameOver; i++)
        {
            Player.RunSeconds(0.6f);
            var far = Board.SelectMany(r => r).Where(d => !d.isBlocked && !d.isTargetDot)
                .OrderByDescending(d => (d.dotSprite.transform.position - Game.TargetDot.dotSprite.transform.position).magnitude).First();
            Player.Touch(far.dotSprite.name, 0, 0);
            Player.Frame();
        }
        Assert.True(Game.isGameOver);
        Assert.Equal("OH! YOU MISSED THEM!", Object.FindObjectOfType<CaptureTheCoinsGameOverPanel>().txt_Title.text);
        Assert.Equal(0, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));

        Player.RunSeconds(0.6f);
        Player.Tap("CaptureTheCoinsGameOverPanel.OnTryAgainButtonPressed");
        Player.RunSeconds(1);
        Assert.False(Game.isGameOver);
        // After the retry one move is made; then every dot but one open dot is blocked by setting
        // the field directly, and touching that last dot traps the coin, pays 10 coins and stores
        // 1 as BestCount.
        Player.Touch(Board.SelectMany(r => r).Last(d => !d.isBlocked && !d.isTargetDot).dotSprite.name, 0, 0);
        Player.RunSeconds(0.6f);
        var last = Board.SelectMany(r => r).First(d => !d.isTargetDot && !d.isBlocked);
        foreach (var dot in Board.SelectMany(r => r).Where(d => d != last && !d.isTargetDot))
            dot.isBlocked = true;
        Player.Touch(last.dotSprite.name, 0, 0);
        Player.Frame();
        Assert.Equal("CONGRATULATIONS!", Object.FindObjectOfType<CaptureTheCoinsGameOverPanel>().txt_Title.text);
        Assert.Equal(10, BingoPlayerWallet.SharedInstance.GetBalance(Currency.Coin));
        Assert.Equal(1, PlayerPrefs.GetInt("BestCount"));
        Player.RunSeconds(0.6f);
        Player.Tap("CaptureTheCoinsGameOverPanel.OnTryAgainButtonPressed");
        Player.RunSeconds(1);
        Assert.True(Game.txt_BestCount.enabled);
        // The next game shows the best count padded to two digits.
        Assert.Equal("Best : 01", Game.txt_BestCount.text);
    }

    [Fact]
    public void PausingStopsTheBoardAndTheGameCanBeEnteredAgain()
    {
        StartAGame();
        // While paused, touching an open dot counts no move; Escape brings play back.
        Player.Tap("CaptureTheCoinsGamePlay.OnPauseButtonPressed");
        Player.RunSeconds(0.6f);
        var open = Board.SelectMany(r => r).First(d => !d.isBlocked && !d.isTargetDot);
        Player.Touch(open.dotSprite.name, 0, 0);
        Player.Frame();
        Assert.Equal(0, Game.MovesCount);

        Player.Execute("key Escape");
        Player.RunSeconds(1);
        Assert.True(Game.isGamePlay);

        // Leaving and entering again through the menu gives a board that takes moves again.
        Player.LoadScene("MiniGamesMenu");
        Player.Tap("MiniGameMenuScene.OnPlayCaptureTheCoinsButtonClicked");
        Player.RunSeconds(0.5f);
        Player.Tap("CaptureTheCoinsMainScreen.OnPlayButtonPressed");
        Player.RunSeconds(1);
        open = Board.SelectMany(r => r).First(d => !d.isBlocked && !d.isTargetDot);
        Player.Touch(open.dotSprite.name, 0, 0);
        Player.Frame();
        Assert.Equal(1, Game.MovesCount);
    }
}
