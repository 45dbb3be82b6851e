/*
 * Builds and lays out the UI cards for one player and marks called numbers on them. SetRoundData
 * replaces any existing card objects with one instance of CardUIPrefab per card, and fills a
 * number-to-cell map for each card. The position tables are indexed by card count minus one. Which
 * table is used depends on whether the game controller shows the all-drawn-numbers panel.
 * RotateCardUI reorders the card list so that the first two cards are full size and any later ones
 * are minimized.
 */
using UnityEngine;
using System.Collections.Generic;
using ValviTix;
using ValviTix.Bingo.BingoData;

/*
 * Controls a player, showing them their cards.
 */
public class BingoPlayerController : MonoBehaviour, IBingoPlayerController {

	public GameObject CardUIPrefab;

	private BingoRoundData RoundData;
	private BingoPlayerData PlayerData;

	/// <summary>
	/// In each Vector3, x and y give the local position and z gives the uniform scale for that
	/// slot.
	/// </summary>
	private List<List<Vector3>> CardsPosition = new List<List<Vector3>>{
		new List<Vector3>{ new Vector3(2.5f, 0f, 1f)} ,
		new List<Vector3>{ new Vector3(0f, 0f, 1f), new Vector3(4f, 0f, 1f)},
		new List<Vector3>{ new Vector3(0f, 0f, 1f), new Vector3(4f, 0f, 1f), new Vector3(6.42f, 1.478f, 0.3f)},
		new List<Vector3>{ new Vector3(0f, 0f, 1f), new Vector3(4f, 0f, 1f), new Vector3(6.42f, 1.478f, 0.3f), new Vector3(6.42f, -0.021f, 0.3f)}
	};
	private List<List<Vector3>> CardsPositionWithAllBallsPanel = new List<List<Vector3>>{
		new List<Vector3>{ new Vector3(2.5f, 0f, 1f)} ,
		new List<Vector3>{ new Vector3(1.4f, 0.42f, 0.8f), new Vector3(4.3f, 0.42f, 0.8f) },
		new List<Vector3>{ new Vector3(1.4f, 0.42f, 0.8f), new Vector3(4.3f, 0.42f, 0.8f), new Vector3(6.42f, 1.478f, 0.3f)},
		new List<Vector3>{ new Vector3(1.4f, 0.42f, 0.8f), new Vector3(4.3f, 0.42f, 0.8f), new Vector3(6.42f, 1.478f, 0.3f), new Vector3(6.42f, -0.021f, 0.3f)}
	};

	private List<UIBingoCard> _allCards = new List<UIBingoCard>();
	private List<Dictionary<int, BingoCellData>> _allCells = new List<Dictionary<int, BingoCellData>>();

	public void SetRoundData(BingoRoundData roundData, BingoPlayerData playerData)
	{
		RoundData = roundData;
		PlayerData = playerData;

		for (int i = 0; i < _allCards.Count; i++) {
			GameObject.Destroy(_allCards[i].gameObject);
		}
		_allCards.Clear();

		_allCells = new List<Dictionary<int, BingoCellData>> ();	

		// CardsCount has to be 1 to 4 to match the four layouts.
		var cardPositions = CardsPosition [playerData.CardsCount - 1];

		for (int i = 0; i < playerData.CardsCount; i++)
		{
			var cardData = playerData.GetCard(i);

			// create the card and add it to the ui stack
			GameObject obj = GameObject.Instantiate(CardUIPrefab);
			var card = obj.GetComponent<UIBingoCard>();
			card.CardData = cardData;
			card.PlayerData = playerData;
			card.RoundData = roundData;
			// Cards after the second start minimized, and only the third is flagged for the top
			// row.
			if (i > 1) {
				card.minimized = true;
				card.isMinimizedInTopRow = i == 2;
			}

			_allCards.Add(card);

			// Cards auto-daub for the player in any local game, or online when the room settings
			// enable it.
			if(roundData.Settings.IsLocalGame ||
				BingoGameManager.RoomSettings.autoDaub) {
				var autoDaub = obj.AddComponent<AutoDaub>();
				autoDaub.CardData = cardData;
				autoDaub.PlayerData = playerData;
				autoDaub.OnPlayerBehalf = true;
				card.AutoDaub = autoDaub;
			}

			obj.transform.parent = this.transform;
			obj.transform.localPosition = new Vector3(cardPositions[i].x, cardPositions[i].y, 0);
			obj.transform.localScale = new Vector3 (cardPositions [i].z, cardPositions [i].z, 1);

			// Need this to keep track of cell number to data as we update it.
			_allCells.Add(new Dictionary<int, BingoCellData>());
			
			for (int cell = 0; cell < cardData.Cells.Count; cell++)
			{
				// Dictionary.Add throws if a card holds the same number twice.
				_allCells[i].Add(cardData.Cells[cell].Number, cardData.Cells[cell]);
			}

			card.SetCells(cardData.Cells);
		}
	}

