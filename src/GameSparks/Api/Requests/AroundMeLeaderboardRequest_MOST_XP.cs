using GameSparks.Core;

namespace GameSparks.Api.Requests{
	/// <summary>
	/// Typed request for MOST_XP entries around the current player.
	/// </summary>
	public class AroundMeLeaderboardRequest_MOST_XP : GSTypedRequest<AroundMeLeaderboardRequest_MOST_XP, Responses.AroundMeLeaderboardResponse_MOST_XP>{
		
		public AroundMeLeaderboardRequest_MOST_XP() : 
				base("AroundMeLeaderboardRequest"){
            // The short code is fixed, so every instance queries this one leaderboard.
            request.AddString("leaderboardShortCode", "MOST_XP");
		}
		
		/// <summary>
		/// Wraps the raw reply so entries expose XP.
		/// </summary>
		protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.AroundMeLeaderboardResponse_MOST_XP (response);
		}

		/// <summary>
        /// The number of records to return after offset.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetEntryCount( long entryCount)
		{
			// No offset setter exists here, so entryCount only sizes the window around the player.
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		/// <summary>
        /// Show results only for the following gamers. Optional.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetFriendIds( System.Collections.Generic.List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		/// <summary>
        /// Include the first entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetIncludeFirst( long includeFirst)
		{
			// Takes a number, unlike SetSocial, which takes a bool.
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		/// <summary>
        /// Include the last entry in the leaderboard?
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetIncludeLast( long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		/// <summary>
        /// Set to true to return social leaderboard data for the currently authenticated player.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetSocial( bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		/// <summary>
        /// The teamIds to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetTeamIds( System.Collections.Generic.List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		/// <summary>
        /// The teamType to generate the leaderboard for.
        /// </summary>
        public AroundMeLeaderboardRequest_MOST_XP SetTeamTypes( System.Collections.Generic.List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}
