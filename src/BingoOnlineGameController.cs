/*
 * Runs one online bingo round over Photon, with the master client as the only authority. The
 * master builds the round data and shuffled ball order, creates every player's cards, draws balls
 * on a timer and rules on bingo claims, while other clients mirror that state from RPCs.
 * Non-master calls to buy cards or fetch round data are forwarded to the master, whose answers are
 * broadcast, mostly buffered so late joiners catch up. Update drives a state machine on the master
 * from WaitForMorePlayers through InProgress to Finished, with ElapsedTime counting up from a
 * negative countdown. At the end each client pays out its own player by finishing position, posts
 * GameSparks events and shows the game over UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ExitGames.Client.Photon;
using GameSparks.Api.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ValviTix;
using ValviTix.Bingo;
using ValviTix.Bingo.BingoData;

public class BingoOnlineGameController : Photon.MonoBehaviour, IBingoGameController
{
    /// <summary>
    /// Both clocks start at -20 and are only exchanged through OnPhotonSerializeView. Round timing
    /// logic reads RoundData.ElapsedTime instead, where a negative value means seconds still left
    /// in the pre-round countdown.
    /// </summary>
    private float countdownTime = -20;
    private float elapsedTime = -20;
    /// <summary>
    /// Totals of cards and of distinct buying players. The master increments them in
    /// PlayerBuysCards, and OnUpdatePayout overwrites them on every client.
    /// </summary>
    private int totalCards;
    private int totalPlayers;
    private int remainingPlayers;
    private int bingoesCount;
    /// <summary>
    /// Streamed to observers, but claim capping uses RoundSettings.MaxBingos, which OnUpdatePayout
    /// sets to half the card count.
    /// </summary>
    private int maxBingos = 20;
    public bool isOnline = true;
    /// <summary>
    /// PhotonNetwork.time when the master initialized the round, passed on to every client through
    /// OnRoundInitialized.
    /// </summary>
    private float photonRoundStartTime;
    /// <summary>
    /// Static so the settings given to InitRound are there for OnRoundInitialized, which throws if
    /// they are still null when round data arrives.
    /// </summary>
    public static BingoRoundSettings RoundSettings;
    /// <summary>
    /// Seeded from RoundData.Seed on every client, but only the master draws from it, taking one
    /// Next() per created card, so card layouts depend on the order of purchases.
    /// </summary>
    public System.Random MainRandom;
    public UIBallRack RackUI;
    public AllDrawnNumbersPanel AllDrawnNumberUI;
    /// <summary>
    /// Compact card data of every player, appended in arrival order by OnPlayerCardsCreated.
    /// </summary>
    public List<BingoMinCardData> SyncedCardData = new List<BingoMinCardData>();
    /// <summary>
    /// Raised with the local player's cards; the entry fee is charged only when a handler is
    /// attached.
    /// </summary>
    public Action<List<BingoCardData>> OnMyCardsCreated;
    public BingoGameOverPanel GameOverPanel;
    public string lastSavedGame;
    public static BingoOnlineGameController SharedInstance;
    public BingoPlayerData myPlayerData;
    /// <summary>
    /// Player IDs that already received cards; the master uses it to reject a second purchase from
    /// the same player.
    /// </summary>
    public List<int> PlayersWhoBoughtCards = new List<int>();
    /// <summary>
    /// Each entry receives every drawn number through SetNumberAsDrawn; the list is emptied by
    /// Reset.
    /// </summary>
    public List<IBingoPlayerController> PlayerControllers = new List<IBingoPlayerController>();
    /// <summary>
    /// Coins charged for this round's cards. They are refunded if the player quits while waiting
    /// for opponents, then zeroed so the refund happens once.
    /// </summary>
    private int entryFeePaid;
    /// <summary>
    /// Set when the local player has won the per-card bingo cap on all cards; only the master's
    /// UpdateRoundState acts on it, by finishing the round.
    /// </summary>
    public bool PlayerWonMaxBingos;
    /// <summary>
    /// Guards HandleRoundFinished so the master, which reaches it every frame in the Finished
    /// state, pays out and shows results once.
    /// </summary>
    private bool handledGameOverEvent;
    /// <summary>
    /// Last whole countdown second broadcast. The master sends OnCountDown only when the rounded
    /// value changes, so roughly once a second.
    /// </summary>
    public int secondsToStartRound = 30;
    private bool initialLog;
    /// <summary>
    /// Keeps the no-opponents dialog from being opened again on every frame while it is showing.
    /// </summary>
    public bool isDecidingWhetherToWaitMore;
    public Action OnRoundStarting;

#region IPunSerializable functions
    /// <summary>
    /// Photon calls this for each observed update. Serialize by reference writes the field when
    /// sending and overwrites it when receiving, so both branches must list the same fields in the
    /// same order.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting) {
            stream.Serialize(ref countdownTime);
            stream.Serialize(ref elapsedTime);

            stream.Serialize(ref totalCards);
            stream.Serialize(ref totalPlayers);
            stream.Serialize(ref remainingPlayers);
            stream.Serialize(ref bingoesCount);
            stream.Serialize(ref maxBingos);
        } else {
            stream.Serialize(ref countdownTime);
            stream.Serialize(ref elapsedTime);

            stream.Serialize(ref totalCards);
            stream.Serialize(ref totalPlayers);
            stream.Serialize(ref remainingPlayers);
            stream.Serialize(ref bingoesCount);
            stream.Serialize(ref maxBingos);
        }
    }
#endregion

#region IBingoGameController Members
    /// <summary>
    /// Null until InitRound runs on the master or OnRoundInitialized runs elsewhere; per-frame work
    /// and the round start wait for it.
    /// </summary>
    public BingoRoundData RoundData { get; set; }
#endregion

	public bool IsAllDrawnNumbersPanelVisibled { get; set; }

    /// <summary>
    /// Registers this instance as the global controller and empties the card collection, so card
    /// IDs, which PlayerBuysCards takes from the collection count, restart at 0.
    /// </summary>
    private void Awake()
    {
        BingoOnlineGameController.SharedInstance = this;
        BingoGameManager.CurrentBingoGameController = this;
        BingoCardDataCollection.Clear();
    }

    void OnDestroy() 
    {
        // Clears the global reference only if no newer controller has replaced it.
        if (BingoGameManager.CurrentBingoGameController == this)
            BingoGameManager.CurrentBingoGameController = null;
    }

    private void Start()
    {
        if (AllDrawnNumberUI != null) AllDrawnNumberUI.Clear();
    }

    /// <summary>
    /// Does nothing until the client is in a room and has round data; from then on the master
    /// advances the round every frame.
    /// </summary>
    private void Update()
    {
        if (!PhotonNetwork.inRoom) {
            return;
        }

        // Logs the player, room and master flag once per controller.
        if (!initialLog) {
            initialLog = true;
            BingoPhotonDebugInfo.AppendDebugText(string.Format("\nPlayer:{0}, Room:{1}, IsMaster:{2}",
                PhotonNetwork.player.name, PhotonNetwork.room.name, PhotonNetwork.player.isMasterClient));
        }

        if (RoundData == null) {
            BingoPhotonDebugInfo.SetBallListText(string.Format("No round data, waiting... (time:{0})", Time.time));
            return;
        }

        UpdateRoundState();
    }

    /// <summary>
    /// Authority is whichever client Photon currently reports as master.
    /// </summary>
    private bool IsMainController {
        get { return PhotonNetwork.isMasterClient; }
    }

    /// <summary>
    /// State machine run by the master alone; other clients only follow the RPCs it sends.
    /// </summary>
    private void UpdateRoundState()
    {
        if (!IsMainController) return;

        if (RoundData == null) {
            return;
        }

        switch (RoundData.State) {
            case BingoGameState.WaitForMorePlayers:
                string list = string.Format("\n{0}/{1} Players: ", PhotonNetwork.room.playerCount, PhotonNetwork.room.maxPlayers);
                foreach (var player in PhotonNetwork.playerList) {
                    list += player.name + ", ";
                }
                BingoPhotonDebugInfo.SetPlayerListText(list);

                // Elapsed time rises from the negative countdown; for example, at -12.4 the
                // rounded number of seconds left is 12.
                RoundData.ElapsedTime += Time.deltaTime;
                int secondsLeft = Mathf.RoundToInt(-RoundData.ElapsedTime);
                if (secondsLeft != secondsToStartRound) {

                    secondsToStartRound = secondsLeft;
                    photonView.RPC("OnCountDown", PhotonTargets.Others, secondsLeft, RoundData.ElapsedTime);
                }

                // Once the countdown is over, a master with fewer than two players and solo play
                // off is asked whether to wait; otherwise the round starts.
                if (RoundData.ElapsedTime >= 0) {
                    if (PhotonNetwork.room.playerCount < 2 && !BingoGameManager.RoomSettings.allowPlayAlone) {
                        if (!isDecidingWhetherToWaitMore) {
                            isDecidingWhetherToWaitMore = true;
                            // ElapsedTime keeps increasing while the dialog is open. The first and
                            // third buttons restart the countdown at 15 seconds, and any other
                            // result refunds the fee and leaves the scene.
                            MessageBoxManager.ShowMessageBox("No Opponents",
                                "Looks like no one else join the room. Do you want to wait for 15 seconds more?", string.Empty, string.Empty,
                                new List<string> { "yes", "quit", "invite friend" }, (UnityEngine.UI.Button button, ZALRADEXMessageBoxResult result) => {
                                    if (result == ZALRADEXMessageBoxResult.CustomButton1) {
                                        // Setting secondsToStartRound to -15 makes it differ from
                                        // the rounded seconds left (15), so the next frame
                                        // broadcasts the new countdown.
                                        RoundData.ElapsedTime = -15;
                                        secondsToStartRound = -15;
                                        isDecidingWhetherToWaitMore = false;

                                        if (OnlineRoundCountdownPanel.SharedInstance != null) {
                                            OnlineRoundCountdownPanel.SharedInstance.Show();
                                        }
                                    } else if (result == ZALRADEXMessageBoxResult.CustomButton3) {
                                        RoundData.ElapsedTime = -15;
                                        secondsToStartRound = -15;
                                        isDecidingWhetherToWaitMore = false;

                                        if (OnlineRoundCountdownPanel.SharedInstance != null) {
                                            OnlineRoundCountdownPanel.SharedInstance.Show();
                                        }

                                        Utility.SendMail("Want to play online bingo with me?", string.Empty,
                                            "Hi there,\r\nI'm playing this really fun bingo game. Do you want to play with me? \r\nCheck it out at http://game-download.example/get \r\nCheers!");
									} else {
										// The refund and navigation happen only when a SceneBase
										// is found.
										var scene = FindObjectOfType<SceneBase>();
										if (scene != null) 
                                        {
                                            if (entryFeePaid > 0) {
                                                Debug.LogFormat("Refund entry fee to player. Coins:{0}", entryFeePaid);
                                                BingoPlayerWallet.SharedInstance.Add(Currency.Coin, entryFeePaid);
                                                entryFeePaid = 0;
                                            }
                                            scene.NavigateBack();
                                        }
									}
                                });
                        }
                    } else {
                        // Buffered through the server so players who join later also run the round
                        // start; switching the state here makes the next frame draw balls.
                        photonView.RPC("OnRoundStarted", PhotonTargets.AllBufferedViaServer, RoundData.ElapsedTime);

                        RoundData.State = BingoGameState.InProgress;
                    }
                }

                break;

            case BingoGameState.InProgress:
                // Balls are drawn against this clock. The master also finishes the round here once
                // its local player reaches the bingo cap.
                RoundData.ElapsedTime += Time.deltaTime;
                DrawBallIfNeeded();

                if (PlayerWonMaxBingos) {
                    HandleRoundFinished();
                }
                break;

            // This case calls HandleRoundFinished every frame, but its own guard lets it run once.
            case BingoGameState.Finished:
                HandleRoundFinished();
                break;
        }
    }

    /// <summary>
    /// Destroys the round's UI objects and clears the card collection and player controllers;
    /// RoundData and the purchase list are left as they are.
    /// </summary>
    public void Reset()
    {
        if (RackUI != null) {
            Destroy(RackUI.gameObject);
            RackUI = null;
        }

        if (AllDrawnNumberUI != null) {
            Destroy(AllDrawnNumberUI.gameObject);
            AllDrawnNumberUI = null;
        }

        if (GameOverPanel != null) {
            Destroy(GameOverPanel.gameObject);
            GameOverPanel = null;
        }

        BingoCardDataCollection.Clear();

        PlayerControllers.Clear();
    }

    #region Initialize Round
    /// <summary>
    /// Every client stores the settings, but only the master builds the round. The seed is the
    /// current UTC ticks cast to int, and ElapsedTime starts at minus the countdown, e.g. -30 for a
    /// 30-second countdown.
    /// </summary>
    public void InitRound(BingoRoundSettings settings)
    {
        RoundSettings = settings;

        if (!IsMainController) return;

        RoundData = new BingoRoundData();
        RoundData.Id = 0;
        RoundData.Settings = settings;
        RoundData.Players = new List<BingoPlayerData>();
        RoundData.Seed = (int)DateTime.UtcNow.Ticks;

        MainRandom = new System.Random(RoundData.Seed);
        RoundData.Balls = BingoEngine.CreateAndShuffleBalls(RoundData.Seed, 0, 74, 10);
        RoundData.StartDate = DateTime.UtcNow.Ticks;
        RoundData.ElapsedTime = -settings.CountdownTime;
        photonRoundStartTime = (float)PhotonNetwork.time;
        RoundData.State = BingoGameState.WaitForMorePlayers;
        // The first ball falls due DelayBeforeFirstBall seconds after the countdown reaches zero,
        // since both values use the same clock.
        RoundData.NextDrawTime = settings.DelayBeforeFirstBall;

		// Buffered through the server so clients joining later receive the same seed, ball order
		// and clock.
		photonView.RPC("OnRoundInitialized", PhotonTargets.AllBufferedViaServer,
			RoundData.Id,
			RoundData.Seed, 
			RoundData.Balls, RoundData.StartDate,
            RoundData.ElapsedTime, photonRoundStartTime, (int)RoundData.State);
    }

    /// <summary>
    /// Non-master callers forward the request to the master. The master answers only the requester,
    /// and does nothing for its own ID or when no round exists yet.
    /// </summary>
    [RPC]
    public void RequestRoundData(int playerid)
    {
        if (!IsMainController) {
            photonView.RPC("RequestRoundData", PhotonTargets.MasterClient, playerid);
        } else {

            if (playerid != PhotonNetwork.player.ID) {
                if (RoundData == null) {
                    return;
                }
                photonView.RPC("OnRoundInitialized", FindPlayerById(playerid),
                    RoundData.Id, 
                    RoundData.Seed, RoundData.Balls, RoundData.StartDate,
                    RoundData.ElapsedTime, photonRoundStartTime, (int)RoundData.State);
            }
        }
    }

    /// <summary>
    /// Only the first round data received is applied, so a buffered copy and a direct reply from
    /// RequestRoundData do not reset a running round. Throws when RoundSettings has not been set on
    /// this client.
    /// </summary>
    [RPC]
    public void OnRoundInitialized(int id, int seed, int[] balls, long startDate, float elapsedtime, float photonTime, int state)
    {
        if (RoundSettings == null)
            throw new ArgumentNullException("RoundSettings should not be null");

        if (RoundData == null) {
            RoundData = new BingoRoundData();
            RoundData.Id = id;
            RoundData.Settings = RoundSettings;
            RoundData.Players = new List<BingoPlayerData>();

            RoundData.Seed = seed;
            MainRandom = new System.Random(RoundData.Seed);

            // The ball order is copied so RoundData holds its own array.
            RoundData.Balls = new int[balls.Length];
            balls.CopyTo(RoundData.Balls, 0);

            RoundData.StartDate = startDate;
            RoundData.ElapsedTime = elapsedtime;
            photonRoundStartTime = photonTime;
            RoundData.State = (BingoGameState)state;
        }
    }

    [RPC]
    public void PlayerBuysCardsRPC(int playerId, int cardsCount, PhotonMessageInfo info)
    {
        PlayerBuysCards(playerId, cardsCount);
    }

    /// <summary>
    /// Non-masters forward the purchase to the master. The master accepts one purchase per player
    /// ID and gives each card the next collection index as its ID and a fresh MainRandom value. It
    /// then counts the buyer and cards, sends the cards and broadcasts the new payout table.
    /// </summary>
    public void PlayerBuysCards(int playerId, int cardsCount)
    {
        if (!IsMainController) {
            Debug.Log("Submitting buy cards commands to MasterClient...");

            photonView.RPC("PlayerBuysCardsRPC", PhotonTargets.MasterClient, playerId, cardsCount);
            return;
        }

        Debug.LogFormat("Player#{0} buying {1} card(s).", playerId, cardsCount);

        // A second purchase by the same player is dropped without any reply.
        if (PlayersWhoBoughtCards.Contains(playerId)) {
            Debug.LogWarningFormat("Player#{0} has already bought a card. Ignore this request.", playerId);
            return;
        }
        PlayersWhoBoughtCards.Add(playerId);

        List<BingoCardData> cards = new List<BingoCardData>();
        for (int i = 0; i < cardsCount; i++) {
            var card = BingoEngine.CreateCard(BingoCardDataCollection.Count, MainRandom.Next());

            cards.Add(card);
            BingoCardDataCollection.Add(card);
        }

        totalPlayers ++;
        totalCards += cards.Count;

        SendCardsInfoToPlayer(playerId, cards);
		
		photonView.RPC("OnUpdatePayout", PhotonTargets.All, totalPlayers, totalCards);
    }

    /// <summary>
    /// Sends the cards in compact JSON form to all clients, buffered, so every client learns every
    /// player's cards. If the buyer has left the room nothing is sent, though the totals have
    /// already been counted.
    /// </summary>
    public void SendCardsInfoToPlayer(int playerId, List<BingoCardData> cards)
    {
        var minCardsData = new List<BingoMinCardData>();
        foreach (var card in cards) {
            minCardsData.Add(BingoMinCardData.FromCardData(card));
        }
        
        var targetPlayer = FindPlayerById(playerId);
        if (targetPlayer != null) 
        {
            string json = JsonConvert.SerializeObject(minCardsData);

            Debug.LogFormat("Sending {0} card data to Player#{1}", minCardsData.Count, playerId);
            photonView.RPC("OnPlayerCardsCreated", PhotonTargets.AllBufferedViaServer, 
                playerId, targetPlayer.name, json);
        } 
        else 
        {
            Debug.LogWarningFormat("Can't find target player for new bingo cards. Player#{0}", playerId);
        }
    }

    /// <summary>
    /// Runs on every client for each player's purchase. The master reuses its existing card objects
    /// by ID so claims update the same instances, while others rebuild the cards and add them to
    /// their collection. The buyer raises OnMyCardsCreated and pays the fee; every other client
    /// records the buyer in RoundData.Players.
    /// </summary>
    [RPC]
    public void OnPlayerCardsCreated(int playerId, string playerName, string json, PhotonMessageInfo info)
    {
        Debug.LogFormat("Received cards data: for Player#{0}, Name:{1} \n {2}", playerId, playerName, json);

        // The master already recorded this player when accepting the purchase.
        if (!IsMainController)
            PlayersWhoBoughtCards.Add(playerId);

        var minCardsData = JsonConvert.DeserializeObject<List<BingoMinCardData>>(json); 
        SyncedCardData.AddRange(minCardsData);
        
        List<BingoCardData> cards = new List<BingoCardData>();
        foreach (var data in minCardsData) {
            var card = BingoCardData.FromMinData(data);
            if (IsMainController) {
                cards.Add(BingoCardDataCollection.Find(card.Id, false));
            } else {
                cards.Add(card);
                BingoCardDataCollection.Add(card);
            }
        }

        {
            if (PhotonNetwork.player.ID == playerId) {
                if (OnMyCardsCreated != null) {
                    OnMyCardsCreated(cards);

                    // The fee is EntryFee times myPlayerData.CardsCount, not the number of cards
                    // received; for example, 10 coins and 3 cards charge 30.
                    entryFeePaid = RoundData.Settings.EntryFee * myPlayerData.CardsCount;
                    BingoPlayerWallet.SharedInstance.Subtract(Currency.Coin, entryFeePaid);
                }
            } else {
                // Only remote buyers are added here, so this path never adds the local player to
                // its own RoundData.Players.
                RoundData.Players.Add(new BingoPlayerData()
                {
                    Id = playerId,
                    Name = playerName,
                    IsOnline = true,
                    Mode = BingoPlayerMode.Human,
                    Status = BingoPlayerStatus.Playing,
                    Earning = new Dictionary<Currency, int>(),
                    CardsCount = minCardsData.Count,
                    Wins = new List<BingoWinningInfo>(),
                    CardData  = JsonConvert.SerializeObject(cards)
                });
            }   
        }
	}

    /// <summary>
    /// Every client rebuilds the same payout table from the broadcast totals. The pot is twice the
    /// card revenue: 10 cards at 10 coins give a pot of 200, so first to third place earn 100, 50
    /// and 25 coins, and MaxBingos becomes 5.
    /// </summary>
    [RPC]
    public void OnUpdatePayout(int players, int cards)
    {
        totalPlayers = players;
        totalCards = cards;
        
		int cardCost = RoundSettings.EntryFee;
        int moneyPot = totalCards * cardCost * 2;

        int xp = RoundSettings.XPPerValidDaub;

        // Integer division rounds an odd count down; for example, 7 cards allow 3 bingos.
        RoundSettings.MaxBingos = totalCards / 2;
        RoundSettings.Payouts = new List<List<Payout>> {
            new List<Payout> { new Payout() { Amount = moneyPot / 2, Unit = Currency.Coin }, new Payout() { Amount = xp * 25, Unit = Currency.XP } },
            new List<Payout> { new Payout() { Amount = moneyPot / 4, Unit = Currency.Coin }, new Payout() { Amount = xp * 20, Unit = Currency.XP } },
            new List<Payout> { new Payout() { Amount = moneyPot / 8, Unit = Currency.Coin }, new Payout() { Amount = xp * 10, Unit = Currency.XP } }
        };

        // Places from the fourth up to MaxBingos get a flat amount, the larger of a sixteenth of
        // the pot and half a card. With a pot of 200 and a cost of 10 that is max(12, 5) = 12
        // coins. The first three tiers exist even when MaxBingos is below 3.
        int minMoney = Math.Max(moneyPot / 16, cardCost / 2);
        for (int i = 3; i < RoundSettings.MaxBingos; i++) {
            RoundSettings.Payouts.Add(new List<Payout>{ 
                new Payout() { Amount =  minMoney, Unit = Currency.Coin }, 
                new Payout() { Amount = xp * 5, Unit = Currency.XP } 
            });
        }
    }

    /// <summary>
    /// Linear search of the current room list; returns null once the player has left.
    /// </summary>
    PhotonPlayer FindPlayerById(int id)
    {
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++) {
            if (PhotonNetwork.playerList[i].ID == id) {
                return PhotonNetwork.playerList[i];
            }
        }

        return null;
    }
#endregion

#region Start Game

    /// <summary>
    /// Keeps non-master clients' countdown display and clock in step with the master.
    /// </summary>
    [RPC]
    public void OnCountDown(int seconds, float elapsedTime)
    {
        secondsToStartRound = seconds;
        if (RoundData != null)
            RoundData.ElapsedTime = elapsedTime;
    }

    /// <summary>
    /// Deferred until round data exists, because the start can arrive before this client has
    /// received OnRoundInitialized.
    /// </summary>
    [RPC]
    public void OnRoundStarted(float elapsedTime, PhotonMessageInfo messageInfo)
    {
        PerformAfterRoundInitialized(() => {
            OnRoundStartedHelper();
        });
    }

    /// <summary>
    /// Closes the room so no one joins after the start; a failure to close is only logged.
    /// </summary>
    private void OnRoundStartedHelper()
    {
        if (OnRoundStarting != null)
            OnRoundStarting();

        try {
            PhotonNetwork.room.open = false;
        } catch (Exception e) {
            Debug.LogError(e.ToString());
        }

        OnStartBingoGame();
    }

    /// <summary>
    /// Re-arms game over handling for the new round and tries a first draw; on non-master clients
    /// the draw returns at once.
    /// </summary>
    public void OnStartBingoGame()
    {
        handledGameOverEvent = false;
        RoundData.State = BingoGameState.InProgress;

        DrawBallIfNeeded();
    }
#endregion

#region Handle Ball Drawing
    //Draw new ball if needed
    public int DrawBallIfNeeded()
    {
        // Draws at most one ball per call once the clock passes NextDrawTime and returns its
        // number, or -1. When no ball may be drawn, the round is finished instead.
        if (!IsMainController) return -1;

        int newlyDrawnNumber = -1;
        if (RoundData.ElapsedTime >= RoundData.NextDrawTime) {
            if (CanDrawMoreBall()) {
                newlyDrawnNumber = DrawNextBall();
            } else {
                OnRoundFinished(RoundData.ElapsedTime, DateTime.UtcNow.Ticks);
            }
        }
        return newlyDrawnNumber;
    }

    public bool CanDrawMoreBall()
    {
        // False once the round leaves InProgress or every ball in the shuffled order has been
        // called.
        return RoundData.State == BingoGameState.InProgress && RoundData.NextBallIndex < RoundData.Balls.Length;
    }

    //Draw the next ball, broadcast it and return its number
    public int DrawNextBall()
    {
        // NextBallIndex is advanced not here but in OnBallCalled, which the RPC also runs on the
        // master. NextDrawTime is pushed back by BallCallSpeed right away so the same ball is not
        // due again.
        ThrowIfNotMainController("Only main controller can draw next ball.");

        if (RoundData.NextBallIndex >= RoundData.Balls.Length) {
            throw new Exception("Try to draw more balls that initialized.");
        }

        var ball = RoundData.Balls[RoundData.NextBallIndex];
        RoundData.NextDrawTime += RoundData.Settings.BallCallSpeed;

        // Only the last ball is buffered, so a late joiner receives its index and catches up on
        // all earlier balls through OnBallCalled.
        if (RoundData.NextBallIndex == RoundData.Balls.Length - 1) {
            photonView.RPC("OnBallCalled", PhotonTargets.AllBufferedViaServer,
               RoundData.NextBallIndex, RoundData.ElapsedTime, RoundData.NextDrawTime);
        } else {
            photonView.RPC("OnBallCalled", PhotonTargets.All,
                RoundData.NextBallIndex, RoundData.ElapsedTime, RoundData.NextDrawTime);
        }
        return ball;
    }

    [RPC]
    public void OnBallCalled(int currentIndex, float elapsedTime, float nextDrawTime)
    {
        // Calls that arrive before round data are dropped; the catch-up loop of a later call
        // covers those balls.
        if (RoundData == null) return;

        RoundData.ElapsedTime = elapsedTime;
        var ball = RoundData.Balls[currentIndex];
        // Balls between the local next index and the called one were missed, e.g. after joining
        // late. With a local next index of 3 and a call for 6, balls 3, 4 and 5 are added
        // silently, then 6 with sound, and the next index becomes 7.
        for (int i = RoundData.NextBallIndex; i < currentIndex; i++) {
            var missedBall = RoundData.Balls[i];
            AddBallUI(missedBall, false);
            for (int j = 0; j < PlayerControllers.Count; j++) {
                PlayerControllers[j].SetNumberAsDrawn(missedBall);
            }
        }
        AddBallUI(ball);
        RoundData.NextBallIndex = currentIndex + 1;
        RoundData.NextDrawTime = nextDrawTime;

        for (int i = 0; i < PlayerControllers.Count; i++) {
            PlayerControllers[i].SetNumberAsDrawn(ball);
        }
    }

    /// <summary>
    /// Sound names use number + 1, so ball values count from 0: value 0 plays B1, 15 plays I16 and
    /// 74 plays O75.
    /// </summary>
    public void AddBallUI(int number, bool playSound = true)
    {
        if (RackUI != null) {
            RackUI.AddBall(number);
        }

        if (AllDrawnNumberUI != null) {
            AllDrawnNumberUI.AddNumber(number);
        }

        if (playSound)
            MasterAudio.PlaySound(GetSoundName(number + 1), GetAnnouncerVolume());
    }

    /// <summary>
    /// Replays the first count balls to the UI and player controllers, each with its sound;
    /// NextBallIndex is not changed.
    /// </summary>
    public void AddUIForAllPreviouslyDrawnBalls(int count)
    {
        for (int i = 0; i < count; i++) {
            var ball = RoundData.Balls[i];
            AddBallUI(ball);

            for (int j = 0; j < PlayerControllers.Count; j++) {
                PlayerControllers[j].SetNumberAsDrawn(ball);
            }
        }
    }

    private string GetSoundName(int number)
    {   
        if (number > 60) return string.Format(CultureInfo.InvariantCulture, "O{0}", number);
        if (number > 45) return string.Format(CultureInfo.InvariantCulture, "G{0}", number);
        if (number > 30) return string.Format(CultureInfo.InvariantCulture, "N{0}", number);
        if (number > 15) return string.Format(CultureInfo.InvariantCulture, "I{0}", number);
        return string.Format(CultureInfo.InvariantCulture, "B{0}", number);
    }

    public float GetAnnouncerVolume()
    {
        return MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume ("BingoAnnouncer", 1f);
    }
#endregion

#region Game Finishing Handling

    /// <summary>
    /// A local bingo claim waiting for the master's answer. index is its position in
    /// bingoClaimRequests and is echoed back in the response to find it; processed stops a second
    /// answer from being applied.
    /// </summary>
    private class RemoteBingoValidationInfo
    {
        public int index { get; set; }
        public float requestTime { get; set; }
        public BingoPlayerData playerData { get; set; }
        public BingoCardData cardData { get; set; }
        public BingoPatternInfo winningPattern { get; set; }
        public Action<BingoResult> onRequestCompleted { get; set; }
        public bool processed { get; set; }
    }
    
    private List<RemoteBingoValidationInfo> bingoClaimRequests = new List<RemoteBingoValidationInfo>();

    /// <summary>
    /// Rejects a pattern already won on this card without contacting the master. Otherwise stores
    /// the claim and sends it with the local Photon player ID and the claim time.
    /// </summary>
    public void PlayerCallsBingo(BingoPlayerData playerData, BingoCardData cardData, BingoPatternInfo info,
        Action<BingoResult> OnCompleted)
    {
        if (cardData.Bingos == null) {
            cardData.Bingos = new List<WinningPattern>();
        }

        if (cardData.Bingos.Contains(info.Pattern)) {
            OnCompleted(new BingoResult() {
                CardData = cardData,
                Code = BingoResultCode.ErrorCalledBingoOnSamePattern,
                PlayerData = playerData,
                WinningInfo = null
            });
            return;
        }

        var req = new RemoteBingoValidationInfo() {
            index = bingoClaimRequests.Count,
            requestTime = RoundData.ElapsedTime,
            playerData = playerData,
            cardData = cardData,
            winningPattern = info,
            onRequestCompleted = OnCompleted
        };
        bingoClaimRequests.Add(req);

        photonView.RPC("OnPlayerClaimsBingo", PhotonTargets.MasterClient,
            PhotonNetwork.player.ID, cardData.Id, (int)info.Pattern, req.index, req.requestTime);
    }

    /// <summary>
    /// Master only. Claims are accepted in arrival order, each taking the next finishing position,
    /// until the number of winners reaches MaxBingos. The result goes to all clients so opponents
    /// see the bingo and mirror the winner list.
    /// </summary>
    [RPC]
    public void OnPlayerClaimsBingo(int playerId, int cardId, int pattern, int requestIndex, float requestTime)
    {
        if (!IsMainController) return;

        var targetPlayer = FindPlayerById(playerId);

		// With the cap already reached, the answer carries MaxBingosReached and puts MaxBingos in
		// place of a finishing position.
		if (RoundData.Winners.Count >= RoundData.Settings.MaxBingos)
		{
			photonView.RPC("OnPlayerBingoClaimResponse", PhotonTargets.All, 
			               playerId, cardId, pattern, requestIndex, 
			               requestTime, RoundData.ElapsedTime,
			               (int)BingoResultCode.MaxBingosReached, RoundData.Settings.MaxBingos, 
                           targetPlayer.name);
			return;
		}

        BingoWinningInfo info = new BingoWinningInfo() {
            PlayerId = playerId,
            CardId = cardId,
            Pattern = (WinningPattern)pattern,
            FinishingPosition = RoundData.Winners.Count,
            ElapsedTime = RoundData.ElapsedTime,
            WinningNumber = -1
        };

        // Without player data the claim is logged and dropped, and the claimant gets no response.
        var playerData = RoundData.Players.Find(p => p.Id == playerId);

        if (playerData == null) {
            Debug.LogErrorFormat("MasterClient cannot find PlayerData for player#{0}.", playerId);
            return;
        }
        playerData.Wins.Add(info);

        var cardData = BingoCardDataCollection.Find(cardId, false);
        cardData.Bingos.Add(info.Pattern);

        RoundData.Winners.Add(info);
        photonView.RPC("OnPlayerBingoClaimResponse", PhotonTargets.All, 
            playerId, cardId, pattern, requestIndex, 
            requestTime, info.ElapsedTime, 
            (int)BingoResultCode.Valid, info.FinishingPosition, targetPlayer.name);

        // The claim that fills the last place also ends the round.
        if (RoundData.Settings.MaxBingos <= RoundData.Winners.Count) {
            OnRoundFinished(RoundData.ElapsedTime, DateTime.UtcNow.Ticks);
        }
    }

    /// <summary>
    /// Opponents show the ordinal place and, if they are not the master, append the win to their
    /// own records. The claimant resolves its pending request, updates its records unless it is the
    /// master, updates statistics and completes the callback.
    /// </summary>
    [RPC]
    public void OnPlayerBingoClaimResponse(int playerId, int cardId, int pattern, 
        int requestIndex, float requestTime, float bingoElapsedTime, 
        int bingoResultCode, int finishingPosition, string playerName)
    {
        var code = (BingoResultCode)bingoResultCode;
        if (PhotonNetwork.player.ID != playerId) {
            
            if (code == BingoResultCode.Valid) {
                string msg = "A player got {0} bingo!";
                
                var finishOrdStr = "a";
				// The ordinal suffix comes from the one-based place, with 11 to 13 taking th:
				// position 0 shows 1st, 11 shows 12th and 21 shows 22nd.
				var place = finishingPosition + 1;
				if (place % 100 >= 11 && place % 100 <= 13) {
					finishOrdStr = place + "th";
				} else if (place % 10 == 1) {
					finishOrdStr = place + "st";
				} else if (place % 10 == 2) {
					finishOrdStr = place + "nd";
				} else if (place % 10 == 3) {
					finishOrdStr = place + "rd";
				} else {
					finishOrdStr = place + "th";
				}
				
				msg = string.Format(msg, finishOrdStr);
				OpponentBingosIndicator.ShowOnlineIndicator(msg, 1.5f);

                if (!IsMainController) {
                    // Winners must arrive in finishing order, since the list index is the place
                    // used for payouts.
                    if (RoundData.Winners.Count != finishingPosition) {
                        throw new InvalidOperationException(string.Format(
                            "Received winning info in invalid order. Local winners count:{0}, finishing pos:{1}.",
                            RoundData.Winners.Count, finishingPosition));
                    }

                    var info = new BingoWinningInfo() {
                        PlayerId = playerId,
                        CardId = cardId,
                        Pattern = (WinningPattern)pattern,
                        FinishingPosition = finishingPosition,
                        ElapsedTime = bingoElapsedTime,
                        WinningNumber = -1
                    };
                    
                    RoundData.Winners.Add(info);

                    var cardData = BingoCardDataCollection.Find(cardId, false);
                    cardData.Bingos.Add(info.Pattern);

                    var playerData = RoundData.Players.Find(p => p.Id == playerId);
                    if (playerData == null) {
                        throw new InvalidOperationException(string.Format("Cannot find PlayerData for player#{0}.", playerId));
                    }
                    playerData.Wins.Add(info);
                }
            }

            return;
        }

        // This is the local request of a player claiming bingo. Here we should update local player data.

        if (bingoClaimRequests.Count <= requestIndex) {
            throw new InvalidOperationException("The bingo request response index doesn't match the request list.");
        }

        // The response is matched to its request by index; an index beyond the list, or a request
        // already processed, throws.
        var req = bingoClaimRequests[requestIndex];
        if (req.processed) {
            throw new InvalidOperationException("The bingo request already been processed.");
        }
        req.processed = true;

        // Rejected claims complete with the master's code and no winning info.
        if (code != BingoResultCode.Valid) {
            req.onRequestCompleted(new BingoResult() {
                CardData = req.cardData,
                Code = code,
                PlayerData = req.playerData,
                WinningInfo = null
            });

            return;
        }

        var winningInfo = new BingoWinningInfo {
            PlayerId = playerId,
            CardId = cardId,
            Pattern = (WinningPattern)pattern,
            FinishingPosition = finishingPosition,
            ElapsedTime = bingoElapsedTime,
            WinningNumber = -1
        };

        if (!IsMainController) {
            // Master client doesn't need local data update. It already got updated when it received the request.

            if (RoundData.Winners.Count != finishingPosition) {
                // An out-of-order answer is logged and returns without calling the callback, with
                // the request already marked processed.
                Debug.LogErrorFormat("Received winning info in invalid order. Local winners count:{0}, finishing pos:{1}.",
                    RoundData.Winners.Count, finishingPosition);

                return;
            }

            req.cardData.Bingos.Add(req.winningPattern.Pattern);
            req.playerData.Wins.Add(winningInfo);
            RoundData.Winners.Add(winningInfo);
        }

        // Statistics count only claims for the local player's own data; places past third add only
        // to the bingo totals.
        if (req.playerData.Id == myPlayerData.Id) {
            var time = DateTime.UtcNow;
            var stats = BingoPlayerStatistics.SharedInstance;
            switch (winningInfo.FinishingPosition) {
                case 0:
                    stats.Add(PlayerStat.FirstPlaceFinished, 1);
                    stats.Add(PlayerStat.OnlineFirstPlaceFinished, 1);
                    break;
                case 1:
                    stats.Add(PlayerStat.SecondPlaceFinished, 1);
                    stats.Add(PlayerStat.OnlineSecondPlaceFinished, 1);
                    break;
                case 2:
                    stats.Add(PlayerStat.ThirdPlaceFinished, 1);
                    stats.Add(PlayerStat.OnlineThirdPlaceFinished, 1);
                    break;
            }
            stats.Add(PlayerStat.Bingoed, 1);
            stats.Add(PlayerStat.OnlineBingoed, 1);
            if (!stats.IsStatExists(PlayerStat.FirstBingoedDate))
                stats.SetDate(PlayerStat.FirstBingoedDate, time);
            stats.SetDate(PlayerStat.LastBingoedDate, time);

            // For example, 2 cards with at most 3 bingos each set the flag on the sixth win.
            if (myPlayerData.Wins.Count == myPlayerData.CardsCount * BingoGameManager.RoomSettings.maxBingosPerCard) {
                PlayerWonMaxBingos = true;
            }
        }

        req.onRequestCompleted(new BingoResult() {
            CardData = req.cardData,
            Code = BingoResultCode.Valid,
            PlayerData = req.playerData,
            WinningInfo = winningInfo
        });
    }

    /// <summary>
    /// The master marks the round finished, relays it to the others buffered for late joiners, and
    /// reaches HandleRoundFinished through its Finished state on the next frame. Other clients take
    /// the master's clock and handle the finish at once.
    /// </summary>
    [RPC]
    public void OnRoundFinished(float elapsedTime, long endDateUTCTicks)
    {
        Debug.LogFormat("OnRoundFinished: playerName:{0}, ID:{1}", PhotonNetwork.player.name, PhotonNetwork.player.ID);
        
        RoundData.State = BingoGameState.Finished;
        RoundData.EndDate = endDateUTCTicks;

        if (IsMainController) {
            photonView.RPC("OnRoundFinished", PhotonTargets.OthersBuffered, RoundData.ElapsedTime, endDateUTCTicks);
        } else {
            RoundData.ElapsedTime = elapsedTime;

            HandleRoundFinished();
        }
    }

    /// <summary>
    /// Runs once per round. It posts the win count and all-time XP to GameSparks when the service
    /// is available and authenticated, credits the local player for each place they hold and shows
    /// the result.
    /// </summary>
    private void HandleRoundFinished()
    {
        if (!handledGameOverEvent) {
            handledGameOverEvent = true;

            if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated) {
                // Win events are sent only when at least one player is recorded and the local
                // player has at least one win.
                if (RoundData.Players.Count > 0) {
                    if (myPlayerData.Wins.Count > 0) {
                        new LogEventRequest_BINGO()
                            .Set_BINGO(myPlayerData.Wins.Count)
                            .Send((response) =>
                            {
                                try {
                                    if (response.HasErrors) {
                                        Debug.LogWarning("Failed to post score.");
                                    } else {
                                        Debug.Log("Bingo(s) logged.");
                                    }
                                } catch (Exception) {
                                    Debug.LogWarning("Failed to post score.");
                                }
                            }, 10);
                        
                        new LogEventRequest_ONLINEBINGO()
                          .Set_BINGO(myPlayerData.Wins.Count)
                          .Send((response) =>
                          {
                              try {
                                  if (response.HasErrors) {
                                      Debug.LogWarning("Failed to post score.");
                                  } else {
                                      Debug.Log("Online Bingo(s) logged.");
                                  }
                              } catch (Exception) {
                                  Debug.LogWarning("Failed to post score.");
                              }
                          }, 10);
                    }
                }
            }

            var earnings = new Dictionary<Currency, int>();
            // The winner index equals the finishing position, so it selects that place's payout
            // tier. Winning first and third with a 6-card, 10-coin pot earns 60 + 15 coins, plus
            // 25 + 10 times the XP per daub.
            for (int i = 0; i < RoundData.Winners.Count; i++) {
                var winner = RoundData.Winners[i];
                if (winner.PlayerId == myPlayerData.Id) {
                    var payouts = RoundData.Settings.Payouts[i];

                    foreach (var payout in payouts) {
                        if (!earnings.ContainsKey(payout.Unit)) {
                            earnings.Add(payout.Unit, payout.Amount);
                        } else {
                            earnings[payout.Unit] += payout.Amount;
                        }

                        BingoPlayerWallet.SharedInstance.Add(payout.Unit, payout.Amount);
                        myPlayerData.RecordEarning(payout.Unit, payout.Amount);

                        Debug.Log("## Player earned " + payout.Amount + " " + payout.Unit);
                    }
                }
            }

            // The XP shown is the player's recorded total from RecordEarning, while the coin line
            // uses only this round's payouts.
            int xp = myPlayerData.Earning.ContainsKey(Currency.XP) ? myPlayerData.Earning[Currency.XP] : 0;

            string messages = string.Format("XP :{0}", xp);
            if (earnings.ContainsKey(Currency.Coin)) {
                messages += string.Format("\nCoins : {0}", earnings[Currency.Coin]);
            }

            // save stats
            foreach (var earning in earnings) {
                BingoPlayerStatistics.SharedInstance.UpdateStatForCurrencyEarned(earning.Key, earning.Value);
            }
            
            if (GameSparks.Core.GS.Available && GameSparks.Core.GS.Authenticated) {    
                new LogEventRequest_TOTALXP()
                    .Set_XP(BingoPlayerStatistics.SharedInstance.GetStat(PlayerStat.XPEarned, 0))
                    .Send((response) => {
                        try {
                            if (response.HasErrors) {
                                Debug.LogWarning("Failed to post all-time XP score.");
                            } else {
                                Debug.Log("All-time XP logged.");
                            }
                        } catch (Exception) {
                            Debug.LogWarning("Failed to post all-time XP score.");
                        }
                    }, 10);
            }

            var coins = myPlayerData.Earning.ContainsKey(Currency.Coin) ? myPlayerData.Earning[Currency.Coin] : 0;

            ReviewManager.IncrementEventOccuranceCount(ReviewManager.CommonEvents.SessionEnd, true);

			// Falls back to a message box when no game over panel is assigned.
			if (GameOverPanel != null) {
                GameOverPanel.SetRoundResult(myPlayerData.Wins.Count, xp, coins);
                GameOverPanel.Show();
            } else {
                MessageBoxManager.ShowMessageBox("GAME OVER!!!", string.Format("BINGO : {0}", myPlayerData.Wins.Count), messages, 
                    "Thanks for playing", (UnityEngine.UI.Button bttn, ZALRADEXMessageBoxResult res) => {
                    });
            }
        }
    }

    private void OnShowBallsListButtonClicked(GUIButton button)
    {
        ShowAllDrawnNumbersPanel();
    }
#endregion

    /// <summary>
    /// Shows the number panel, then slides the first BingoPlayerController's card and the rack to
    /// their new positions over 0.5 seconds; the rack moves even when there is no panel.
    /// </summary>
    public void ShowAllDrawnNumbersPanel()
    {
        IsAllDrawnNumbersPanelVisibled = true;

        if (AllDrawnNumberUI != null) {
            AllDrawnNumberUI.Show();

            BingoPlayerController player = null;
            for (int i = 0; i < PlayerControllers.Count; i++) {
                if (PlayerControllers[i] is BingoPlayerController)
                {
                    player = PlayerControllers[i] as BingoPlayerController;
                    break;
                }
            }


            if (player != null) {
                player.UpdateCardPosition(true,0.5f);
            }
        }

        if (RackUI != null) {
            RackUI.UpdateRackPosition(true, 0.5f);
        }
    }

    /// <summary>
    /// Same repositioning as ShowAllDrawnNumbersPanel, but with the panel hidden and the flag
    /// cleared.
    /// </summary>
    public void HideAllDrawnNumbersPanel()
    {
        IsAllDrawnNumbersPanelVisibled = false;

        if (AllDrawnNumberUI != null) {
            AllDrawnNumberUI.Hide();

            BingoPlayerController player = null;
            for (int i = 0; i < PlayerControllers.Count; i++) {
                if (PlayerControllers[i] is BingoPlayerController)
                {
                    player = PlayerControllers[i] as BingoPlayerController;
                    break;
                }
            }

            if (player != null) {
                player.UpdateCardPosition(true,0.5f);
            }
        }

        if (RackUI != null) {
            RackUI.UpdateRackPosition(true, 0.5f);
        }
    }

    private void ThrowIfNotMainController(string text)
    {
        if (!IsMainController)
            throw new InvalidOperationException(text);
    }

    #region Run In Coroutine
    /// <summary>
    /// Waits at the end of each frame until RoundData is set, then runs the action. As a coroutine
    /// of this component, it stops if the object is destroyed or its GameObject deactivated.
    /// </summary>
    private void PerformAfterRoundInitialized(System.Action action)
    {
        StartCoroutine(PerformAfterRoundInitializedCoro(action));
    }

    private IEnumerator PerformAfterRoundInitializedCoro(System.Action action)
    {
        while (RoundData == null) {
            yield return new WaitForEndOfFrame();
        }
        action();
    }
    
    #endregion
}
