using System;
using System.IO.Compression;

namespace ValviTix.Leaderboard
{
    /// <summary>
    /// Class that holds a leader board entry.
    /// </summary>
    public class LeaderBoardData
    {

        /// <summary>
        /// A public parameterless constructor is needed for JSON deserialization.
        /// </summary>
        public LeaderBoardData() { }

        /// <summary>
        /// rank of player for given leaderboard
        /// </summary>
        public int Rank { get; set; }

        /// <summary>
        /// Game sparks player Id
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// The display name of player.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The count of games played in this period.
        /// </summary>
        public int GamesPlayed { get; set; }

        /// <summary>
        /// The count of games won in this period.
        /// </summary>
        public int GamesWon { get; set; }

        /// <summary>
        /// The count of games that had draw result in this period.
        /// </summary>
        public int GamesDraw { get; set; }

        /// <summary>
        /// The count of games lost in this period.
        /// </summary>
        public int GamesLost { get; set; }

        /// <summary>
        /// The perecentage of games won in all games played in the period (wins/(wins+draws+losses).
        /// </summary>
        public float GamesWonOverPlayed { get; set; }

        /// <summary>
        /// The total points won in this period.
        /// </summary>
        public int TotalPoints { get; set; }

        /// <summary>
        /// The average points per game in all games played in this period.
        /// </summary>
        public float AveragePointsPerGame { get; set; }

        /// <summary>
        /// The highest points won on a single game in this period.
        /// </summary>
        public int HighestSingleGamePoints { get; set; }

        /// <summary>
        /// Gets or set the game id of the game that highest points were earned.
        /// </summary>
        public Guid HighestSingleGamePointsGameId { get; set; }

        /// <summary>
        /// The highest winning margin in a game in this period. If no games were won,
        /// then the min points lost will show up here.
        /// </summary>
        public int HighestSingleGameWinningMargin { get; set; }

        /// <summary>
        /// Gets or set the game id of the game that highest winning margins were attained.
        /// </summary>
        public Guid HighestSingleGameWinningMarginGameId { get; set; }

        /// <summary>
        /// Keep track of the player rating.
        /// </summary>
        public double PlayerRating { get; set; }

        /// <summary>
        /// The highest points earned on one move.
        /// </summary>
        public int HighestSingleMovePoints { get; set; }

        /// <summary>
        /// The average points per move in this period.
        /// </summary>
        public float AveragePointsPerMoveOverAllGames { get; set; }

        /// <summary>
        /// The highest average points per move in a single game in this period.
        /// </summary>
        public float HighestAveragePointsPerMoveInSingleGame { get; set; }

        /// <summary>
        /// Gets or set the game id of the game that had the highest average points per move.
        /// </summary>
        public Guid HighestAveragePointsPerMoveInSingleGameGameId { get; set; }

    } // End of class LeaderBoardData
}
