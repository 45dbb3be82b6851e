/*
 * Checks the bingo rules against BingoEngine and a bare BingoGameController; only the payout test
 * loads a scene. Cards are built from seeds, with their cells indexed in groups of five, one group
 * per column. Patterns are judged from cell states, and claims are judged against the round's
 * MaxBingos. The payout test takes its round settings from the local setup scene, hands a finished
 * round to a fresh controller and reads the coin and XP balances it pays.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;
using Xunit;

public class BingoRulesTests : GameTest
{
    [Fact]
    public void CardsTakeEveryNumberOfTheirColumnAndKeepTheCentreFree()
    {
        var seen = new HashSet<int>();
        for (int seed = 0; seed < 300; seed++)
        {
            var card = BingoEngine.CreateCard(seed, seed);
            for (int i = 0; i < 25; i++)
                Assert.InRange(card.Cells[i].Number, i / 5 * 15, i / 5 * 15 + 14);
            // Each card has 25 distinct numbers with cell 12 free, and across 300 seeds all 75
            // numbers from 0 to 74 turn up.
            Assert.Equal(25, card.Cells.Select(c => c.Number).Distinct().Count());
            Assert.True(card.Cells[12].State.IsFreeDaub());
            seen.UnionWith(card.Cells.Select(c => c.Number));
        }
        Assert.Equal(75, seen.Count);
    }

    [Fact]
    public void OnlyCalledDaubedCellsAndTheFreeCellMakeAPattern()
    {
        var card = BingoEngine.CreateCard(1, 42);
        // Cells 2, 7, 17 and 22 plus the free centre 12 are position 2 of every column group,
        // which the engine reports as Row2.
        foreach (var i in new[] { 2, 7, 17, 22 })
            card.Cells[i].State |= CellState.DaubedByPlayer | CellState.NumberCalled;

        Assert.Equal(BingoValidationResult.Bingo, BingoEngine.IsBingo(card.Cells, BingoEngine.AllStandard5x5BingoPatterns, false, out var matched));
        Assert.Equal(WinningPattern.Row2, Assert.Single(matched).Pattern);

        // Clearing NumberCalled on cell 22 breaks the pattern even though that cell stays daubed.
        card.Cells[22].State &= ~CellState.NumberCalled;
        Assert.Equal(BingoValidationResult.NoPatternMatched, BingoEngine.IsBingo(card.Cells, BingoEngine.AllStandard5x5BingoPatterns, false, out matched));
    }

    [Fact]
    public void ClaimsAreValidOncePerPatternUntilTheRoundsMaximum()
    {
        var controller = new GameObject("controller").AddComponent<BingoGameController>();
        // MaxBingos 2 lets two claims through before the round finishes; the card is never daubed,
        // so these claims test the bookkeeping alone.
        controller.RoundData = new BingoRoundData { Settings = new BingoRoundSettings { MaxBingos = 2 }, State = BingoGameState.InProgress };
        var player = new BingoPlayerData { Id = 0 };
        var card = BingoEngine.CreateCard(0, 1);
        var row0 = BingoEngine.AllStandard5x5BingoPatterns[0];
        var column0 = BingoEngine.AllStandard5x5BingoPatterns[5];

        var first = controller.PlayerCallsBingo(player, card, row0);
        Assert.Equal(BingoResultCode.Valid, first.Code);
        Assert.Equal(0, first.WinningInfo.FinishingPosition);
        // Repeating a pattern is refused; a new pattern takes position 1, reaches the maximum and
        // finishes the round, after which a claim even on another card gets MaxBingosReached.
        Assert.Equal(BingoResultCode.ErrorCalledBingoOnSamePattern, controller.PlayerCallsBingo(player, card, row0).Code);
        Assert.Equal(1, controller.PlayerCallsBingo(player, card, column0).WinningInfo.FinishingPosition);
        Assert.Equal(BingoGameState.Finished, controller.RoundData.State);
        Assert.Equal(BingoResultCode.MaxBingosReached, controller.PlayerCallsBingo(player, BingoEngine.CreateCard(1, 2), row0).Code);
        // The first valid claim, at position 0, counted as one first-place finish.
        Assert.Equal(1, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.FirstPlaceFinished));
    }

    [Fact]
    public void TheHumanIsPaidByFinishingPosition()
    {
        IAPManager.SharedInstance.CreditBalance("coin", 100);
        Player.LoadScene("LocalGameSetupScene");
        Player.Frame();
        for (int i = 0; i < 3; i++)
            Player.Tap("BingoLocalAIGameSetup.OnBuyCardsButtonClicked");
        Player.Tap("BingoLocalAIGameSetup.OnPlayButtonClicked");
        var payouts = BingoLocalGameScene.RoundSettings.Payouts;
        // Each payout tier, listed by finishing position, pairs a coin amount at index 0 with an
        // XP amount at index 1.
        Assert.Equal(new[] { 20, 10, 5 }, payouts.Select(p => p[0].Amount));
        Assert.Equal(new[] { 100, 80, 40 }, payouts.Select(p => p[1].Amount));

        var controller = new GameObject("controller").AddComponent<BingoGameController>();
        var round = new BingoRoundData { Settings = BingoLocalGameScene.RoundSettings, State = BingoGameState.Finished };
        round.Players.Add(new BingoPlayerData { Id = 0 });
        // The human, player 0, is the second winner, so one frame later it is paid tier 1: 10
        // coins and 80 XP.
        round.Winners.Add(new BingoWinningInfo { PlayerId = 1 });
        round.Winners.Add(new BingoWinningInfo { PlayerId = 0 });
        round.Players[0].Wins.Add(round.Winners[1]);
        controller.RoundData = round;
        int coins = IAPManager.SharedInstance.GetCurrencyBalance("coin");
        Player.Frame();

        Assert.Equal(coins + 10, IAPManager.SharedInstance.GetCurrencyBalance("coin"));
        Assert.Equal(80, BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.XPEarned));
    }
}
