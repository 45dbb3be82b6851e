/*
 * Puts the player into an online bingo round over Photon. It joins a random room whose
 * BingoRoomType matches the chosen settings, or creates one. Failed attempts are retried up to a
 * limit. The master client instantiates the shared BingoOnlineGameController, and other clients
 * poll until it appears. The scene then wires its UI into that controller and runs the card
 * purchase, which goes through InitSelf, the controller and OnMyCardsCreated. When the round
 * starts, InitBingoControllers creates a controller for each AI-mode player, registers the local
 * player and updates statistics. A watchdog checks every 5 seconds that the shared controller
 * still exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;
using ValviTix.Services;
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class BingoOnlineGameScene : SceneBase {
	/// <summary>
	/// Built in OnJoinedRoom and handed to both BingoOnlineGameController.RoundSettings and
	/// BuyCardPanel, so all three share one settings object.
	/// </summary>
	public static BingoRoundSettings RoundSettings;
	public UIBallRack RackUI;
	public AllDrawnNumbersPanel AllDrawnNumberUI;
	BingoOnlineGameController controller;
	public BingoPlayerController playerController;
	public BingoGameOverPanel gameOverPanel;
	BingoRoundData _roundData;
	public BuyCardPanel BuyCardPanel;
	public OnlineRoundCountdownPanel CountdownPanel;
	public List<AIBingoPlayerController> aiPlayerControllers = new List<AIBingoPlayerController>();
	
	public int createGameRetryCount;
	
	public static void LoadScene()
	{
		LevelLoader.LoadLevel("OnlineGameScene");
	}
	
	protected override void OnAwakeOverride() {
		base.OnAwakeOverride ();
		// BingoOnlineRoomButton fills RoomSettings before loading this scene; returning here keeps
		// the join and the purchase callback from ever being set up.
		if (BingoGameManager.RoomSettings == null) {
			Debug.LogWarning("BingoOnlineGameScene launched without RoomSettings.");
			LevelLoader.LoadLevel("OnlineLobbyScene");
			return;
		}
		
		BuyCardPanel.OnCardBought = (cardsCount) => { OnCardsBought(cardsCount); };
		TryJoinRoom();
	}
	
	void TryJoinRoom()
	{
		// Matchmaking filters only on BingoRoomType, which rooms made in OnPhotonRandomJoinFailed
		// expose to the lobby; a mismatched type never joins.
		var roomFilter = new Hashtable() {
			{"BingoRoomType", BingoGameManager.RoomSettings.bingoRoomType}
		};
		// On success PUN later calls OnJoinedRoom; when no matching room exists it calls
		// OnPhotonRandomJoinFailed by name.
		var joined = PhotonNetwork.JoinRandomRoom(roomFilter, (byte)BingoGameManager.RoomSettings.maxPlayers);
		if (!joined) {
			// A join refused at once counts as a failed attempt: tried again, then given up with a message.
			++createGameRetryCount;
			OnPhotonCreateGameFailed();
		}
	}
	
	public void OnPhotonRandomJoinFailed()
	{
		Debug.Log("Failed to join random room. Creating a new one.");
		
		// The GUID makes each name unique, e.g. the default type gives "BingRoom-5-4-20-4:"
		// followed by a fresh GUID.
		var roomName = BingoGameManager.RoomSettings.bingoRoomType + ":" + Guid.NewGuid().ToString();
		// Only BingoRoomType is listed for the lobby, so it is the sole property random joins can
		// filter on; the rest are readable inside the room.
		var roomOptions = new RoomOptions() {
			isOpen = true,
			isVisible = true,
			maxPlayers = (byte)BingoGameManager.RoomSettings.maxPlayers,
			customRoomProperties = new Hashtable() {
				{ "BingoRoomType", BingoGameManager.RoomSettings.bingoRoomType },
				{ "EntryFeePerCard", BingoGameManager.RoomSettings.entryFeePerCard },
				{ "BallCallingInterval", BingoGameManager.RoomSettings.ballCallingInterval },
				{ "MaxCardsPerPlayer", BingoGameManager.RoomSettings.maxCardsPerPlayer },
				{ "MaxBingosPerCard", BingoGameManager.RoomSettings.maxBingosPerCard },
				{ "XPPerDaub", BingoGameManager.RoomSettings.xpPerDaub },
				{ "XPPerBingo", BingoGameManager.RoomSettings.xpPerBingo }
			},
			customRoomPropertiesForLobby = new string[] {
				"BingoRoomType"
			}
		};
		PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default);
		// Counts creation attempts (and joins refused at once); OnPhotonCreateGameFailed stops retrying once this reaches 3.
		++createGameRetryCount;
		
	}
	
	/// <summary>
	/// Reached from PUN when CreateRoom fails and from TryJoinRoom. Trace: each create raises the
	/// count to 1, 2, 3; the third failure finds 3, not below 3, and shows the message instead of
	/// retrying.
	/// </summary>
	public void OnPhotonCreateGameFailed()
	{
		Debug.Log("Failed to create new room. Try to join again in 1 second.");
		if (createGameRetryCount < 3) {
			// Invoke looks the method up by its name string, so renaming TryJoinRoom silently
			// stops the retries.
			Invoke("TryJoinRoom", 1);
		} else {
			MessageBoxManager.ShowMessageBox("Cannot Join Room", "Sorry, we cannot join any room at the moment. Please try again later.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, (button, result) => {
				NavigateBack();
			});
		}
	}
	
	/// <summary>
	/// PUN calls this after either joining an existing room or creating one, since creating a room
	/// also joins it.
	/// </summary>
	public void OnJoinedRoom() {
		BingoPhotonDebugInfo.AppendDebugText(String.Format("Joined room : {0} (time:{1})", PhotonNetwork.room.name, Time.time));
		
		// One card by default, no cell bonuses, and a fixed 5-second delay before the first ball;
		// the other values come from the room settings.
		RoundSettings = new BingoRoundSettings() {
			AllowedBonusTypes = new List<CellBonusType>(),
			BallCallSpeed = BingoGameManager.RoomSettings.ballCallingInterval,
			DelayBeforeFirstBall = 5f,
			CountdownTime = BingoGameManager.RoomSettings.waitTimeBeforeGameStart,
			EntryFee = BingoGameManager.RoomSettings.entryFeePerCard,
			IsLocalGame = false,
			MaxPlayers = BingoGameManager.RoomSettings.maxPlayers,
			XPPerValidDaub = BingoGameManager.RoomSettings.xpPerDaub,
			PlayerCardsCount = 1,
			MaxBingosPerCard = BingoGameManager.RoomSettings.maxBingosPerCard
		};
		BingoOnlineGameController.RoundSettings = RoundSettings;
		if (PhotonNetwork.isMasterClient) {
			// Player creating the room. Host the round.
			InitNetworkSharedMainBingoController();
			ShowBuyCardsUI();
			InitRoundAndStartCountDown();
		} else {
			// Player joins the room. 
			StartCoroutine(WaitForControllerInstantiation());
		}
		// Starts the watchdog, which reschedules itself for as long as the controller exists.
		Invoke("OnlineControllerWatcher", 5f);
	}

	/// <summary>
	/// When no BingoOnlineGameController is found, it shows the message and does not reschedule, so
	/// it reports only once.
	/// </summary>
	void OnlineControllerWatcher() {
		var sharedController = FindObjectOfType<BingoOnlineGameController>();
		if (sharedController == null) {
			MessageBoxManager.ShowMessageBox("Disconneted", "Sorry, you're no longer connected to the server. If this happened frequently, please make sure that you have a good internet connection.", string.Empty, string.Empty, new List<string>() { "End Game" }, (button, result) => {
				NavigateBack();
			});
		} else {
			Invoke("OnlineControllerWatcher", 5f);
		}
	}
	
	void InitNetworkSharedMainBingoController() {
		// A room-owned scene object that PUN instantiates on every client; joining clients find it
		// in WaitForControllerInstantiation.
		var go = PhotonNetwork.InstantiateSceneObject("BingoOnlineGameController", Vector3.zero, Quaternion.identity, 0, null);
		controller = go.GetComponent<BingoOnlineGameController>();
	}
	
	/// <summary>
	/// Polls every 0.2 seconds with no limit of its own; the watchdog started in OnJoinedRoom is
	/// what reports a controller that never comes.
	/// </summary>
	IEnumerator WaitForControllerInstantiation() {
		while (true) {
			controller = FindObjectOfType<BingoOnlineGameController>();
			if (controller == null) {
				yield return new WaitForSeconds(0.2f);
			} else {
				ShowBuyCardsUI();
		        InitRoundAndStartCountDown();
				// With no round data yet, it asks the master for it by player ID. Otherwise, if
				// the state is InProgress or later in the enum order, it starts the round at once.
				if (controller.RoundData == null) {
					controller.RequestRoundData(PhotonNetwork.player.ID);
				} else if (controller.RoundData.State >= BingoGameState.InProgress) {
			        OnRoundStarting();
				}
				break;
			}
		}
	}
	
	public void ShowBuyCardsUI() {
		// Resets the selection to one card each time the panel opens.
		BuyCardPanel.CardsBought = 1; 
		BuyCardPanel.RoundSettings = RoundSettings;
		BuyCardPanel.Show();
	}
	
	/// <summary>
	/// InitializeUIs resets the controller before InitRound, and the callbacks are set after both,
	/// so Reset cannot affect them.
	/// </summary>
	void InitRoundAndStartCountDown() {
		InitializeUIs();
		controller.InitRound(RoundSettings);
	    controller.OnMyCardsCreated = (cards) => { OnMyCardsCreated(cards); };
	    controller.OnRoundStarting = () => { OnRoundStarting(); };
	}
	
	public void OnCardsBought(int cardsBought) {
		InitSelf(cardsBought);
	}
	
	void InitRound() {
		
	}
	
	void InitializeUIs()
	{
		// Detaches this scene's panels before Reset and reattaches them afterwards, so Reset runs
		// with none of them attached.
		if (controller.RackUI == RackUI) {
			controller.RackUI = null;
		}
		if (controller.AllDrawnNumberUI == AllDrawnNumberUI) {
			controller.AllDrawnNumberUI = null;
		}
		if (controller.GameOverPanel == gameOverPanel) {
			controller.GameOverPanel = null;
		}
		CountdownPanel.controller = controller;
		CountdownPanel.gameObject.SetActive(true);
		controller.Reset();
		controller.RackUI = RackUI;
		controller.AllDrawnNumberUI = AllDrawnNumberUI;
		controller.GameOverPanel = gameOverPanel;
		AllDrawnNumberUI.Clear();
		RackUI.Clear();
	}
	
	/// <summary>
	/// Reached through BuyCardPanel.OnCardBought. IsLocalGame is false in settings made by
	/// OnJoinedRoom, so the ID and name come from the Photon player.
	/// </summary>
	void InitSelf(int cardsBought) {
		var playerData = new BingoPlayerData();
		playerData.Id = RoundSettings.IsLocalGame ? 0 : PhotonNetwork.player.ID;
		playerData.IsOnline = !RoundSettings.IsLocalGame;
		playerData.Mode = BingoPlayerMode.Human;
		if (RoundSettings.IsLocalGame) {
			if (ZALRADEXPlayer.SharedInstance == null) ZALRADEXPlayer.CreateNewPlayer();
			
			playerData.Name = ZALRADEXPlayer.SharedInstance.Name;
		}
		else {
			playerData.Name = PhotonNetwork.player.name;
		}
		playerData.Status = BingoPlayerStatus.WaitForGameStart;
		playerData.Wins = new List<BingoWinningInfo>();
		
		// Must be set before PlayerBuysCards: OnMyCardsCreated and OnRoundStarting both read
		// myPlayerData.
		controller.myPlayerData = playerData;
		controller.PlayerBuysCards(playerData.Id, cardsBought);
	}
	
	/// <summary>
	/// Stores cards in list order at slots 0, 1, 2 and so on. It adds the local player to
	/// RoundData.Players here, and starts controllers at once only if the round is already in
	/// progress; otherwise OnRoundStarting starts them.
	/// </summary>
	public void OnMyCardsCreated(List<BingoCardData> cards) {
		int i = 0;
		foreach (var card in cards) {
			controller.myPlayerData.SetCard(i++, card);
		}
        controller.myPlayerData.CardsCount = cards.Count;
        controller.RoundData.Players.Add(controller.myPlayerData);
		
		if (controller.RoundData.State == BingoGameState.InProgress) {
			InitBingoControllers();
		}
	}
	
	public void OnRoundStarting() {
		Debug.Log("Round starting...");
		// Without player data no cards have been bought, so it goes through the buy panel instead
		// of starting controllers.
		if (controller == null || controller.myPlayerData == null) {
			Debug.Log("Force buying card since the round is starting.");
			BuyCardPanel.ForceBuy();
		} else {
			InitBingoControllers();
		}
	}
	
	private void InitBingoControllers() {
		if (controller.RoundData == null) {
			throw new InvalidOperationException("RoundData is not initialized.");
		}
		// Each player in an AI mode gets its own host object under this scene, for example
		// "CPU2_Host" holding "CPU2_Controller".
		foreach (var playerData in controller.RoundData.Players) {
			// Players in Unknown or Off mode get no controller; the human's own is added below.
			if (playerData.Mode == BingoPlayerMode.Unknown || playerData.Mode == BingoPlayerMode.Off || playerData.Mode == BingoPlayerMode.Human) {
				continue;
			}
	        {
	            var playerHost = new GameObject{ transform = { parent = this.transform }, name = playerData.Name + "_Host"};
	            var playerController = playerHost.AddComponent<AIBingoPlayerController>();
	            playerController.name = playerData.Name + "_Controller";
	            playerController.SetRoundData(controller.RoundData, playerData);
				controller.PlayerControllers.Add(playerController);
	        }
		}
        // The local player's controller is assigned in the inspector and registered after all AI
        // controllers.
        controller.enabled = true;
        playerController.SetRoundData(controller.RoundData, controller.myPlayerData);
		controller.PlayerControllers.Add(playerController);
		
        var now = DateTime.Now;
        // FirstPlayedDate is written only on the first round; the last date and counters update
        // every round, and CardsPlayed adds this round's card count.
        if (!BingoPlayerStatistics.SharedInstance.IsStatExists(PlayerStat.FirstPlayedDate)) {
        	BingoPlayerStatistics.SharedInstance.SetDate(PlayerStat.FirstPlayedDate, now);
        }
        BingoPlayerStatistics.SharedInstance.SetDate(PlayerStat.LastPlayedDate, now);
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.GamesPlayed, 1);
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.OnlineGamesPlayed, 1);
        BingoPlayerStatistics.SharedInstance.Add(PlayerStat.CardsPlayed, controller.myPlayerData.CardsCount);
	}
	
    /// <summary>
    /// cardId is passed by ref and rises once per card, so consecutive calls give consecutive IDs:
    /// starting at 10 with three cards yields 10, 11 and 12 and leaves 13. The CPU name uses the
    /// invariant culture, e.g. "CPU2".
    /// </summary>
    void AddAIPlayerAndGenerateCards(BingoPlayerMode playerMode, int playerId, ref int cardId, System.Random rnd) {
        var newPlayer = new BingoPlayerData();
        newPlayer.Id = playerId;
        newPlayer.CPUIndex = playerId - 1; // Will not work for multiplayer
        newPlayer.IsOnline = false;
        newPlayer.Mode = playerMode;
        newPlayer.CardsCount = BingoEngine.GetCPUCardsCount(newPlayer.Mode);
        newPlayer.Name = "CPU" + playerId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        newPlayer.Status = BingoPlayerStatus.WaitForGameStart;
        newPlayer.Wins = new List<BingoWinningInfo>();
        for (var i = 0; i < newPlayer.CardsCount; i ++) {
            var card = BingoEngine.CreateCard(cardId, rnd.Next());
            newPlayer.SetCard(i, card);
            BingoCardDataCollection.Add(card);
            ++cardId;
        }
        controller.RoundData.Players.Add(newPlayer);
    }

	/// <summary>
	/// Override this function to respond to the case where the back button is pressed.
	/// </summary>
	/// <returns></returns>
	protected override bool OnBackButtonPressedOverride ()
	{
		// Returning false leaves navigation to NavigateBack, which runs only when the player
		// answers Yes.
		MessageBoxManager.ShowMessageBox("Quit this round", "If you exit this screen, current progress will not be saved.\nAre you sure?", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button, result) => {
			if (result == ZALRADEXMessageBoxResult.Yes) {
				NavigateBack();
			}
		});
		return false;
	}

    protected override bool OnNavigatingFrom(object param) {
        // Before a room is joined there is no round to save or reset.
        if (controller == null) return base.OnNavigatingFrom(param);
        // OnJoinedRoom sets IsLocalGame to false, so for those rounds only the controller reset
        // below runs.
        if (RoundSettings.IsLocalGame) {
	        controller.enabled = false;
	        if (controller.RoundData.State != BingoGameState.Finished) {
	            BingoSavedGameData.SaveGame("LocalGame1", 0, _roundData);
	        } else {
	            BingoSavedGameData.DeleteSavedGame(0);
	        }
		}
        controller.Reset();
        return base.OnNavigatingFrom(param);
    }
}
