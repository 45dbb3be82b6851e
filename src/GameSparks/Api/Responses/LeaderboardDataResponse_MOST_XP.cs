using GameSparks.Core;

namespace GameSparks.Api.Responses{
/// <summary>
/// Typed page response for MOST_XP. Each list wraps its rows as _LeaderboardEntry_MOST_XP.
/// </summary>
public class LeaderboardDataResponse_MOST_XP : LeaderboardDataResponse {
        public LeaderboardDataResponse_MOST_XP(GSData data) : base(data){
	}
	
	/// <summary>
	/// A list of Data. Returns friends entries if the friend ids are specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> Data_MOST_XP{
		// Builds a new enumerable over "data" on every access, so cache it if you read it more
		// than once.
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		/// <summary>
	/// A list of First. Returns first place entries if the firstIndex is specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> First_MOST_XP{
		// Same wrapping as Data_MOST_XP, over the "first" list.
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		/// <summary>
	/// A list of Last. Returns last place entries if the lastIndex is specified in the request.
	/// </summary>
	public GSEnumerable<_LeaderboardEntry_MOST_XP> Last_MOST_XP{
		// Same wrapping as Data_MOST_XP, over the "last" list.
		get {return new GSEnumerable<_LeaderboardEntry_MOST_XP>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_MOST_XP(data); });}
	}
		
	}
}
