/*
 * Extends the around-me leaderboard response so its data, first and last lists come back as
 * entries that expose the SUM-BINGO score; each property reads one object list from the response
 * and wraps every object in a _LeaderboardEntry_FRIENDS_BINGO_LB.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses{
	public class AroundMeLeaderboardResponse_FRIENDS_BINGO_LB : AroundMeLeaderboardResponse {
        public AroundMeLeaderboardResponse_FRIENDS_BINGO_LB(GSData data) : base(data){
	}
	
	/// <summary>
	/// A list of Data.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> Data_FRIENDS_BINGO_LB{
		// A new enumerable is created on each read, and nothing is stored on the instance between
		// reads.
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		/// <summary>
	/// A list of First.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> First_FRIENDS_BINGO_LB{
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		/// <summary>
	/// A list of Last.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> Last_FRIENDS_BINGO_LB{
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		
	}
}
