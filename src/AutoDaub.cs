/*
 * Plays a bingo card automatically. Every frame, Update rebuilds the number-to-cell map if
 * CardData was replaced. It then walks the round's balls from the last one it handled up to
 * NextBallIndex and daubs each undaubed matching cell, either at once or after a random delay.
 * After each daub it can check the card for new bingo patterns. In local games it then calls bingo
 * after a second random delay.
 */
using UnityEngine;
using System.Collections;
using ValviTix.Bingo.BingoData;
using System.Collections.Generic;
using ValviTix.Bingo;

public class AutoDaub : MonoBehaviour
{
    public BingoCardData CardData;
    public BingoPlayerData PlayerData;
    public float MinDaubTime;
    public float MaxDaubTime;
    public float MinCallBingoTime;
    public float MaxCallBingoTime;
    public bool OnPlayerBehalf;
    public bool AutoCallBingo;

    private Dictionary<int, BingoCellData> _allCells;
    private BingoCardData _prevCardData;
    /// <summary>
    /// Number of the round's balls already handled; it only grows, so each ball is looked at once.
    /// </summary>
    private int _lastBallIndex;
    public List<WinningPattern> _winningPatterns = new List<WinningPattern>();

    public bool CanAutoDaub = true;

    void Start()
    {
        UpdateCardData();
    }

    void Update()
    {
        UpdateCardData();

        if (BingoGameManager.CurrentBingoGameController == null)
        {
            // Update needs a running game controller; without one it throws on every frame.
            throw new System.InvalidOperationException("BingoGameManager.CurrentBingoGameController is null");
        }

        var roundData = BingoGameManager.CurrentBingoGameController.RoundData;
        if (roundData == null)
            return;

        if (_lastBallIndex < roundData.NextBallIndex)
        {
            while (_lastBallIndex < roundData.NextBallIndex)
            {
                // With CanAutoDaub off, balls are still counted as handled, so numbers drawn
                // meanwhile are not daubed later.
                if (CanAutoDaub)
                {

                    var ball = roundData.Balls[_lastBallIndex];
                    if (_allCells.ContainsKey(ball))
                    {
                        var cell = _allCells[ball];
                        if (!cell.State.IsDaubed())
                        {
                            // Example: Expert mode waits a random 0 to 1 second per daub, while a
                            // MaxDaubTime of 0 or less skips the coroutine.
                            if (this.MaxDaubTime <= 0)
                            {
                                DaubCellImmediately(cell);
                            }
                            else
                            {
                                StartCoroutine(AutoDaubWithRandomDelay(cell));
                            }
                        }
                    }
                }
                _lastBallIndex++;
            }
        }
    }

    IEnumerator AutoDaubWithRandomDelay(BingoCellData cell)
    {
        float delay = UnityEngine.Random.RandomRange(MinDaubTime, MaxDaubTime);
        yield return new WaitForSeconds(delay);
        // The cell may have been daubed during the wait, so it is checked again before daubing.
        if (!cell.State.IsDaubed())
        {
            if (PlayerData.Mode != BingoPlayerMode.AINoob)
            {
                Debug.Log(string.Format("AI player auto daubing number#{0} (delayed:{1} sec).", cell.Number, delay));
            }
            DaubCellImmediately(cell);
        }
    }

    void DaubCellImmediately(BingoCellData cell)
    {
        // OnPlayerBehalf decides which flag is set, so the daub counts either as the player's own
        // or as an automatic one.
        if (OnPlayerBehalf)
        {
            cell.State |= CellState.DaubedByPlayer;
        }
        else
        {
            cell.State |= CellState.AutoDaubed;
        }
        cell.Version++;

        if (AutoCallBingo)
        {
            CheckBingoState();
        }
    }

    void CheckBingoState()
    {
        List<BingoPatternInfo> winningPatternInfos;

        // collect the patterns this card has not won yet
        List<BingoPatternInfo> allBingoPatterns = new List<BingoPatternInfo>();
        for (int i = 0; i < BingoEngine.AllStandard5x5BingoPatterns.Count; i++)
        {
            if (!CardData.Bingos.Contains(BingoEngine.AllStandard5x5BingoPatterns[i].Pattern))
            {
                allBingoPatterns.Add(BingoEngine.AllStandard5x5BingoPatterns[i]);
            }
        }

        // Only the first winning pattern is passed on to be called.
        var result = BingoEngine.IsBingo(CardData.Cells, allBingoPatterns, false, out winningPatternInfos);
        switch (result)
        {
            case BingoValidationResult.Bingo:
                {
                    StartCoroutine(AutoCallBingoWithRandomDelay(winningPatternInfos[0]));
                }
                break;
        }
    }

    IEnumerator AutoCallBingoWithRandomDelay(BingoPatternInfo winningPattern)
    {
        float delay = UnityEngine.Random.RandomRange(MinCallBingoTime, MaxCallBingoTime);
        yield return new WaitForSeconds(delay);
        if (PlayerData.Mode != BingoPlayerMode.AINoob)
        {
            Debug.Log("AI player call BINGO!");
        }
        // Bingo is called only in local games, through BingoGameController.PlayerCallsBingo. A
        // valid call flashes the opponent indicator for players with a CPU index and records the
        // pattern.
        if (BingoGameManager.CurrentBingoGameController.RoundData.Settings.IsLocalGame)
        {
            BingoGameController controller = BingoGameManager.CurrentBingoGameController as BingoGameController;
            var result = controller.PlayerCallsBingo(PlayerData, CardData, winningPattern);
            if (result.Code == BingoResultCode.Valid)
            {
                if (PlayerData.CPUIndex >= 0)
                {
                    OpponentBingosIndicator.ShowIndicator(PlayerData.CPUIndex, 1.5f);
                }

                _winningPatterns.Add(result.WinningInfo.Pattern);
            }
        }
    }

    void UpdateCardData()
    {
        if (_prevCardData != CardData)
        {
            _prevCardData = CardData;
            // CardData is compared by reference, so only assigning a different card object
            // rebuilds the map.
            _allCells = new Dictionary<int, BingoCellData>();
            for (int i = 0; i < CardData.Cells.Count; i++)
            {
                var cell = CardData.Cells[i];
                _allCells.Add(cell.Number, cell);
            }
        }
    }
}
