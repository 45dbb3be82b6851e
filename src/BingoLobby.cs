/*
 * Keeps the lobby's Photon connection going and mirrors its state in two texts and two buttons. On
 * awake it leaves any room, starts a connection if none exists yet, and picks a player name. OnGUI
 * then rewrites the status on every GUI pass and shows the retry and offline buttons only while
 * disconnected with connectFailed set. Retry clears that flag and connects again, and offline
 * navigates back.
 */
using UnityEngine;
using UnityEngine.UI;

using GameSparks.Api.Responses;

public class BingoLobby : SceneBase {

	public static readonly string SceneNameLobby = "BingoLobbyScene";
	public static readonly string SceneNameWaitingRoom = "BingoRoomScene";
	public static readonly string SceneNameInGame = "BingoInGameScene";
	public static readonly string SceneNameOfflineWaitingRoom = "BingoOfflineRoomScene";

	public Text photonConnectStatusText;
	public Text photonErrorStatusText;
	public Button tryAgainButton;
	public Button playOfflineButton;
	
	private bool connectFailed = false;
	private bool offlineMode = false;
	
	private string roomName = "myRoom";
	private Vector2 scrollPos = Vector2.zero;


	protected override void OnAwakeOverride()
	{
		base.OnAwakeOverride();
		
		// Leaving first means a player who returns here from a room is back in the lobby state.
		if (PhotonNetwork.inRoom)
		{
			Debug.LogFormat("Leaving room... PlayerName:{0}, RoomName:{1}", PhotonNetwork.playerName, PhotonNetwork.room.name);
			PhotonNetwork.LeaveRoom();
		}
		// Connects only while the peer is still in its newly created state, so coming back here
		// while already connected does not start a second connection; "1.0" is the game version
		// passed to Photon.
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
		
		// A name is set only once, preferring the GameSparks user id over a random guest name.
		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
			if (!string.IsNullOrEmpty(GameSparkUIManager.GameSparkUserId))
			{
				PhotonNetwork.playerName = GameSparkUIManager.GameSparkUserId;
			}
			else
			{
				// Random.Range with ints excludes its upper bound, so guest numbers run from 1 to
				// 9998.
				PhotonNetwork.playerName = "Guest" + Random.Range(1, 9999);
			}
		}		
	}

	public void OnGUI()
	{
		// Runs on every GUI event, so the texts and button visibility are recomputed each time and
		// need no separate reset.
		if (!PhotonNetwork.connected)
		{
			if (!connectFailed)
			{
				photonConnectStatusText.text = string.Empty;
				if (PhotonNetwork.connectionState == ConnectionState.Connecting)
				{
					photonConnectStatusText.text = "Server status: connecting " + PhotonNetwork.ServerAddress;
				}
				else
				{
					photonConnectStatusText.text = "Server status: "+PhotonNetwork.connectionState.ToString().ToLowerInvariant();
				}
				tryAgainButton.gameObject.SetActive(false);
				playOfflineButton.gameObject.SetActive(false);
			}
			else
			{
                // Only the error text is written here, so the connect status text keeps whatever
                // it last showed.
                photonErrorStatusText.text = "Connection failed. Check setup and use Setup Wizard to fix configuration.\n" +
                                 string.Format("Server: {0}:{1}", PhotonNetwork.ServerAddress, PhotonNetwork.PhotonServerSettings.ServerPort) +
                                 "\nAppId: " + PhotonNetwork.PhotonServerSettings.AppID;
				
				tryAgainButton.gameObject.SetActive(true);
				playOfflineButton.gameObject.SetActive(true);
			}
			return;
		}
		
		tryAgainButton.gameObject.SetActive(false);
		playOfflineButton.gameObject.SetActive(false);
		
		photonConnectStatusText.text = string.Format("Connected as '{0}' ({1} players online.)",
                                      PhotonNetwork.playerName, PhotonNetwork.countOfPlayers);
		photonErrorStatusText.text = string.Empty;
	}
	
	public void OnTryAgainButtonClicked()
	{
		connectFailed = false;
		PhotonNetwork.ConnectUsingSettings("1.0");
	}
	
	public void OnPlayOfflineButtonClicked()
	{
		NavigateBack();
	}
	
	public void OnJoinedLobby()
	{		
	}
}
