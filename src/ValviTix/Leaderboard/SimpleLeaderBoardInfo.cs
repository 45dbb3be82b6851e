using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using ValviTix;
using Debug = UnityEngine.Debug;
namespace ValviTix.Leaderboard
{
    /// <summary>
    /// The class that fetched leader board entries.
    /// </summary>
    public class SimpleLeaderBoardInfo
    {
        /// <summary>
        /// The public constructor lets Json.NET build this type from service responses and the
        /// local cache.
        /// </summary>
        public SimpleLeaderBoardInfo() { }
        /// <summary>
        /// Get or sets the leader board header for fetching leader board data.
        /// </summary>
        public ExtendedLeaderBoardHeader BoardInfo { get; set; }
        /// <summary>
        /// Get or sets the leader board body that includes all leader board entries.
        /// </summary>
        public SimpleLeaderBoardData[] BoardData { get; set; }
    } // End of class SimpleLeaderBoardInfo

    /// <summary>
    /// Wraps a board with its UTC fetch time so the cache age can be checked.
    /// </summary>
    public class SimpleLeaderboardCacheInfo
    {
        public SimpleLeaderboardCacheInfo() { }
        public SimpleLeaderBoardInfo BoardInfo { get; set; }
        public DateTime FetchedTimestamp { get; set; }
    }
}
