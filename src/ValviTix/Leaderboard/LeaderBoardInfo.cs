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
    public class LeaderBoardInfo
    {

        /// <summary>
        /// A public parameterless constructor is needed for JSON deserialization.
        /// </summary>
        public LeaderBoardInfo() { }

        /// <summary>
        /// Get or sets the leader board header for fetching leader board data.
        /// </summary>
        public LeaderBoardHeader BoardInfo { get; set; }

        /// <summary>
        /// Get or sets the leader board body that includes all leader board entries.
        /// </summary>
        public LeaderBoardData[] BoardData { get; set; }

        /// <summary>
        /// Get or sets the time that the leader board was last synchronized.
        /// </summary>
        public DateTime LastUpdateTime { get; set; }
    } // End of class LeaderBoardInfo
}
