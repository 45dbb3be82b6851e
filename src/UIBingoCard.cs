/*
 * Drives one 5x5 bingo card. SetCells creates a cell view for each BingoCellData and shares the
 * data objects with those views. Taps toggle daubs and award XP at most once per cell, and
 * CheckBingoState re-tests the unclaimed patterns to pick the bingo button sprite. Pressing the
 * button either reports the bingo to the local or online controller, or starts a penalty countdown
 * that UpdateWrongBingoUI shows each frame. CardData, RoundData with its Settings, and PlayerData
 * must be set before cells or taps arrive, since these paths dereference them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviTix.Bingo.BingoData;
using ValviTix.Bingo;
using UnityEngine;

public class UIBingoCard : MonoBehaviour 
{
	public bool isAICard = false;

	public string CellPrefabName;
	public UIBingoCell[] Cells;
	
	public List<TextMesh> NumberTexts = new List<TextMesh>();
	
	List<BingoCellData> CellsData;
	
	public Transform Container;
	
	GameObject CellPrefab;

	// Minimized Mode Properties
	public bool minimized;
	public bool isMinimizedInTopRow;

	public BingoCardData CardData;
	public BingoPlayerData PlayerData;
	
	public AutoDaub AutoDaub;

	public GameObject wrongBingoUI;
	public ShadowedText wrongBingoText;
	/// <summary>
	/// Seconds left of the wrong-call penalty; zero or less means no penalty is running.
	/// </summary>
	float wrongBingoUITime = -1;
	/// <summary>
	/// Last whole second written to the penalty text, so the text is rebuilt only when the
	/// countdown crosses a second.
	/// </summary>
	int wrongBingoUITimeInt = -1;

	public GameObject noMoreBingoAllowedIndicator;

	/// <summary>
	/// Maps ball number to cell; Dictionary.Add throws in SetCells if a card repeats a number.
	/// </summary>
	Dictionary<int, BingoCellData> BallLookup;

	public Sprite BingoButtonNormal;
	public Sprite BingoButtonDisabled;
	public GameObject BingoButton;
	public SpriteRenderer BingoButtonBackground;

	public BingoRoundData RoundData;

	public void Awake()
	{
		CellPrefab = Resources.Load(CellPrefabName) as GameObject;
		if (CellPrefab == null)
			throw new System.Exception("The specified Cell prefab doesn't exists. Name:" + CellPrefabName);

		if (isAICard)
		{
			this.BingoButton.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if(AutoDaub != null)
		{
			// Auto-daubing is allowed only while the card is minimized.
			AutoDaub.CanAutoDaub = this.minimized;
		}

		// UpdateWrongBingoUI runs next and may hide the button again in the same frame.
		BingoButton.SetActive(!minimized && RoundData != null && RoundData.State == BingoGameState.InProgress);

		UpdateWrongBingoUI();
	}

	void UpdateWrongBingoUI()
	{
		// Show wrong bingo UI for a while
		if (this.wrongBingoUITime > 0)
		{
			wrongBingoUITime -= Time.deltaTime;

			// Example: PenaltyTime 3 shows 3 until the time drops to 2.0, then 2, then 1.
			int newValue = Mathf.CeilToInt(wrongBingoUITime);
			if (newValue != this.wrongBingoUITimeInt)
			{
				wrongBingoUI.SetActive(true);
				wrongBingoText.Text = String.Format("WRONG BINGO CALL\nwait {0} {1}", 
				                                    newValue, 
				                                    newValue == 1 ? "second" : "seconds");
				wrongBingoUITimeInt = newValue;
			}

			BingoButton.SetActive(false);
		}
		else
		{
			// Once the card holds MaxBingosPerCard bingos, the button stays hidden and the limit
			// indicator shows.
			if (this.CardData != null && this.RoundData != null && 
			    this.RoundData.Settings != null && this.CardData.Bingos.Count >= this.RoundData.Settings.MaxBingosPerCard)
			{
				noMoreBingoAllowedIndicator.SetActive(true);
				BingoButton.gameObject.SetActive(false);
			}
			else
			{
				wrongBingoUI.SetActive(false);
				BingoButton.SetActive(!isAICard && !minimized && RoundData != null && RoundData.State == BingoGameState.InProgress);
			}
		}
	}
	
	void OnEnable()
	{
		this.SubscribeEvent();
	}
	
	void OnDisable()
	{
		// OnDisable and OnDestroy both unsubscribe; removing a handler that is not attached leaves
		// the event unchanged.
		UnsubscribeEvent();
	}
	
	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void SubscribeEvent()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}
	
	void EasyTouch_On_TouchUp(Gesture gesture)
	{
		if (gesture.pickObject == this.gameObject)
		{
			if (this.isAICard)
				return;

			// A minimized card is not daubed; the tap asks a parent to rotate card positions, with
			// the message chosen by isMinimizedInTopRow.
			if (this.minimized)
			{
				if (this.isMinimizedInTopRow)
				{
					this.SendMessageUpwards("RotateBingoCardPositions");
				}
				else
				{
					this.SendMessageUpwards("RotateBingoCardPositionsClockwise");
				}
			}
			else
			{
				if (RoundData == null)
				{
					Debug.LogWarning("Tap on bingo card but it's RoundData is NULL.");
					return;
				}

				if (RoundData.State != BingoGameState.InProgress)
				{
					return;
				}

				Vector3 pos = gesture.GetTouchToWordlPointUsingPickCamera(transform.position.z);

				// Get clicked cell
				var localPos = Container.transform.InverseTransformPoint(pos);

				// Move all clicks to center of the cell
				localPos.x += 0.5f;
				localPos.y -= 0.5f;

				// Cell centres sit at integer local points (column, -row), so after the half-cell
				// shift a floor gives the cell. Example: local (2.3, -3.6) becomes (2.8, -4.1),
				// which is column 2, row 4.
				if (localPos.x >= 0 && localPos.y <= 0)
				{
					int column = Mathf.FloorToInt(localPos.x);
					int row = Mathf.FloorToInt(-localPos.y);
					
					if (column <= 4 && row <= 4)
					{
						// Cells are stored column by column, matching Init(i / 5, i % 5): column
						// 2, row 4 is index 14.
						int index = column * 5 + row;
						
						BingoCellData cell = CellsData [index];
						if (cell.State.IsDaubedByPlayer())
						{
							// Undaub
							cell.State &= ~CellState.DaubedByPlayer;
							// cell and CellsData[index] are the same object; bumping Version makes
							// the matching UIBingoCell redraw.
							CellsData[index].Version++;
						}
						else if (!cell.State.IsFreeDaub()) // Don't allow user to change free daubs
						{
							SoundManager.PlaySoundFx(null, "Daubing", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("SoundEffects"));

							cell.State |= CellState.DaubedByPlayer;
							CellsData[index].Version++;

							// BonusClaimed stays set after an undaub, so XP is paid at most once
							// per cell even if the cell is daubed again.
							if (cell.State.IsValidDaub() && (cell.State & CellState.BonusClaimed) == 0)
							{
								cell.State |= CellState.BonusClaimed;
								
								int xpGain = RoundData.Settings.XPPerValidDaub;
								BingoPlayerStatistics.SharedInstance.Add(PlayerStat.XPEarned, xpGain);
								PlayerData.RecordEarning(Currency.XP, xpGain);

								SoundManager.PlaySoundFx(null, "XPAwarded", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("SoundEffects"));

							    BingoVisualEffects.ShowXPAwardedEffect(
									Container.transform.TransformPoint(column, -row, 0),
									xpGain);
							}
						}

						// Runs after both daub and undaub so the button sprite follows the card's
						// current state.
						CheckBingoState();
					}
				}
			}
		}
	}

	void EasyTouch_On_TouchStart(Gesture gesture)
	{
		if (gesture.pickObject == this.gameObject)
		{
		}
	}

	public void SetCells(List<BingoCellData> cells)
	{
		CellsData = new List<BingoCellData>();
		CellsData.AddRange(cells);

		// Fast lookup of cells by their numbers.
		BallLookup = new Dictionary<int, BingoCellData>();
		
		for (int i = 0; i < CellsData.Count; i++)
		{
			GameObject go = GameObject.Instantiate(CellPrefab);
			
			// Set the parent and local scale
			go.transform.parent = Container;
			go.transform.localScale = new Vector3(1, 1, 1);
			
			// initilization:
			UIBingoCell cl = go.GetComponent<UIBingoCell>();

			// Init gives the view a fresh data object; the next line replaces it with the card's
			// own, so daub changes reach the view.
			cl.Init(i / 5, i % 5, CellsData[i].Number);
			cl.Data = CellsData[i];
			
			BallLookup.Add(CellsData[i].Number, CellsData[i]);
		}

		CheckBingoState();
	}
	
	public void SetNumbers(int[] newNumbers)
	{
		if (Cells != null && Cells.Length > 0)
		{
			// SetNumbers fills Cells and may run only once; SetCells does not touch Cells.
			throw new System.InvalidOperationException("Can only set numbers once");
		}
		
		Cells = new UIBingoCell[newNumbers.Length];
		for (int i = 0; i < newNumbers.Length; i++)
		{
			GameObject go = GameObject.Instantiate(CellPrefab);
			
			// Set the parent
			go.transform.parent = Container;
			
			// initilization:
			UIBingoCell cl = go.GetComponent<UIBingoCell>();
			
			// Colummn is i / 5 (0-4)
			// Row is i % 5 (0-4)
			cl.Init(i / 5, i % 5, newNumbers[i]);
			Cells[i] = cl;
		}
	}

	public void SetNumberAsDrawn(int ballNumber)
	{
		CheckBingoState();

		if (this.isAICard)
		{
		}
	}

	public void CheckBingoState()
	{
		List<BingoPatternInfo> pattern = null;
		List<BingoPatternInfo> remainingBingoPatterns = new List<BingoPatternInfo>();

		// Patterns already in CardData.Bingos are left out, so a claimed line cannot light the
		// button again.
		for (int i = 0; i < BingoEngine.AllStandard5x5BingoPatterns.Count; i++)
		{
			if (!this.CardData.Bingos.Contains(BingoEngine.AllStandard5x5BingoPatterns[i].Pattern))
			{
				remainingBingoPatterns.Add(BingoEngine.AllStandard5x5BingoPatterns[i]);
			}
		}

		// No more bingo allowed
		if (this.CardData.Bingos.Count >= this.RoundData.Settings.MaxBingosPerCard)
		{
			noMoreBingoAllowedIndicator.SetActive(true);
			BingoButton.gameObject.SetActive(false);
		}
		else
		{
			noMoreBingoAllowedIndicator.SetActive(false);

			this.BingoButtonBackground.gameObject.SetActive(true);

			// Here the result only switches the sprite between BingoButtonNormal and
			// BingoButtonDisabled; nothing is claimed.
			var validationResult = BingoEngine.IsBingo(CellsData, remainingBingoPatterns, false, out pattern);
			switch (validationResult)
			{
				case BingoValidationResult.Bingo:
					EnableBingoButton();
					break;
				default:
					DisableBingoButton();
					break;
			}
		}
	}

	void EnableBingoButton()
	{
		if (this.isAICard)
			return;

		this.BingoButtonBackground.sprite = BingoButtonNormal;
	}

	void DisableBingoButton()
	{
		if (this.isAICard)
			return;

		this.BingoButtonBackground.sprite = BingoButtonDisabled;
	}

	void OnBingoButtonClicked()
	{
		if (this.isAICard)
			return;

		if (this.RoundData == null ||
		    this.RoundData.State != BingoGameState.InProgress)
			return;

		List<BingoPatternInfo> pattern = null;
		
		List<BingoPatternInfo> remainingBingoPatterns = new List<BingoPatternInfo>();
		for (int i = 0; i < BingoEngine.AllStandard5x5BingoPatterns.Count; i++)
		{
			if (!this.CardData.Bingos.Contains(BingoEngine.AllStandard5x5BingoPatterns[i].Pattern))
			{
				remainingBingoPatterns.Add(BingoEngine.AllStandard5x5BingoPatterns[i]);
			}
		}

		// Re-checked at press time against the unclaimed patterns; the first matching pattern is
		// the one reported.
		var validationResult = BingoEngine.IsBingo(CellsData, remainingBingoPatterns, false, out pattern);

		switch (validationResult)
		{
			case BingoValidationResult.Bingo:
				// On Success
				{
					SoundManager.PlaySoundFx(null, "Bingo", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("AnnouncerVoice"));

					if (this.RoundData.Settings.IsLocalGame)
					{
						BingoGameController.SharedInstance.PlayerCallsBingo(PlayerData, CardData, pattern[0]);

						// Runs after the claim so the button and limit indicator follow the card's
						// state afterwards.
						CheckBingoState();
					}
					else
					{
						BingoOnlineGameController.SharedInstance.PlayerCallsBingo(PlayerData, CardData, pattern[0], 
							bingoResult =>
							{
								// Online, the callback only logs the result; the card's state is
								// not re-checked here.
								Debug.LogFormat("Bingo claim request compelted. Result:{0}", bingoResult);
							});						
					}
				}
				break;
			default:
				// FAILED: Wrong Bingo Call!
				{
					// Starts the countdown that UpdateWrongBingoUI shows, which keeps the button
					// hidden until it runs out.
					wrongBingoUITime = this.RoundData.Settings.PenaltyTime;

					SoundManager.PlaySoundFx(null, "Oops", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("AnnouncerVoice"));
				}
				break;
		}
	}
	
	public void CellClicked(UIBingoCell cell)
	{
	}
}
