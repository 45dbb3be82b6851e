/*
 * Runs a bingo round frame by frame from RoundData. A waiting round starts once its elapsed time
 * reaches zero. A round in progress draws balls on a timer and passes each one to every player
 * controller. A finished round settles payouts, statistics, leaderboard posts and the game-over UI
 * once. PlayerCallsBingo records winners and ends the round itself when MaxBingos is reached.
 * Every UI call checks for null, so the round logic still runs without panels, and
 * RoundData.Players[0] is treated as the main local player throughout.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ValviTix;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;
using GameSparks.Api.Responses;

public class BingoGameController : ZALRADEXSingleton<BingoGameController>, IBingoGameController
{
	public UIBallRack RackUI;
	public AllDrawnNumbersPanel AllDrawnNumberUI;
	public BingoGameOverPanel GameOverPanel;
	public string lastSavedGame;
	/// <summary>
	/// Set once the Finished state has been handled, so payouts and posts happen a single time per
	/// round; StartBingoGame clears it for the next round.
	/// </summary>
	private bool handledGameOverEvent = false;

	public List<BingoCardData> Cards = new List<BingoCardData>();

	/// <summary>
	/// Each drawn number is passed to every controller here; only the first one that is a
	/// BingoPlayerController is moved when the drawn-numbers panel shows or hides.
	/// </summary>
	public List<IBingoPlayerController> PlayerControllers = new List<IBingoPlayerController>();

	public BingoRoundData RoundData { get; set; }
	public bool IsAllDrawnNumbersPanelVisibled { get; set; }

	protected override void OnAwakeOverride()
	{
		// Assign the singleton
		BingoGameManager.CurrentBingoGameController = this;

		base.OnAwakeOverride();
	}

	protected override void OnDestroyOverride()
	{
		// Clears the shared reference only if it still points here, so a newer controller that has
		// registered in the meantime is not unset.
		if (BingoGameManager.CurrentBingoGameController == this)
		{
			BingoGameManager.CurrentBingoGameController = null;
		}

		base.OnDestroyOverride();
	}

	protected override void OnStartOverride()
	{
		base.OnStartOverride();

		if (AllDrawnNumberUI != null)
		{
			AllDrawnNumberUI.Clear();
		}
	}

	protected override void OnUpdateOverride()
	{
		base.OnUpdateOverride();

		// With no round loaded the controller does nothing each frame.
		if (RoundData == null)
		{
			return;
		}

		switch (RoundData.State)
		{
			case BingoGameState.WaitForMorePlayers:
				RoundData.ElapsedTime += UnityEngine.Time.deltaTime;
				// ElapsedTime counts up from wherever the round set it; for example, a round
				// created at -3 waits about three seconds of frames before StartBingoGame runs.
				if (RoundData.ElapsedTime >= 0)
				{

					StartBingoGame();
				}
				break;
			case BingoGameState.InProgress:
				RoundData.ElapsedTime += UnityEngine.Time.deltaTime;
				DrawBallIfNeeded();
				break;
			case BingoGameState.Finished:
				// The state stays Finished on later frames, so this flag keeps the block below
				// from running again every frame.
				if (!handledGameOverEvent)
				{
					handledGameOverEvent = true;

					// Post bingos to leaderboard
					if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated && RoundData.Players.Count > 0 && RoundData.Players[0].Wins.Count > 0)
		            {
		                // The send is asynchronous; the callback only logs the outcome, and any
		                // exception inside it is caught and logged as a failure.
		                new GameSparks.Api.Requests.LogEventRequest_BINGO()
		                    .Set_BINGO(RoundData.Players[0].Wins.Count)
		                    .Send((response) => {
		                        try
		                        {
		                            if (response.HasErrors)
		                            {
		                                UnityEngine.Debug.LogWarning("Failed to post score.");
		                            }
		                            else
		                            {
		                                UnityEngine.Debug.Log("Bingo(s) logged.");
		                            }
		                        }
		                        catch(Exception)
		                        {
		                            UnityEngine.Debug.LogWarning("Failed to post score.");
		                        }
		                    });
		            }

		            // Update balance of first (main) player
		            var earnings = new Dictionary<Currency, int>();
					// Winners are stored in finishing order, so i is the finishing position and
					// selects Payouts[i]; Payouts needs a list for every position player 0 holds.
					// Example: player 0 finishes first and third with Payouts [[50 Coin],[30
					// Coin],[10 Coin, 20 XP]], so positions 0 and 2 pay 50+10 = 60 Coin and 20 XP.
					for (int i = 0; i < RoundData.Winners.Count; i++)
					{
						var winningInfo = RoundData.Winners[i];
						if (winningInfo.PlayerId == 0)
						{
							var payoutList = RoundData.Settings.Payouts[i];
							foreach (var item in payoutList)
							{
								// Record the earnings for statistics
								if (!earnings.ContainsKey(item.Unit))
									earnings.Add(item.Unit, item.Amount);
								else
									earnings[item.Unit] += item.Amount;

								// Update player's wallet
								BingoPlayerWallet.SharedInstance.Add(item.Unit, item.Amount);
								// The round total in earnings and the player's own Earning both
								// grow by the same amounts; the XP figure shown below is read from
								// the player's Earning.
								RoundData.Players[0].RecordEarning(item.Unit, item.Amount);

								UnityEngine.Debug.Log(string.Format("## Player earned {0} {1}", item.Amount, item.Unit.ToString()));
							}
						}
					}

					// Update playerstats
					var xpEarned = RoundData.Players[0].Earning.ContainsKey(Currency.XP) ? RoundData.Players[0].Earning[Currency.XP] : 0;

					// Coins come from this round's earnings, and that line is left out when player
					// 0 earned no coins.
					var gameOverMessage = string.Format("XP :{0}", xpEarned);
					if (earnings.ContainsKey(Currency.Coin))
						gameOverMessage += string.Format("\nCoins : {0}", earnings[Currency.Coin]);

					// Statistics get one update per currency with the round's summed amount, not
					// one update per payout item.
					foreach (var earning in earnings)
						BingoPlayerStatistics.SharedInstance.UpdateStatForCurrencyEarned(earning.Key, earning.Value);

					// Log All-time XP:
					if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated)
		            {
		                // Sent after the statistics update above, reading XPEarned with 0 as the
		                // fallback.
		                new GameSparks.Api.Requests.LogEventRequest_TOTALXP()
		                    .Set_XP(BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.XPEarned, 0))
		                    .Send((response) => {
		                        try
		                        {
		                            if (response.HasErrors)
		                            {
		                                UnityEngine.Debug.LogWarning("Failed to post all-time XP score.");
		                            }
		                            else
		                            {
		                                UnityEngine.Debug.Log("All-time XP logged.");
		                            }
		                        }
		                        catch(Exception)
		                        {
		                            UnityEngine.Debug.LogWarning("Failed to post all-time XP score.");
		                        }
		                    });
		            }

					// Save the game result for review.
					BingoSavedGameData.SaveGame("LocalGame1", 0, RoundData);

					var coinEarned = RoundData.Players[0].Earning.ContainsKey(Currency.Coin) ? RoundData.Players[0].Earning[Currency.Coin] : 0;

	        		ReviewManager.IncrementEventOccuranceCount(ReviewManager.CommonEvents.SessionEnd, saveImmediately: true);

					// Show winner panel
					if (GameOverPanel != null)
					{
						GameOverPanel.SetRoundResult(RoundData.Players[0].Wins.Count, xpEarned, coinEarned);
						GameOverPanel.Show();
					}
					else
					{	// Fallback for the UI is left empty.
			            // Used only when no GameOverPanel is assigned; the callback ignores which
			            // button was pressed.
			            MessageBoxManager.ShowMessageBox("GAME OVER!!!", string.Format("BINGO : {0}", RoundData.Players[0].Wins.Count), gameOverMessage, "Thanks for playing",
			            (buttonPressed, result) => {} );
					}					
				}

				break;
		}
	}

	/// <summary>
	/// Drops the round and destroys the UI panel objects, nulling the fields so later null checks
	/// skip them; the update loop then stays idle until RoundData is set again.
	/// </summary>
	public void Reset()
	{
		RoundData = null;
		if (RackUI != null)
		{
			Destroy(RackUI.gameObject);
			RackUI = null;
		}

		if (AllDrawnNumberUI != null)
		{
			Destroy(AllDrawnNumberUI.gameObject);
			AllDrawnNumberUI = null;
		}

		if (GameOverPanel != null)
		{
			Destroy(GameOverPanel.gameObject);
			GameOverPanel = null;
		}

		Cards.Clear();
		PlayerControllers.Clear();
	}

	/// <summary>
	/// With NextDrawTime at 0, the first ball is drawn at once whenever ElapsedTime is already at
	/// least 0, as it is when called from the waiting state.
	/// </summary>
	public void StartBingoGame()
	{
		this.handledGameOverEvent = false;
		RoundData.State = BingoGameState.InProgress;
		RoundData.NextDrawTime = 0f;
		DrawBallIfNeeded();

		// Update Statistics
		DateTime now = DateTime.Now;

		// FirstPlayedDate is written only once, while the last-played date, games played and cards
		// played update on every start; these dates use local time, whereas the bingo dates use
		// UTC.
		if (!BingoPlayerStatistics.SharedInstance.IsStatExists(PlayerStat.FirstPlayedDate))	{
        	BingoPlayerStatistics.SharedInstance.SetDate(PlayerStat.FirstPlayedDate, now);
    	}
   		BingoPlayerStatistics.SharedInstance.SetDate(PlayerStat.LastPlayedDate, now);
   		BingoPlayerStatistics.SharedInstance.Add(PlayerStat.GamesPlayed, 1);
		BingoPlayerStatistics.SharedInstance.Add(PlayerStat.CardsPlayed, RoundData.Players[0].CardsCount);

	}

	/// <summary>
	/// False once every entry in Balls has been drawn, or when the round is not in progress.
	/// </summary>
	public bool CanDrawMoreBall()
	{
		return RoundData.State == BingoGameState.InProgress && RoundData.NextBallIndex < RoundData.Balls.Length;
	}

	/// <summary>
	/// Maps numbers into letter bands of 15: 1–15 B, 16–30 I, 31–45 N, 46–60 G, above 60 O; for
	/// example 48 gives G48, and anything at or below 15, including 0, falls to B.
	/// </summary>
	private string GetSoundName(int number)
	{
		if (number > 60)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "O{0}", number);
		}
		else if (number > 45)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "G{0}", number);
		}
		else if (number > 30)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "N{0}", number);
		}
		else if (number > 15)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "I{0}", number);
		}
		else
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "B{0}", number);
		}
	}

	public float GetAnnouncerVolume()
	{

		return MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("BingoAnnouncer", 1f);
	}

	/// <summary>
	/// Returns the drawn number, or -1 when no ball is due or none is left. The next due time moves
	/// on from the previous scheduled time, not from ElapsedTime, so with BallCallSpeed 4 balls
	/// fall due at 0, 4 and 8 even if frames arrive late; one call draws at most one ball. Reaching
	/// a due time with nothing left sets the round to Finished.
	/// </summary>
	public int DrawBallIfNeeded()
	{
		var number = -1;
		if (RoundData.ElapsedTime >= RoundData.NextDrawTime)
		{
			if (CanDrawMoreBall())
			{
				number = DrawNextBall();
				// The sound uses the drawn value plus one, so drawn 47 plays G48; card numbers
				// from GetCardNumbers also start at 0.
				MasterAudio.PlaySound(GetSoundName(number + 1), GetAnnouncerVolume());
				RoundData.NextDrawTime = RoundData.NextDrawTime + RoundData.Settings.BallCallSpeed;

				for (int i = 0; i < PlayerControllers.Count; i++)
				{
					PlayerControllers[i].SetNumberAsDrawn(number);
				}
			}
			else
			{
				RoundData.State = BingoGameState.Finished;
			}
		}

		return number;
	}

	/// <summary>
	/// Advances NextBallIndex first, then shows the ball in the rack and in the all-numbers panel.
	/// </summary>
	public int DrawNextBall()
	{
		var number = DrawNextBallHelper();
		AddBallUI(number);
		return number;
	}

	public void AddBallUI(int number)
	{
		if (RackUI != null)
		{
			RackUI.AddBall(number);
		}

		if (AllDrawnNumberUI != null)
		{
			AllDrawnNumberUI.AddNumber(number);
		}
	}

	/// <summary>
	/// Rebuilds the ball UI for the first count entries of Balls without moving NextBallIndex;
	/// count must not exceed Balls.Length.
	/// </summary>
	public void AddUIForAllPreviouslyDrawnBalls(int count)
	{
		for (int i = 0; i < count; i++)
		{
			int ball = RoundData.Balls[i];
			AddBallUI(ball);
		}
	}

	/// <summary>
	/// Throws when called past the end of Balls; DrawBallIfNeeded checks CanDrawMoreBall first so
	/// it never reaches this.
	/// </summary>
	private int DrawNextBallHelper()
	{
		if (RoundData.NextBallIndex >= RoundData.Balls.Length)
		{
			throw new System.Exception("Try to draw more balls that initialized.");
		}

		var number = RoundData.Balls[RoundData.NextBallIndex++];

		UnityEngine.Debug.Log(string.Format("Drawn number {0} at time:{1}", number, RoundData.ElapsedTime));

		return number;
	}

	private void OnShowBallsListButtonClicked(GUIButton button)
	{
		ShowAllDrawnNumbersPanel();
	}

	/// <summary>
	/// The visibility flag is set even when the panel is missing, and the rack is repositioned
	/// either way; the hide method below mirrors this.
	/// </summary>
	public void ShowAllDrawnNumbersPanel()
	{
		IsAllDrawnNumbersPanelVisibled = true;
		if (AllDrawnNumberUI != null)
		{
			AllDrawnNumberUI.Show();

			BingoPlayerController mainPlayer = null;
			for (int i = 0; i < PlayerControllers.Count; i++)
			{
				if (PlayerControllers[i] is BingoPlayerController)
				{
					mainPlayer = PlayerControllers[i] as BingoPlayerController;
					break;
				}
			}

			if (mainPlayer != null)
			{
				mainPlayer.UpdateCardPosition(true, 0.5f);
			}
		}

		if (RackUI != null)
		{
			RackUI.UpdateRackPosition(true, 0.5f);
		}
	}

	public void HideAllDrawnNumbersPanel()
	{
		IsAllDrawnNumbersPanelVisibled = false;
		if (AllDrawnNumberUI != null)
		{
			AllDrawnNumberUI.Hide();

			BingoPlayerController mainPlayer = null;
			for (int i = 0; i < PlayerControllers.Count; i++)
			{
				if (PlayerControllers[i] is BingoPlayerController)
				{
					mainPlayer = PlayerControllers[i] as BingoPlayerController;
					break;
				}
			}

			if (mainPlayer != null)
			{
				mainPlayer.UpdateCardPosition(true, 0.5f);
			}
		}

		if (RackUI != null)
		{
			RackUI.UpdateRackPosition(true, 0.5f);
		}

	}

	/// <summary>
	/// Checks run in order: a round already at MaxBingos rejects the call, then a card already
	/// holding this pattern rejects it, and in both cases the card is left unchanged. Otherwise the
	/// pattern is stored on the card, and a winner entry is added to both the player and the round.
	/// </summary>
	public BingoResult PlayerCallsBingo(BingoPlayerData playerData, BingoCardData cardData, BingoPatternInfo info)
	{
		DateTime utcNow = DateTime.UtcNow;

		if (RoundData.Winners.Count >= RoundData.Settings.MaxBingos)
		{
			return new BingoResult()
			{
				CardData = cardData,
				Code = BingoResultCode.MaxBingosReached,
				PlayerData = playerData,
				WinningInfo = null,
			};
		}

		if (cardData.Bingos == null)
		{
			cardData.Bingos = new List<WinningPattern>();
		}

		if (cardData.Bingos.Contains(info.Pattern))
		{
			return new BingoResult()
			{
				CardData = cardData,
				Code = BingoResultCode.ErrorCalledBingoOnSamePattern,
				PlayerData = playerData,
				WinningInfo = null,
			};
		}

		cardData.Bingos.Add(info.Pattern);

		// FinishingPosition is the winner count before adding, so positions start at zero and the
		// first caller gets 0; WinningNumber stays -1.
		var winningInfo = new BingoWinningInfo()
		{
			PlayerId = playerData.Id,
			CardId = cardData.Id,
			Pattern = info.Pattern,
			FinishingPosition = RoundData.Winners.Count,
			ElapsedTime = RoundData.ElapsedTime,
			WinningNumber = -1
		};

		playerData.Wins.Add(winningInfo);

		RoundData.Winners.Add(winningInfo);

		// Example: with MaxBingos 3 and two earlier winners, this call takes position 2, the count
		// reaches 3 and the round ends; game-over handling then runs on the next update.
		if (RoundData.Settings.MaxBingos <= RoundData.Winners.Count)
		{
			RoundData.State = BingoGameState.Finished;
			RoundData.EndDate = DateTime.UtcNow.Ticks;
		}

		// Statistics count only for the local main player (Id 0, not online); finishing positions
		// after third add only to Bingoed.
		if (playerData.Id == 0 && !playerData.IsOnline)
		{
			var statisticsController = BingoPlayerStatistics.SharedInstance;
			switch (winningInfo.FinishingPosition)
			{
				case 0:
					statisticsController.Add(PlayerStat.FirstPlaceFinished, 1);
					break;
				case 1:
					statisticsController.Add(PlayerStat.SecondPlaceFinished, 1);
					break;
				case 2:
					statisticsController.Add(PlayerStat.ThirdPlaceFinished, 1);
					break;
			}

			statisticsController.Add(PlayerStat.Bingoed, 1);
			if (!statisticsController.IsStatExists(PlayerStat.FirstBingoedDate))
			{
				statisticsController.SetDate(PlayerStat.FirstBingoedDate, utcNow);
			}
			statisticsController.SetDate(PlayerStat.LastBingoedDate, utcNow);
		}

		return new BingoResult()
		{
			CardData = cardData,
			Code = BingoResultCode.Valid,
			PlayerData = playerData,
			WinningInfo = winningInfo,
		};
	}
}
