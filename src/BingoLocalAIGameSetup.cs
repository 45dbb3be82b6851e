/*
 * Drives the setup screen for a local game against computer opponents: seat 0 is always the human,
 * seats 1 to 4 cycle through player modes, and the card count cycles from 1 to 4. On awake it
 * either restores an unfinished saved game from slot 0, or it loads the last choices from
 * PlayerPrefs. A restored game locks the choices and swaps the play button for resume options.
 * Every change refreshes the button labels, the monster animations and the round summary, and the
 * summary step also stores the entry fee that the play button charges. Starting a game saves the
 * choices, builds or reuses round settings, hands them to BingoLocalGameScene through static
 * fields and loads that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using ValviTix;
using Bingo = ValviTix.Bingo;
using System;
using System.Collections.Generic;
using System.Globalization;

public class BingoLocalAIGameSetup : SceneBase
{
	public GUISkin customGUISkin;
	public Texture2D title;
	public ValviTix.Bingo.BingoData.BingoPlayerMode[] playerModes;
	/// <summary>
	/// Indexed by the integer value of a player mode, so its order has to follow the order of the
	/// enum values.
	/// </summary>
	public string[] playerModeDisplayText = new string[] { "Human", "Off", "Easy", "Medium", "Hard", "Expert" };
	public Text opponent1ButtonText;
	public Text opponent2ButtonText;
	public Text opponent3ButtonText;
	public Text opponent4ButtonText;
	public Image oneCardImage;
	public Image twoCardsImage;
	public Image threeCardsImage;
	public Image fourCardsImage;
	public GameObject playButton;

	public GameObject savedGameOptionsPanel;
	private bool showSavedGamesPanel;

	/// <summary>
	/// Kept between 1 and 4 by OnBuyCardsButtonClicked, and it picks which of the four card images
	/// is shown.
	/// </summary>
	public int cardsCount = 1;
	private string[] cardsCountButtonStyles = new string[] { string.Empty, "onecardbutton", "twocardsbutton", "threecardsbutton", "fourcardsbutton" };
	private int entryFeePerCards = 1;
	private int xpPerDaub = 1;
	/// <summary>
	/// With these values each card costs entryFeePerCards × ticketCost = 1 × 5 = 5 coins.
	/// </summary>
	private int ticketCost = 5;
	public GameObject[] monsters;
	/// <summary>
	/// Holds the mode each seat's monster was last animated for. A -1 never matches a mode, so the
	/// first refresh animates every seat. Slot 0 is never read.
	/// </summary>
	private List<int> previousMode = new List<int>() { -1, -1, -1, -1, -1 };
	public Text roundDetailText;
	/// <summary>
	/// Written only by UpdateRoundDetailsText and read when paying and when building settings, so
	/// it is only current after a refresh.
	/// </summary>
	public int entryFeesForCurrentGameSetitngs = 0;

	public AudioClip navSound;

	public bool useGUI2;

	public BingoSavedGameData savedGameData; // if not null, then show resume button

	private bool hideGUI;

	protected override void OnAwakeOverride()
	{
		base.OnAwakeOverride();

		savedGameData = BingoSavedGameData.TryReadSavedGame(0);

		if (savedGameData != null)
		{
			// A save whose round is missing or already Finished cannot be resumed, so it is
			// dropped and its slot deleted before the setup is loaded.
			if (savedGameData.roundData == null || savedGameData.roundData.State == Bingo.BingoData.BingoGameState.Finished)
			{
				savedGameData = null;
				BingoSavedGameData.DeleteSavedGame(0);
			}
		}

		LoadSetup();
	}

	private void LoadSetup()
	{
		// Resetting the animation memory makes the refresh at the end replay every monster's
		// animation for the loaded modes.
		previousMode = new List<int>() { -1, -1, -1, -1, -1 };
		playerModes = new Bingo.BingoData.BingoPlayerMode[5];
		// Seat 0 stays Human in both branches, and only seats 1 to 4 are restored.
		playerModes[0] = Bingo.BingoData.BingoPlayerMode.Human;
		playerModes[1] = Bingo.BingoData.BingoPlayerMode.AIEasy;
		playerModes[2] = Bingo.BingoData.BingoPlayerMode.Off;
		playerModes[3] = Bingo.BingoData.BingoPlayerMode.Off;
		playerModes[4] = Bingo.BingoData.BingoPlayerMode.Off;

		if (savedGameData != null)
		{
			showSavedGamesPanel = true;
			savedGameOptionsPanel.SetActive(true);
			playButton.SetActive(false);

			// A resumed game takes its card count from the first player's data and its opponents
			// from the save, and no PlayerPrefs are read.
			cardsCount = savedGameData.roundData.Players[0].CardsCount;

			playerModes[1] = savedGameData.playerModes[1];
			playerModes[2] = savedGameData.playerModes[2];
			playerModes[3] = savedGameData.playerModes[3];
			playerModes[4] = savedGameData.playerModes[4];

		}
		else
		{
			showSavedGamesPanel = false;
			savedGameOptionsPanel.SetActive(false);
			playButton.SetActive(true);

			for (int i = 1; i <= 4; i++)
			{
				// Keys run from P1Set to P4Set and match what SaveSetup writes. Seats without a
				// key keep the defaults set above.
				var key = string.Format(CultureInfo.InvariantCulture, "P{0}Set", i);
				if (PlayerPrefs.HasKey(key))
				{
					playerModes[i] = (Bingo.BingoData.BingoPlayerMode)PlayerPrefs.GetInt(key);
				}
			}

			if (PlayerPrefs.HasKey("LocalPlayerCardsCount"))
			{
				cardsCount = PlayerPrefs.GetInt("LocalPlayerCardsCount", 1);
			}
		}
		// All three refreshes run so that the labels, card image, summary text and entry fee match
		// the loaded state.
		UpdateOpponentButtonsTextAndMonsterAnimation();
		UpdateCardsCountUI();
		UpdateRoundDetailsText();
	}

	private void SaveSetup()
	{
		PlayerPrefs.SetInt("P1Set", (int)playerModes[1]);
		PlayerPrefs.SetInt("P2Set", (int)playerModes[2]);
		PlayerPrefs.SetInt("P3Set", (int)playerModes[3]);
		PlayerPrefs.SetInt("P4Set", (int)playerModes[4]);
		PlayerPrefs.SetInt("LocalPlayerCardsCount", cardsCount);
		PlayerPrefs.Save();
	}

	protected override void OnStartOverride()
	{
		base.OnStartOverride();

		Resources.UnloadUnusedAssets();
	}

	void OnGUI()
	{
		if (hideGUI)
			return;
	}

	public void OnResumeButtonClicked()
	{
		// Resuming goes straight to StartGame, with no coin check or debit.
		StartGame();
	}

	public void OnNewGameButtonClicked()
	{
		showSavedGamesPanel = false;
		// Dropping the saved data makes LoadGameBoardScene build fresh settings. The modes and
		// card count read from the save stay as the starting choices.
		savedGameData = null;
		savedGameOptionsPanel.SetActive(false);
		playButton.SetActive(true);
	}

	public void OnPlayButtonClicked()
	{
		// Coins are compared with the fee from the last summary refresh. The fee is debited before
		// StartGame only when enough coins are held.
		int coins = IAPManager.SharedInstance.GetCurrencyBalance("coin");

		if (coins < entryFeesForCurrentGameSetitngs)
		{
			// With more than one card the player is told to pick fewer. With one card the dialog
			// offers the store instead, which opens only on Yes.
			if (cardsCount > 1)
			{
				MessageBoxManager.ShowMessageBox("Not Enough Coins", "You don't have enough coins to play this game.\nPlease select less card.");
			}
			else
			{
				MessageBoxManager.ShowMessageBox("Not Enough Coins", "You don't have enough coins to play this game.\nWould you like to buy more coins?", "", "", ZALRADEXMessageBoxButtons.YesNo, (button, result) =>
					{
						if (result == ZALRADEXMessageBoxResult.Yes)
						{
							LevelLoader.LoadLevel("Store");
						}
					});
			}
		}
		else
		{
			IAPManager.SharedInstance.DebitBalance("coin", entryFeesForCurrentGameSetitngs);
			StartGame();
		}
	}

	public void StartGame()
	{
		GetComponent<AudioSource>().PlayOneShot(navSound);
		// Saving before the load keeps these choices for the next visit, because LoadSetup reads
		// them back when no save exists.
		SaveSetup();

		// load the game...
		LoadGameBoardScene(false);
	}

	public void UpdateOpponentButtonsTextAndMonsterAnimation()
	{
		opponent1ButtonText.text = playerModeDisplayText[(int)playerModes[1]];
		opponent2ButtonText.text = playerModeDisplayText[(int)playerModes[2]];
		opponent3ButtonText.text = playerModeDisplayText[(int)playerModes[3]];
		opponent4ButtonText.text = playerModeDisplayText[(int)playerModes[4]];

		for (int playerIndex = 1; playerIndex <= 4; playerIndex++)
		{
			// Only seats whose mode changed since the last call replay an animation: AI modes
			// cross-fade to idle, and Off or Human cross-fade to die1.
			if (previousMode[playerIndex] != (int)playerModes[playerIndex])
			{
				previousMode[playerIndex] = (int)playerModes[playerIndex];
				var monsterAnim = monsters[playerIndex].GetComponentInChildren<Animation>();

				switch (playerModes[playerIndex])
				{
					case Bingo.BingoData.BingoPlayerMode.AIEasy:
					case Bingo.BingoData.BingoPlayerMode.AIIntermediate:
					case Bingo.BingoData.BingoPlayerMode.AIExpert:
					case Bingo.BingoData.BingoPlayerMode.AILegendary:
						monsterAnim.CrossFade("idle");
						break;
					case Bingo.BingoData.BingoPlayerMode.Off:
					case Bingo.BingoData.BingoPlayerMode.Human:
						monsterAnim.CrossFade("die1");
						break;
				}
			}
		}
		UpdateRoundDetailsText();
	}

	public void OnBuyCardsButtonClicked()
	{
		// Choices are locked while the saved-game panel is up, the same as for the opponent
		// buttons.
		if (showSavedGamesPanel)
			return;

		GetComponent<AudioSource>().PlayOneShot(navSound);
		// Cycles 1, 2, 3, 4 and then back to 1.
		cardsCount++;
		if (cardsCount > 4)
		{
			cardsCount = 1;
		}
		UpdateCardsCountUI();
	}

	public void UpdateCardsCountUI()
	{
		oneCardImage.gameObject.SetActive(cardsCount == 1);
		twoCardsImage.gameObject.SetActive(cardsCount == 2);
		threeCardsImage.gameObject.SetActive(cardsCount == 3);
		fourCardsImage.gameObject.SetActive(cardsCount == 4);

		UpdateRoundDetailsText();
	}

	/// <summary>
	/// These figures are for display only. LoadGameBoardScene works them out again with the same
	/// ball speeds, so changes have to be made in both places.
	/// </summary>
	public void UpdateRoundDetailsText()
	{
		// Starts at 4 seconds, and each opponent can only lower it. Any Intermediate gives 3, any
		// Expert 2 and any Legendary 1.5, whatever their order.
		var ballCallSpeed = 4f;
		var totalBots = 0;
		var totalNumberOfCardsOnTable = cardsCount;

		for (int i = 1; i < playerModes.Length; i++)
		{
			// The human's cards start the count, and each seat adds the card count the engine
			// gives for its mode.
			totalNumberOfCardsOnTable += Bingo.BingoEngine.GetCPUCardsCount(playerModes[i]);

			switch (playerModes[i])
			{
				case Bingo.BingoData.BingoPlayerMode.Off:
				case Bingo.BingoData.BingoPlayerMode.Human:
					break;
				case Bingo.BingoData.BingoPlayerMode.AIEasy:
					totalBots++;
					break;
				case Bingo.BingoData.BingoPlayerMode.AIIntermediate:
					totalBots += 2;
					ballCallSpeed = Mathf.Min(ballCallSpeed, 3.0f);
					break;
				case Bingo.BingoData.BingoPlayerMode.AIExpert:
					totalBots += 4;
					ballCallSpeed = Mathf.Min(ballCallSpeed, 2.0f);
					break;
				case Bingo.BingoData.BingoPlayerMode.AILegendary:
					totalBots += 8;
					ballCallSpeed = Mathf.Min(ballCallSpeed, 1.5f);
					break;
			}
		}

		// The prize is twice the entry fee. With 2 cards the fee is 2 × 1 × 5 = 10 coins and the
		// prize is 20.
		var totalPrize = cardsCount * entryFeePerCards * ticketCost * 2;
		var maxBingos = totalNumberOfCardsOnTable / 2;

		// XP per daub is one per own card plus the bot weight. For example, 2 cards against one
		// Easy and one Expert give 2 + 1 + 4 = 7.
		var newXP = xpPerDaub * cardsCount + totalBots;
		var entryFees = cardsCount * entryFeePerCards * ticketCost;

		entryFeesForCurrentGameSetitngs = entryFees;

		roundDetailText.text = string.Format("{0} cards total.\n{1} max bingo.\n{2}xp per daub.\nentry fee = {3} {4}.\ntotal prize = {5} coins.\n(ball drop every {6} seconds.)",
			totalNumberOfCardsOnTable, maxBingos, newXP, entryFees, entryFees == 1 ? "coin" : "coins", totalPrize,
			ballCallSpeed);
	}

	public void OnOpponent1ButtonClicked()
	{
		if (showSavedGamesPanel)
			return;

		GetComponent<AudioSource>().PlayOneShot(navSound);
		// Seat 1 cycles from AIEasy to AIExpert, so it is never Off, while seats 2 to 4 start
		// their cycle at Off.
		playerModes[1] = GetNextPlayerMode(playerModes[1], Bingo.BingoData.BingoPlayerMode.AIEasy, Bingo.BingoData.BingoPlayerMode.AIExpert);
		UpdateOpponentButtonsTextAndMonsterAnimation();
	}

	public void OnOpponent2ButtonClicked()
	{
		if (showSavedGamesPanel)
			return;

		GetComponent<AudioSource>().PlayOneShot(navSound);
		playerModes[2] = GetNextPlayerMode(playerModes[2], Bingo.BingoData.BingoPlayerMode.Off, Bingo.BingoData.BingoPlayerMode.AIExpert);
		UpdateOpponentButtonsTextAndMonsterAnimation();
	}

	public void OnOpponent3ButtonClicked()
	{
		if (showSavedGamesPanel)
			return;

		GetComponent<AudioSource>().PlayOneShot(navSound);
		playerModes[3] = GetNextPlayerMode(playerModes[3], Bingo.BingoData.BingoPlayerMode.Off, Bingo.BingoData.BingoPlayerMode.AIExpert);
		UpdateOpponentButtonsTextAndMonsterAnimation();
	}

	public void OnOpponent4ButtonClicked()
	{
		if (showSavedGamesPanel)
			return;

		GetComponent<AudioSource>().PlayOneShot(navSound);
		playerModes[4] = GetNextPlayerMode(playerModes[4], Bingo.BingoData.BingoPlayerMode.Off, Bingo.BingoData.BingoPlayerMode.AIExpert);
		UpdateOpponentButtonsTextAndMonsterAnimation();
	}

	void LoadGameBoardScene(bool askForReview)
	{
		var promptForReview = false;
		Bingo.BingoData.BingoRoundSettings roundSettings;

		if (savedGameData != null)
		{
			// A resumed game reuses its stored settings unchanged and never asks for a review.
			roundSettings = savedGameData.roundData.Settings;
			askForReview = false;
		}
		else
		{
			roundSettings = new Bingo.BingoData.BingoRoundSettings()
			{
				EntryFee = entryFeesForCurrentGameSetitngs,
				AllowedBonusTypes = null,
				BallCallSpeed = 4f,
				DelayBeforeFirstBall = 5f,
				CountdownTime = 5f,
				MaxPlayers = 5,
				MaxBingosPerCard = 2
			};

			var totalBots = 0;
			roundSettings.PlayerCardsCount = cardsCount;
			var totalNumberOfCardsOnTable = cardsCount;

			for (int i = 1; i < playerModes.Length; i++)
			{
				totalNumberOfCardsOnTable += Bingo.BingoEngine.GetCPUCardsCount(playerModes[i]);

				switch (playerModes[i])
				{
					case Bingo.BingoData.BingoPlayerMode.Human:
					case Bingo.BingoData.BingoPlayerMode.Off:
						break;
					case Bingo.BingoData.BingoPlayerMode.AIEasy:
						totalBots++;
						break;
					case Bingo.BingoData.BingoPlayerMode.AIIntermediate:
						totalBots += 2;
						roundSettings.BallCallSpeed = Mathf.Min(roundSettings.BallCallSpeed, 3f);
						break;
					case Bingo.BingoData.BingoPlayerMode.AIExpert:
						totalBots += 4;
						roundSettings.BallCallSpeed = Mathf.Min(roundSettings.BallCallSpeed, 2f);
						break;
					case Bingo.BingoData.BingoPlayerMode.AILegendary:
						totalBots += 8;
						roundSettings.BallCallSpeed = Mathf.Min(roundSettings.BallCallSpeed, 1.5f);
						break;
				}
			}

			// The penalty is two ball calls, at the speed the opponents set.
			roundSettings.PenaltyTime = roundSettings.BallCallSpeed * 2;

			// With 2 cards the prize is 20, so the tiers pay 10 coins and 50 XP for the first
			// bingo, 5 and 40 for the second, and 2 and 20 for the third. Integer division drops
			// remainders.
			var totalPrize = cardsCount * entryFeePerCards * ticketCost * 2;
			roundSettings.MaxBingos = totalNumberOfCardsOnTable / 2;

			roundSettings.XPPerValidDaub = (xpPerDaub * cardsCount) + totalBots;
			roundSettings.Payouts = new List<List<Bingo.BingoData.Payout>>
			{
				new List<Bingo.BingoData.Payout>
				{
					new Bingo.BingoData.Payout{ Amount=totalPrize/2, Unit=Bingo.BingoData.Currency.Coin },
					new Bingo.BingoData.Payout{ Amount=xpPerDaub * 25 * cardsCount, Unit=Bingo.BingoData.Currency.XP } // full house
				},
				new List<Bingo.BingoData.Payout>
				{
					new Bingo.BingoData.Payout{ Amount=totalPrize/4, Unit=Bingo.BingoData.Currency.Coin },
					new Bingo.BingoData.Payout{ Amount=xpPerDaub * 20 * cardsCount, Unit=Bingo.BingoData.Currency.XP } // four corner
				},
				new List<Bingo.BingoData.Payout>
				{
					new Bingo.BingoData.Payout{ Amount=totalPrize/8, Unit=Bingo.BingoData.Currency.Coin },
					new Bingo.BingoData.Payout{ Amount=xpPerDaub * 10 * cardsCount, Unit=Bingo.BingoData.Currency.XP } // checkerboard
				}
			};

			// Every bingo after the third pays the larger of prize/16 and half a ticket, so a
			// 20-coin prize gives max(1, 2) = 2 coins. Tiers are added until there are MaxBingos
			// of them, and none are added when MaxBingos is 3 or less.
			var lastPrize = Math.Max(totalPrize / 16, ticketCost / 2);
			for (int i = 3; i < roundSettings.MaxBingos; i++)
			{
				roundSettings.Payouts.Add(new List<Bingo.BingoData.Payout>
				{
					new Bingo.BingoData.Payout{ Amount=lastPrize, Unit=Bingo.BingoData.Currency.Coin },
					new Bingo.BingoData.Payout{ Amount=xpPerDaub * 5 * cardsCount, Unit=Bingo.BingoData.Currency.XP }
				});
			}

			roundSettings.LocalOpponentModes = new List<Bingo.BingoData.BingoPlayerMode>();
			// Holds all five seats in seat order, seat 0 included.
			roundSettings.LocalOpponentModes.AddRange(playerModes);
		}

		var sessionEndCount = ReviewManager.GetEventOccuranceCount(ReviewManager.CommonEvents.SessionEnd);
		// A review is asked for only when the caller allows it and more than 10 session ends are
		// counted. That means at 15 and 20, then at every multiple of 10, such as 30 or 40.
		if (askForReview && sessionEndCount > 10)
		{
			if (sessionEndCount <= 20 && sessionEndCount % 5 == 0 || sessionEndCount % 10 == 0)
			{
				promptForReview = true;
			}
		}

		// The game scene receives its settings through these static fields, so they are set before
		// any load. RoundData stays null for a new game.
		BingoLocalGameScene.RoundSettings = roundSettings;
		BingoLocalGameScene.RoundData = savedGameData != null ? savedGameData.roundData : null;

		if (promptForReview)
		{
			// The GUI stays hidden while the review prompt is open, and the scene loads only from
			// the prompt's callback.
			hideGUI = true;
			ReviewManager.AskForReview(() => { hideGUI = false; LevelLoader.LoadLevel("LocalGameScene"); });
		}
		else
		{
			LevelLoader.LoadLevel("LocalGameScene");
		}
	}

	private Bingo.BingoData.BingoPlayerMode GetNextPlayerMode(Bingo.BingoData.BingoPlayerMode current, Bingo.BingoData.BingoPlayerMode min, Bingo.BingoData.BingoPlayerMode max)
	{
		// Wraps from max back to min, and otherwise steps to the next enum value. This means min
		// to max has to be a contiguous range.
		if (current == max)
		{
			return min;
		}
		else
		{
			return (Bingo.BingoData.BingoPlayerMode)(((int)current) + 1);
		}
	}

	private Bingo.BingoData.BingoPlayerMode GetPreviousPlayerMode(Bingo.BingoData.BingoPlayerMode current, Bingo.BingoData.BingoPlayerMode min, Bingo.BingoData.BingoPlayerMode max)
	{
		if (current == min)
		{
			return max;
		}
		else
		{
			return (Bingo.BingoData.BingoPlayerMode)(((int)current) - 1);
		}
	}
}
