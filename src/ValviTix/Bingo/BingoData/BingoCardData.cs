using System.Collections.Generic;

namespace ValviTix.Bingo.BingoData
{
	/// <summary>
	/// A 5x5 card: its cells column by column (index = col * 5 + row) and the patterns it has won.
	/// </summary>
	public class BingoCardData
	{
		public BingoCardData()
		{
			Cells = new List<BingoCellData>();
			Bingos = new List<WinningPattern>();
		}

		public int Id { get; set; }

		public int Seed { get; set; }

		public long LastUpdate { get; set; }

		public List<BingoCellData> Cells { get; set; }

		public List<WinningPattern> Bingos { get; set; }

		/// <summary>
		/// The card is fully set by its id and seed, so that is all a player sends of it.
		/// </summary>
		public static BingoCardData FromMinData(BingoMinCardData data)
		{
			return BingoEngine.CreateCard(data.Id, data.Seed);
		}
	}

	public class BingoMinCardData
	{
		public int Id { get; set; }

		public int Seed { get; set; }

		public static BingoMinCardData FromCardData(BingoCardData card)
		{
			return new BingoMinCardData() { Id = card.Id, Seed = card.Seed };
		}
	}

	/// <summary>
	/// Every card of the online round, by id.
	/// </summary>
	public static class BingoCardDataCollection
	{
		private static readonly List<BingoCardData> cards = new List<BingoCardData>();

		public static int Count
		{
			get { return cards.Count; }
		}

		public static void Clear()
		{
			cards.Clear();
		}

		public static void Add(BingoCardData card)
		{
			cards.Add(card);
		}

		/// <summary>
		/// The card with that id, or null. Every caller passes false for the flag.
		/// </summary>
		public static BingoCardData Find(int id, bool createIfMissing)
		{
			return cards.Find(c => c.Id == id);
		}
	}

	public class BingoCellData
	{
		public int Number { get; set; }

		public CellBonusType BonusType { get; set; }

		public CellState State { get; set; }

		public int Version { get; set; }
	}

	[System.Flags]
	public enum CellState
	{
		None = 0,
		FreeDaub = 1,
		NumberCalled = 2,
		DaubedByPlayer = 4,
		AutoDaubed = 8,
		BonusClaimed = 16
	}

	public static class CellStateExtensions
	{
		public static bool IsDaubedByPlayer(this CellState state)
		{
			return (state & CellState.DaubedByPlayer) != 0;
		}

		public static bool IsDaubed(this CellState state)
		{
			return (state & (CellState.DaubedByPlayer | CellState.AutoDaubed)) != 0;
		}

		public static bool IsFreeDaub(this CellState state)
		{
			return (state & CellState.FreeDaub) != 0;
		}

		public static bool IsFreeCell(this CellState state)
		{
			return state.IsFreeDaub();
		}

		/// <summary>
		/// The free cell, or a daubed cell whose number has been called.
		/// </summary>
		public static bool IsValidDaub(this CellState state)
		{
			return state.IsFreeDaub() || (state.IsDaubed() && (state & CellState.NumberCalled) != 0);
		}
	}

	public enum CellBonusType
	{
		None
	}

	public enum WinningPattern
	{
		None,
		Row0,
		Row1,
		Row2,
		Row3,
		Row4,
		Column0,
		Column1,
		Column2,
		Column3,
		Column4,
		DiagonalTopLeftBottomRight,
		DiagonalBottomLeftTopRight,
		FourOutterCorners
	}

	public enum BingoValidationResult
	{
		Bingo,
		InvalidNumberDaubed,
		NoPatternMatched
	}

	public enum BingoResultCode
	{
		Valid,
		MaxBingosReached,
		ErrorCalledBingoOnSamePattern
	}

	public class BingoResult
	{
		public BingoCardData CardData { get; set; }

		public BingoResultCode Code { get; set; }

		public BingoPlayerData PlayerData { get; set; }

		public BingoWinningInfo WinningInfo { get; set; }
	}

	public class BingoWinningInfo
	{
		public int PlayerId { get; set; }

		public int CardId { get; set; }

		public WinningPattern Pattern { get; set; }

		/// <summary>
		/// 0 for the first winner.
		/// </summary>
		public int FinishingPosition { get; set; }

		public float ElapsedTime { get; set; }

		public int WinningNumber { get; set; }
	}

	/// <summary>
	/// The order matters: the setup screen steps to the next mode with +1.
	/// </summary>
	public enum BingoPlayerMode
	{
		Human = 0,
		Off = 1,
		AIEasy = 2,
		AIIntermediate = 3,
		AIExpert = 4,
		AILegendary = 5,
		AINoob,
		Unknown
	}

	public enum BingoPlayerStatus
	{
		WaitForGameStart,
		Playing
	}

	/// <summary>
	/// Ordered: a round goes from WaitForMorePlayers to InProgress to Finished.
	/// </summary>
	public enum BingoGameState
	{
		WaitForMorePlayers,
		InProgress,
		Finished
	}

	public enum Currency
	{
		Coin,
		XP,
		Ticket
	}

	public enum PlayerStat
	{
		XPEarned,
		CoinEarned,
		GamesPlayed,
		CardsPlayed,
		Bingoed,
		FirstPlaceFinished,
		SecondPlaceFinished,
		ThirdPlaceFinished,
		FirstPlayedDate,
		LastPlayedDate,
		FirstBingoedDate,
		LastBingoedDate,
		OnlineGamesPlayed,
		OnlineBingoed,
		OnlineFirstPlaceFinished,
		OnlineSecondPlaceFinished,
		OnlineThirdPlaceFinished
	}
}