	private void RotateBingoCardPositions ()
	{
		RotateCardUI (false);
	}

	private void RotateBingoCardPositionsClockwise ()
	{	
		RotateCardUI (true);
	}

	public void RotateCardUI (bool forward) {
		// With cards A, B, C, D, forward gives D, A, B, C: D is shown full size, B is minimized
		// and C moves out of the top row. Backward gives B, C, D, A: A is minimized and C is shown
		// full size.
		if (_allCards.Count > 2) {
			if (forward) {
				UIBingoCard card = _allCards [_allCards.Count - 1];
				_allCards.Remove (card);
				_allCards.Insert (0, card);

				card.minimized = false;

				_allCards [2].minimized = true;
			} else {

				UIBingoCard card = _allCards [0];
				_allCards.RemoveAt (0);
				_allCards.Add (card);

				card.minimized = true;

				_allCards [1].minimized = false;
			}

			_allCards [2].isMinimizedInTopRow = true;
			if (_allCards.Count > 3) {
				_allCards [3].isMinimizedInTopRow = false;
			}
		}

		// The layout is refreshed with animation even when two or fewer cards leave the order
		// unchanged.
		UpdateCardPosition (true, 1f);
	}

	public void UpdateCardPosition (bool animate, float animationTime)
	{
		bool isAllDrawnNumbersPanelExisted = BingoGameManager.CurrentBingoGameController.IsAllDrawnNumbersPanelVisibled;
		List<List<Vector3>> positionTable = isAllDrawnNumbersPanelExisted ? CardsPositionWithAllBallsPanel : CardsPosition;

		// Positions are read from this player's own card count, the number of cards in _allCards.
		var cardPositions = positionTable [PlayerData.CardsCount - 1];

		for (int i = 0; i < PlayerData.CardsCount; i++) {
			UIBingoCard card = _allCards [i];
			var cardTransform = card.gameObject.transform;

			if (animate) {
				// Before the move, z is snapped to -1 for cards after the second and to 0 for the
				// others. Scaling then runs for a slot-dependent time: slot 1 takes 1.5 times as
				// long, and slot 3 a third of the time.
				card.transform.localPosition = new Vector3 (card.transform.localPosition.x, card.transform.localPosition.y, i > 1 ? -1 : 0);
				iTween.MoveTo (card.gameObject, iTween.Hash("position", new Vector3(cardPositions[i].x, cardPositions[i].y, i > 1 ? -1 : 0), "time", animationTime, "isLocal", true));
				var speedTime = animationTime;
				switch (i) {
				case 0:
					speedTime = animationTime;
					break;
				case 2:
					speedTime = animationTime;
					break;
				case 3:
					speedTime = animationTime/3;
					break;
				case 1:
					speedTime = animationTime * 1.5f;
					break;
				}

				iTween.ScaleTo(card.gameObject, iTween.Hash("scale", new Vector3 (cardPositions [i].z, cardPositions [i].z, 1), "time", speedTime, "isLocal", true));
			} else {
				cardTransform.localPosition = new Vector3 (cardPositions [i].x, cardPositions [i].y, 0);
				cardTransform.localScale = new Vector3 (cardPositions [i].z, cardPositions [i].z, 1);
			}
		}
	}

	public void SetNumberAsDrawn(int ballNumber)
	{
		// Need to update the data stored cells so UI can check it correctly...
		for (int i = 0; i < _allCells.Count; i++)
		{
			if (_allCells[i].ContainsKey(ballNumber))
			{
				// The flag is OR-ed in so other state bits stay set. Version is bumped on every
				// matching cell before the card UIs are told.
				_allCells[i][ballNumber].State |= CellState.NumberCalled;
				_allCells[i][ballNumber].Version += 1;
			}
		}
		
		
		for (int i = 0; i < _allCards.Count; i++)
		{
			_allCards[i].SetNumberAsDrawn(ballNumber);
		}
	}

	public void OnBingo(BingoWinningInfo info)
	{
	}
}
