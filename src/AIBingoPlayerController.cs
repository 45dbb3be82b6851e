/*
 * Builds and drives the cards of a computer-controlled bingo player. SetRoundData first removes
 * the cards left from the previous round. For each of the player's cards it then creates a game
 * object: a UIBingoCard from the prefab when createCardUI is set, or a bare object otherwise. It
 * attaches an AutoDaub whose timings come from the player's mode and indexes the card's cells by
 * number. SetNumberAsDrawn later uses that index to flag called numbers and forwards each draw to
 * any card UIs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ValviTix.Bingo.BingoData;

public class AIBingoPlayerController : MonoBehaviour, IBingoPlayerController
{
    public GameObject CardUIPrefab;
    private BingoRoundData RoundData;

    public bool createCardUI = false;

    /// <summary>
    /// Card layouts indexed by card count minus one, so entry k holds k+1 positions. In each
    /// position, x and y become the card's local position and z its uniform scale.
    /// </summary>
    private List<List<Vector3>> CardsPosition = new List<List<Vector3>>()
    {

        new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
    };

    private List<List<Vector3>> CardsPositionWithAllBallsPanel = new List<List<Vector3>>()
    {

        new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
                new List<Vector3>() {new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f), new Vector3(6.42f, -1.0f, 0.25f)},
    };

    /// <summary>
    /// _allCards holds only cards built with UI. _allCells holds one number-to-cell map per card,
    /// in card order.
    /// </summary>
    private List<UIBingoCard> _allCards = new List<UIBingoCard>();
    private List<Dictionary<int, BingoCellData>> _allCells = new List<Dictionary<int, BingoCellData>>();

    public void SetRoundData(BingoRoundData roundData, BingoPlayerData playerData)
    {
        this.RoundData = roundData;

        // Clear History: every card object sits under this controller, with its UI or without.
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and every old card is visited.
            Destroy(transform.GetChild(i).gameObject);
        }
        _allCards.Clear();

        // Create cards and cells
        _allCells = new List<Dictionary<int, BingoCellData>>();
        // CardsPosition has four layouts, so a CardsCount of 0 or more than 4 throws
        // ArgumentOutOfRangeException here.
        List<Vector3> cardPositions = CardsPosition[playerData.CardsCount - 1];
        for (int i = 0; i < playerData.CardsCount; i++)
        {
            var card = playerData.GetCard(i);

            GameObject cardGO = null;
            UIBingoCard ui = null;

            if (createCardUI)
            {
                cardGO = Instantiate(CardUIPrefab);
                cardGO.name = "Card#" + card.Id;
                ui = cardGO.GetComponent<UIBingoCard>();
                ui.CardData = card;
                ui.PlayerData = playerData;
                // Cards from the third one on are shown minimized; the third sits in the top row
                // and any later card does not.
                if (i > 1)
                {
                    ui.minimized = true;

                    if (i == 2)
                    {
                        ui.isMinimizedInTopRow = true;
                    }
                    else
                    {
                        ui.isMinimizedInTopRow = false;
                    }
                }
                _allCards.Add(ui);
            }
            else
            {
                // Without UI the object only carries the AutoDaub component, which still plays the
                // card's data.
                cardGO = new GameObject();
                cardGO.transform.parent = this.transform;
                cardGO.name = "Card-NoUI#" + card.Id;
            }
            // Add auto daub component
            var autoDaub = cardGO.AddComponent<AutoDaub>();
            autoDaub.CardData = card;
            autoDaub.PlayerData = playerData;
            autoDaub.OnPlayerBehalf = true;
            autoDaub.AutoCallBingo = true;
            // Modes not listed here leave all four timings at 0, and a MaxDaubTime of 0 makes
            // AutoDaub daub matching cells at once instead of after a delay.
            switch (playerData.Mode)
            {
                case BingoPlayerMode.AIEasy:
                    autoDaub.MinDaubTime = 0.5f;
                    autoDaub.MaxDaubTime = 2.5f;
                    autoDaub.MinCallBingoTime = 2.0f;
                    autoDaub.MaxCallBingoTime = 3.0f;
                    break;

                case BingoPlayerMode.AIIntermediate:
                    autoDaub.MinDaubTime = 0.5f;
                    autoDaub.MaxDaubTime = 1.5f;
                    autoDaub.MinCallBingoTime = 1.0f;
                    autoDaub.MaxCallBingoTime = 2.0f;
                    break;

                case BingoPlayerMode.AIExpert:
                    autoDaub.MinDaubTime = 0f;
                    autoDaub.MaxDaubTime = 1.0f;
                    autoDaub.MinCallBingoTime = 0.5f;
                    autoDaub.MaxCallBingoTime = 1.0f;
                    break;

                case BingoPlayerMode.AILegendary:
                    autoDaub.MinDaubTime = 0f;
                    autoDaub.MaxDaubTime = 0.5f;
                    autoDaub.MinCallBingoTime = 0f;
                    autoDaub.MaxCallBingoTime = 1.0f;
                    break;
            }

            if (ui != null)
            {
                ui.AutoDaub = autoDaub;
            }

            cardGO.transform.parent = this.transform;
            // Example: a position of (6.42, -1.0, 0.25) puts the card at local (6.42, -1, 0) and
            // scales it to (0.25, 0.25, 1).
            cardGO.transform.localPosition = new Vector3(cardPositions[i].x, cardPositions[i].y, 0.0f);
            cardGO.transform.localScale = new Vector3(cardPositions[i].z, cardPositions[i].z, 1.0f);

            // Catalog cells
            _allCells.Add(new Dictionary<int, BingoCellData>());
            for (int j = 0; j < card.Cells.Count; j++)
            {
                // Dictionary.Add throws ArgumentException when one card has two cells with the
                // same number, so each card's numbers must be distinct.
                _allCells[i].Add(card.Cells[j].Number, card.Cells[j]);
            }

            // update ui
            if (ui != null)
            {
                ui.SetCells(card.Cells);
            }
        }
    }

    void RotateBingoCardPositions()
    {
        Debug.LogWarning("This should never called.");
    }

    public void RotateCardUI(bool forward)
    {
        Debug.LogWarning("This should never called.");
    }

    public void UpdateCardPosition(bool animate, float animationTime)
    {
        Debug.LogWarning("This should never called.");
    }

    public void SetNumberAsDrawn(int ballNumber)
    {
        for (int i = 0; i < _allCells.Count; i++)
        {
            if (_allCells[i].ContainsKey(ballNumber))
            {
                // A number can sit on several cards. Each matching cell gets the NumberCalled flag
                // added, keeping its other state bits, and its Version bumped.
                _allCells[i][ballNumber].State |= CellState.NumberCalled;
                _allCells[i][ballNumber].Version++;
            }
        }

        // update UI
        for (int i = 0; i < _allCards.Count; i++)
        {
            // When the cards were built without UI this list is empty, and only the cell data
            // above changes.
            _allCards[i].SetNumberAsDrawn(ballNumber);
        }
    }

    public void OnBingo(BingoWinningInfo info)
    {
    }
}
