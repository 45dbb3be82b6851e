using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Typed request for a page of the MOST_XP leaderboard. Its response exposes each entry's XP
	/// value.
	/// </summary>
	public class LeaderboardDataRequest_MOST_XP : GSTypedRequest<LeaderboardDataRequest_MOST_XP, Responses.LeaderboardDataResponse_MOST_XP>{
		
		public LeaderboardDataRequest_MOST_XP() : 
				base("LeaderboardDataRequest"){
            // The short code is fixed, so every instance queries this one leaderboard.
            request.AddString("leaderboardShortCode", "MOST_XP");
		}
		
		/// <summary>
		/// Wraps the raw reply so entries come back as _LeaderboardEntry_MOST_XP.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.LeaderboardDataResponse_MOST_XP (response);
		}

        /// <summary>
        /// The shortCode of the challenge instance to retrieve the leaderboard data for.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetChallengeInstanceId( string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		/// <summary>
        /// The number of records to return after offset.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetEntryCount( long entryCount)
		{
			// Used together with offset. For example, page 3 at 10 per page is entryCount 10,
			// offset 20.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
        /// Show results only for the following gamers. Optional.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetFriendIds( System.Collections.Generic.List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
        /// Include the first entry in the leaderboard?
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetIncludeFirst( long includeFirst)
		{
			// Takes a number, unlike SetSocial, which takes a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
        /// Include the last entry in the leaderboard?
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetIncludeLast( long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
        /// The offset to start the page at (used in conjunction with entryCount).
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetOffset( long offset)
		{
			// Counts entries skipped before the page starts. With 10 per page, page 2 is offset
			// 10.
			request.AddNumber("offset", offset);
			return this;
		}
		/// <summary>
        /// Set to true to return social leaderboard data for the currently authenticated player.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetSocial( bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
        /// The teamIds to generate the leaderboard for.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetTeamIds( System.Collections.Generic.List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
        /// The teamType to generate the leaderboard for.
        /// </summary>
        public LeaderboardDataRequest_MOST_XP SetTeamTypes( System.Collections.Generic.List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
