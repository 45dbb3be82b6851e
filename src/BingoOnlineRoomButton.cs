/*
 * Shows one room choice in the lobby and starts an online game from it. When clicked, it checks
 * that the player is in the Photon lobby and can afford one card. It then copies the
 * scene-configured room settings into BingoGameManager.RoomSettings, which the game scene reads on
 * load. Otherwise it offers the store.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;

public class BingoOnlineRoomButton : MonoBehaviour {
	public BingoOnlineRoomSettings roomSettings;
	public Text roomTitleText, roomInfoText;
	
	void Start() {
		roomTitleText.text = roomSettings.title;
		// The interval is shown with one decimal, so the default 4 seconds reads "4.0".
		roomInfoText.text = String.Format("Fee {0} coins per card\nMax {1} cards per player\nCall number every {2:0.0} sec.",
		                                  roomSettings.entryFeePerCard, roomSettings.maxCardsPerPlayer, roomSettings.ballCallingInterval);
	}

	public void OnButtonClicked() {
		// Matchmaking in the game scene needs the lobby connection, so it stops here when not
		// inside the lobby.
		if (!PhotonNetwork.insideLobby) {
			MessageBoxManager.ShowMessageBox("Cannot play now", "Sorry, you're not connected to the server.", "Pleast wait a few seconds then try again.", string.Empty, ZALRADEXMessageBoxButtons.Ok, (Action<Button, ZALRADEXMessageBoxResult>)null);
			return;
		}
		// Requires enough coins for a single card only; more cards are chosen later in the game
		// scene.
		if (BingoPlayerWallet.SharedInstance.GetBalance(ValviTix.Bingo.BingoData.Currency.Coin) >= roomSettings.entryFeePerCard) {
			// A separate data copy, so the scene that owns this component can unload while the
			// game scene still reads these values.
			BingoGameManager.RoomSettings = new BingoOnlineRoomSettingsData() {
				ballCallingInterval = roomSettings.ballCallingInterval,
				bingoRoomType = roomSettings.bingoRoomType,
				entryFeePerCard = roomSettings.entryFeePerCard,
				maxCardsPerPlayer = roomSettings.maxCardsPerPlayer,
				maxBingosPerCard = roomSettings.maxBingosPerCard,
				maxPlayers = roomSettings.maxPlayers,
				autoDaub = roomSettings.autoDaub,
				minimumXP = roomSettings.minimumXP,
				waitTimeBeforeGameStart = roomSettings.waitTimeBeforeGameStart,
				xpPerBingo = roomSettings.xpPerBingo,
				xpPerDaub = roomSettings.xpPerDaub,
				allowPlayAlone = roomSettings.allowPlayAlone
			};
			BingoOnlineGameScene.LoadScene();
		} else {
			MessageBoxManager.ShowMessageBox("Not Enough Coins", "Sorry, you don't have enough coins to play in this room. Would you like to buy more coins?", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button, result) => {
				if (result == ZALRADEXMessageBoxResult.Yes) {
					LevelLoader.LoadLevel("Store");
				}
			});
		}
	}			
}
