using System;

using Debug = UnityEngine.Debug;

namespace ValviTix.Leaderboard
{
    /// <summary>
    /// Class that holds header information for a leader board.
    /// </summary>
    public class ExtendedLeaderBoardHeader
    {
        /// <summary>
        /// A public parameterless constructor is needed for JSON deserialization.
        /// </summary>
        public ExtendedLeaderBoardHeader() { }

        /// <summary>
        /// Get or sets the game identifier for this leader board.
        /// </summary>
        public Guid AppId { get; set; }

        /// <summary>
        /// Game mode number that the board is filtered by.
        /// </summary>
        public int GameMode { get; set; }
        /// <summary>
        /// Get or sets the period kind that defines this leader board.
        /// </summary>
        public PeriodKind PeriodKind { get; set; }

        /// <summary>
        /// Get or sets the start time for this leader board.
        /// The range of valid score submission is [ (launch_time + start_time), 
        /// (submission_time + end_time) ].
        /// </summary>
        public DateTime PeriodStartTime { get; set; }

        /// <summary>
        /// Gets or sets the rank kind for this leader board.
        /// </summary>
        public SimpleRankKind RankKind { get; set; }

        /// <summary>
        /// Gets or sets the leader board starting rank.
        /// </summary>
        public int BeginRank { get; set; }

        /// <summary>
        /// Gets or sets the number of ranks in the leader board.
        /// </summary>
        public int RankCount { get; set; }

        /// <summary>
        /// Create a leader board header from given information.
        /// </summary>
        /// <param name="appId">The game identifier for this leader board.</param>
        /// <param name="gameMode">The game mode for this leader board.</param>
        /// <param name="periodKind">The period kind that defines this leader board.</param>
        /// <param name="periodStartTime">The start time for this leader board.</param>
        /// <returns>The created leader board header.</returns>
        public static ExtendedLeaderBoardHeader CreateExtendedLeaderBoardHeader(Guid appId, int gameMode, PeriodKind periodKind, DateTime periodStartTime)
        {
            // Rank kind, begin rank and rank count are left at their defaults.
            return new ExtendedLeaderBoardHeader { AppId = appId, GameMode = gameMode, PeriodKind = periodKind, PeriodStartTime = periodStartTime };
        }

        /// <summary>
        /// Create a leader board header from given information.
        /// </summary>
        /// <param name="appId">The game identifier for this leader board.</param>
        /// <param name="gameMode">The game mode for this leader board.</param>
        /// <param name="periodKind">The period kind that defines this leader board.</param>
        /// <param name="periodStartTime">The start time for this leader board.</param>
        /// <param name="rankKind">The rank kind that defines this leader board(settings).</param>
        /// <param name="beginRank">The starting rank for this leader board.</param>
        /// <param name="rankCount">The number of ranks in the leader board.</param>
        /// <returns>The created leader board header.</returns>
        public static ExtendedLeaderBoardHeader CreateExtendedLeaderBoardHeader(Guid appId, int gameMode, PeriodKind periodKind, DateTime periodStartTime, SimpleRankKind rankKind, int beginRank, int rankCount)
        {
            return new ExtendedLeaderBoardHeader
            {
                AppId = appId,
                GameMode = gameMode,
                PeriodKind = periodKind,
                PeriodStartTime = periodStartTime,
                RankKind = rankKind,
                BeginRank = beginRank,
                RankCount = rankCount
            };
        }

        /// <summary>
        /// Clone this leader board header.
        /// </summary>
        /// <returns>The leader board header that has been cloned from this one.</returns>
        public ExtendedLeaderBoardHeader Clone()
        {
            // Copies all seven fields into a new header.
            return CreateExtendedLeaderBoardHeader(AppId, GameMode, this.PeriodKind, PeriodStartTime, this.RankKind, BeginRank, RankCount);
        }

        /// <summary>
        /// Always reports a fixed window, whatever the PeriodKind is.
        /// </summary>
        public bool IsMovingWindowPeriod()
        {
            return false;
        }

        public bool IsFixedWindowPeriod()
        {
            return true;
        }
    } // End of class ExtendedLeaderBoardHeader
}
