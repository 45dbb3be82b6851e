using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Typed request for a page of the MOST_BINGO leaderboard. Its response exposes each entry's
	/// BINGO value.
	/// </summary>
	public class LeaderboardDataRequest_MOST_BINGO : GSTypedRequest<LeaderboardDataRequest_MOST_BINGO, Responses.LeaderboardDataResponse_MOST_BINGO>{
		
		public LeaderboardDataRequest_MOST_BINGO() : 
				base("LeaderboardDataRequest"){
            // The short code is fixed, so every instance queries this one leaderboard.
            request.AddString("leaderboardShortCode", "MOST_BINGO");
		}
		
		/// <summary>
		/// Wraps the raw reply in the typed MOST_BINGO response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.LeaderboardDataResponse_MOST_BINGO (response);
		}

        /// <summary>
        /// The shortCode of the challenge instance to retrieve the leaderboard data for.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetChallengeInstanceId( string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
        /// The number of records to return after offset.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetEntryCount( long entryCount)
		{
			// Used together with offset. For example, page 3 at 10 per page is entryCount 10,
			// offset 20.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
        /// Show results only for the following gamers. Optional.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetFriendIds( System.Collections.Generic.List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
        /// Include the first entry in the leaderboard?
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetIncludeFirst( long includeFirst)
		{
			// Takes a number, unlike SetSocial, which takes a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
        /// Include the last entry in the leaderboard?
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetIncludeLast( long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
        /// The offset to start the page at (used in conjunction with entryCount).
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetOffset( long offset)
		{
			// Counts entries skipped before the page starts. With 10 per page, page 2 is offset
			// 10.
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
        /// Set to true to return social leaderboard data for the currently authenticated player.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetSocial( bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
        /// The teamIds to generate the leaderboard for.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetTeamIds( System.Collections.Generic.List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
        /// The teamType to generate the leaderboard for.
        /// </summary>
        public LeaderboardDataRequest_MOST_BINGO SetTeamTypes( System.Collections.Generic.List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
