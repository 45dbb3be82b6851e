using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Typed request for MOST_BINGO entries around the current player.
	/// </summary>
	public class AroundMeLeaderboardRequest_MOST_BINGO : GSTypedRequest<AroundMeLeaderboardRequest_MOST_BINGO, Responses.AroundMeLeaderboardResponse_MOST_BINGO>{
		
		public AroundMeLeaderboardRequest_MOST_BINGO() : 
				base("AroundMeLeaderboardRequest"){
            // The short code is fixed, so every instance queries this one leaderboard.
            request.AddString("leaderboardShortCode", "MOST_BINGO");
		}
		
		/// <summary>
		/// Wraps the raw reply in the typed MOST_BINGO around-me response.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.AroundMeLeaderboardResponse_MOST_BINGO (response);
		}

		/// <summary>
        /// The number of records to return after offset.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetEntryCount( long entryCount)
		{
			// No offset setter exists here, so entryCount only sizes the window around the player.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
        /// Show results only for the following gamers. Optional.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetFriendIds( System.Collections.Generic.List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
        /// Include the first entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetIncludeFirst( long includeFirst)
		{
			// Takes a number, unlike SetSocial, which takes a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
        /// Include the last entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetIncludeLast( long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
        /// Set to true to return social leaderboard data for the currently authenticated player.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetSocial( bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
        /// The teamIds to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetTeamIds( System.Collections.Generic.List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
        /// The teamType to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_BINGO SetTeamTypes( System.Collections.Generic.List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
