using System.Runtime.CompilerServices;

using Debug = UnityEngine.Debug;

namespace ValviTix.Leaderboard
{
    /// <summary>
    /// The class that fetched leader board entries.
    /// </summary>
    public class CombinedSimpleLeaderBoardInfo
    {
        public CombinedSimpleLeaderBoardInfo() { }
        public int UserRank { get; set; }
        /// <summary>
        /// Gets or sets the leader board header for fetching leader board data.
        /// </summary>
        public ExtendedLeaderBoardHeader AbsoluteRankBoardInfo { get; set; }
        /// <summary>
        /// Header of the relative-rank board, matched with AbsoluteRankBoardInfo.
        /// </summary>
        public ExtendedLeaderBoardHeader RelativeRankBoardInfo { get; set; }
        /// <summary>
        /// Gets or sets the leader board body that includes all leader board entries.
        /// </summary>
        public SimpleLeaderBoardData[] CombinedBoardData { get; set; }
    } // End of class CombinedSimpleLeaderBoardInfo
}
