using GameSparks.Core;

namespace GameSparks.Api.Responses{
/// <summary>
/// Typed page response for FRIENDS_BINGO_LB. Each list wraps its rows as
/// _LeaderboardEntry_FRIENDS_BINGO_LB.
/// </summary>
public class LeaderboardDataResponse_FRIENDS_BINGO_LB : LeaderboardDataResponse {
        public LeaderboardDataResponse_FRIENDS_BINGO_LB(GSData data) : base(data){
	}
	
	/// <summary>
	/// A list of Data. Returns friends entries if the friend ids are specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> Data_FRIENDS_BINGO_LB{
		// Builds a new enumerable over "data" on every access, so cache it if you read it more
		// than once.
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		/// <summary>
	/// A list of First. Returns first place entries if the firstIndex is specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> First_FRIENDS_BINGO_LB{
		// Same wrapping as Data_FRIENDS_BINGO_LB, over the "first" list.
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		/// <summary>
	/// A list of Last. Returns last place entries if the lastIndex is specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB> Last_FRIENDS_BINGO_LB{
		// Same wrapping as Data_FRIENDS_BINGO_LB, over the "last" list.
		get {return new GSEnumerable<_LeaderboardEntry_FRIENDS_BINGO_LB>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_FRIENDS_BINGO_LB(data); });}
	}
		
	}
}
