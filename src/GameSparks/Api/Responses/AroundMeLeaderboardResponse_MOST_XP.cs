/*
 * Extends the around-me leaderboard response so the data, first and last lists are typed as
 * entries exposing the XP value; each property wraps the matching object list from the response in
 * _LeaderboardEntry_MOST_XP.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_MOST_XP : AroundMeLeaderboardResponse {
        public AroundMeLeaderboardResponse_MOST_XP(GSData data) : base(data){
	}
	
	/// <summary>
	/// A list of Data.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> Data_MOST_XP{
		// Reads the data key; the first and last properties below follow the same pattern with
		// their own keys.
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		/// <summary>
	/// A list of First.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> First_MOST_XP{
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		/// <summary>
	/// A list of Last.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> Last_MOST_XP{
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		
	}
}
