using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Typed request for FRIENDS_BINGO_LB entries around the current player instead of from a fixed
	/// offset.
	/// </summary>
	public class AroundMeLeaderboardRequest_FRIENDS_BINGO_LB : GSTypedRequest<AroundMeLeaderboardRequest_FRIENDS_BINGO_LB, Responses.AroundMeLeaderboardResponse_FRIENDS_BINGO_LB>{
		
		public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB() : 
				base("AroundMeLeaderboardRequest"){
            // The short code is fixed, so every instance queries this one leaderboard.
            request.AddString("leaderboardShortCode", "FRIENDS_BINGO_LB");
		}
		
		/// <summary>
		/// Wraps the raw reply so entries expose SUM_BINGO.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.AroundMeLeaderboardResponse_FRIENDS_BINGO_LB (response);
		}

		/// <summary>
        /// The number of records to return after offset.
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetEntryCount( long entryCount)
		{
			// No offset setter exists here, so entryCount only sizes the window around the player.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
        /// Show results only for the following gamers. Optional.
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetFriendIds( System.Collections.Generic.List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
        /// Include the first entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetIncludeFirst( long includeFirst)
		{
			// Takes a number, unlike SetSocial, which takes a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
        /// Include the last entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetIncludeLast( long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
        /// Set to true to return social leaderboard data for the currently authenticated player.
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetSocial( bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
        /// The teamIds to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetTeamIds( System.Collections.Generic.List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
        /// The teamType to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_FRIENDS_BINGO_LB SetTeamTypes( System.Collections.Generic.List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
