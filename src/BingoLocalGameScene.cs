using System;
using System.Collections.Generic;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;
using ValviTix.Services;
using UnityEngine;

/// <summary>
/// The local bingo scene ("LocalGameScene"): the human against the AI opponents chosen on the
/// setup screen. A null RoundData starts a new round from RoundSettings; a saved one is resumed.
/// Leaving saves an unfinished round to slot 0 and deletes a finished one.
/// </summary>
public class BingoLocalGameScene : SceneBase {
	public static BingoRoundSettings RoundSettings;
	public static BingoRoundData RoundData;
	public UIBallRack RackUI;
	public AllDrawnNumbersPanel AllDrawnNumberUI;
	public BingoPlayerController playerController;
	public BingoGameOverPanel gameOverPanel;
	BingoGameController controller;

	protected override void OnStartOverride() {
		base.OnStartOverride();
		// The scene's game controller runs the round, so everything that asks BingoGameManager for
		// the current controller gets that one. The scene lists it first: its Start, which clears
		// the drawn-numbers panel, runs before a resumed round fills the panel here.
		controller = BingoGameController.SharedInstance;
		BingoGameManager.CurrentBingoGameController = controller;
		if (RoundData != null) {
			ResumeRound(RoundData);
		} else {
			StartNewRound(RoundSettings);
		}
	}

	/// <summary>
	/// Starts the next round in place with these settings.
	/// </summary>
	public void StartNewRound(BingoRoundSettings settings) {
		RoundSettings = settings;
		settings.IsLocalGame = true;
		var seed = (int)DateTime.UtcNow.Ticks;
		var rnd = new System.Random(seed);
		var roundData = new BingoRoundData() {
			Id = rnd.Next(),
			Seed = seed,
			StartDate = DateTime.UtcNow.Ticks,
			Settings = settings,
			State = BingoGameState.WaitForMorePlayers,
			ElapsedTime = -settings.CountdownTime,
			NextDrawTime = settings.DelayBeforeFirstBall,
			Balls = BingoEngine.CreateAndShuffleBalls(seed, 0, 74, 10)
		};

		int cardId = 0;
		AddPlayerAndGenerateCards(roundData, BingoPlayerMode.Human, 0, settings.PlayerCardsCount, ref cardId, rnd);
		for (int i = 1; i < settings.LocalOpponentModes.Count; i++) {
			var mode = settings.LocalOpponentModes[i];
			if (mode != BingoPlayerMode.Off && mode != BingoPlayerMode.Human) {
				AddPlayerAndGenerateCards(roundData, mode, i, BingoEngine.GetCPUCardsCount(mode), ref cardId, rnd);
			}
		}

		RoundData = roundData;
		InitControllers(roundData);
	}

	void ResumeRound(BingoRoundData roundData) {
		InitControllers(roundData);
		controller.AddUIForAllPreviouslyDrawnBalls(roundData.NextBallIndex);
	}

	void AddPlayerAndGenerateCards(BingoRoundData roundData, BingoPlayerMode mode, int playerId, int cardsCount, ref int cardId, System.Random rnd) {
		var player = new BingoPlayerData() {
			Id = playerId,
			CPUIndex = playerId - 1,
			IsOnline = false,
			Mode = mode,
			CardsCount = cardsCount,
			Status = BingoPlayerStatus.WaitForGameStart
		};
		if (mode == BingoPlayerMode.Human) {
			if (ZALRADEXPlayer.SharedInstance == null) ZALRADEXPlayer.CreateNewPlayer();
			player.Name = ZALRADEXPlayer.SharedInstance.Name;
		} else {
			player.Name = "CPU" + playerId.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		for (int i = 0; i < cardsCount; i++) {
			player.SetCard(i, BingoEngine.CreateCard(cardId++, rnd.Next()));
		}
		roundData.Players.Add(player);
	}

	/// <summary>
	/// Hands the round to the game controller with this scene's UI, and a controller for each player:
	/// the human's own, and an AI controller for each opponent.
	/// </summary>
	void InitControllers(BingoRoundData roundData) {
		// Reset destroys the UI the controller holds, so this scene's own UI is detached first.
		if (controller.RackUI == RackUI) controller.RackUI = null;
		if (controller.AllDrawnNumberUI == AllDrawnNumberUI) controller.AllDrawnNumberUI = null;
		if (controller.GameOverPanel == gameOverPanel) controller.GameOverPanel = null;
		controller.Reset();
		// The last round's opponents leave with it, so their cards play no further.
		foreach (var oldOpponent in GetComponentsInChildren<AIBingoPlayerController>()) Destroy(oldOpponent.gameObject);
		controller.RackUI = RackUI;
		controller.AllDrawnNumberUI = AllDrawnNumberUI;
		controller.GameOverPanel = gameOverPanel;
		RackUI.Clear();
		AllDrawnNumberUI.Clear();
		controller.RoundData = roundData;

		foreach (var playerData in roundData.Players) {
			if (playerData.Mode == BingoPlayerMode.Human) {
				playerController.SetRoundData(roundData, playerData);
				controller.PlayerControllers.Add(playerController);
			} else {
				var playerHost = new GameObject(playerData.Name + "_Host");
				playerHost.transform.parent = this.transform;
				var aiController = playerHost.AddComponent<AIBingoPlayerController>();
				aiController.SetRoundData(roundData, playerData);
				controller.PlayerControllers.Add(aiController);
			}
		}
	}

	protected override bool OnBackButtonPressedOverride() {
		MessageBoxManager.ShowMessageBox("Quit this round", "Your progress will be saved, so you can resume this round later.\nAre you sure?", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button, result) => {
			if (result == ZALRADEXMessageBoxResult.Yes) {
				NavigateBack();
			}
		});
		return false;
	}

	protected override bool OnNavigatingFrom(object param) {
		if (controller != null && controller.RoundData != null) {
			if (controller.RoundData.State != BingoGameState.Finished) {
				BingoSavedGameData.SaveGame("LocalGame1", 0, controller.RoundData);
			} else {
				BingoSavedGameData.DeleteSavedGame(0);
			}
			controller.Reset();
		}
		RoundData = null;
		return base.OnNavigatingFrom(param);
	}
}
