using System;
using Newtonsoft.Json;

using Debug = UnityEngine.Debug;

namespace ValviTix.Leaderboard
{
    /// <summary>
    /// Class that holds header information for a leader board.
    /// </summary>
    public class LeaderBoardHeader
    {

        /// <summary>
        /// The constructor is private, so instances come only from the factory methods and from
        /// Json.NET, which the attribute lets use it.
        /// </summary>
        [JsonConstructor]
        private LeaderBoardHeader() { }

        /// <summary>
        /// Get or sets the game identifier for this leader board.
        /// </summary>
        public Guid AppId { get; set; }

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
        public RankKind RankKind { get; set; }

        /// <summary>
        /// Gets or sets the leader board starting rank.
        /// </summary>
        public int BeginRank { get; set; }

        /// <summary>
        /// Gets or sets the leader board ending rank.
        /// </summary>
        public int EndRank { get; set; }

        /// <summary>
        /// Create a leader board header from given information.
        /// </summary>
        /// <param name="appId">The game identifier for this leader board.</param>
        /// <param name="periodKind">The period kind that defines this leader board.</param>
        /// <param name="periodStartTime">The start time for this leader board.</param>
        /// <returns>The created leader board header.</returns>
        public static LeaderBoardHeader CreateLeaderBoardHeader(Guid appId, PeriodKind periodKind, DateTime periodStartTime)
        {
            return new LeaderBoardHeader { AppId = appId, PeriodKind = periodKind, PeriodStartTime = periodStartTime};
        }

        /// <summary>
        /// Create a leader board header from given information.
        /// </summary>
        /// <param name="appId">The game identifier for this leader board.</param>
        /// <param name="periodKind">The period kind that defines this leader board.</param>
        /// <param name="periodStartTime">The start time for this leader board.</param>
        /// <param name="rankKind">The rank kind that defines this leader board(settings).</param>
        /// <param name="beginRank">The starting rank for this leader board.</param>
        /// <param name="endRank">The ending rank for the leader board.</param>
        /// <returns>The created leader board header.</returns>
        public static LeaderBoardHeader CreateLeaderBoardHeader(Guid appId, PeriodKind periodKind, DateTime periodStartTime, RankKind rankKind, int beginRank, int endRank)
        {
            return new LeaderBoardHeader
            {
                AppId = appId, PeriodKind = periodKind, PeriodStartTime = periodStartTime,
                RankKind = rankKind, BeginRank = beginRank, EndRank = endRank
            };
        }

        /// <summary>
        /// Clone this leader board header.
        /// </summary>
        /// <returns>The leader board header that has been cloned from this one.</returns>
        public LeaderBoardHeader Clone()
        {
            // Copies all six fields into a new header.
            return CreateLeaderBoardHeader(AppId, this.PeriodKind, PeriodStartTime, this.RankKind, BeginRank, EndRank);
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
    } // End of class LeaderBoardHeader
}
