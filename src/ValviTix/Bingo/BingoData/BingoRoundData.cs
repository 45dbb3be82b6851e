/*
 * Plain data for a round: the settings it runs under, its players and winners, the pre-shuffled
 * ball order with a draw cursor, and the timing that the game controller advances each frame.
 */
using System.Collections.Generic;

namespace ValviTix.Bingo.BingoData
{
	public class Payout
	{
		public Payout()
		{
		}

		public Currency Unit { get; set; }

		public int Amount { get; set; }
	}

	public class BingoRoundSettings
	{
		public BingoRoundSettings()
		{
		}

		public bool IsLocalGame { get; set; }

		public int EntryFee { get; set; }

		public List<BingoPlayerMode> LocalOpponentModes { get; set; }

		public int PlayerCardsCount { get; set; }

		public float CountdownTime { get; set; }

		public float DelayBeforeFirstBall { get; set; }

		/// <summary>
		/// Seconds added to NextDrawTime after each ball is drawn.
		/// </summary>
		public float BallCallSpeed { get; set; }

		public int XPPerValidDaub { get; set; }

		public float PenaltyTime { get; set; }

		public int MaxPlayers { get; set; }

		/// <summary>
		/// The round finishes as soon as Winners holds this many entries.
		/// </summary>
		public int MaxBingos { get; set; }

		/// <summary>
		/// Indexed by finishing position: the winner at Winners[i] is paid every item in
		/// Payouts[i].
		/// </summary>
		public List<List<Payout>> Payouts { get; set; }

		public List<CellBonusType> AllowedBonusTypes { get; set; }

		public int MaxBingosPerCard { get; set; }

		public bool AllowPlayAlone { get; set; }
	}

	public class BingoRoundData
	{
		public BingoRoundData()
		{
			Players = new List<BingoPlayerData>();
			Winners = new List<BingoWinningInfo>();
		}

		public int Id { get; set; }

		public int Seed { get; set; }

		public long StartDate { get; set; }

		/// <summary>
		/// Set to DateTime.UtcNow.Ticks when the last allowed bingo is called.
		/// </summary>
		public long EndDate { get; set; }

		public float ElapsedTime { get; set; }

		public float NextDrawTime { get; set; }

		public BingoRoundSettings Settings { get; set; }

		public List<BingoPlayerData> Players { get; set; }

		public List<BingoWinningInfo> Winners { get; set; }

		public BingoGameState State { get; set; }

		public int[] Balls { get; set; }

		/// <summary>
		/// Index into Balls of the next ball to draw; it equals Balls.Length once all balls are
		/// drawn.
		/// </summary>
		public int NextBallIndex { get; set; }
	}

	public class BingoOnlineRoomSettingsData
	{
		public bool autoDaub;
		public bool allowPlayAlone;

		public int entryFeePerCard = 5;
		public int maxCardsPerPlayer = 4;
		public int maxPlayers = 20;
		public float ballCallingInterval = 4;
		public int maxBingosPerCard = 1;
		public int xpPerDaub = 1;
		public int xpPerBingo = 100;
		public int minimumXP = 100;
		public float waitTimeBeforeGameStart = 15;
		public string bingoRoomType = "BingRoom-5-4-20-4";
	}
}
