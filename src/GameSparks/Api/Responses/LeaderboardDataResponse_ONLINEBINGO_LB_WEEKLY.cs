using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	/// <summary>
	/// Typed view over a weekly leaderboard response. The three properties read the "data", "first"
	/// and "last" lists and wrap each item as a weekly entry.
	/// </summary>
	public class LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY(GSData data) : base(data){}

		/// <summary>
		/// Every read of this property builds a new enumerable over the response list.
		/// </summary>
		public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Data_ONLINEBINGO_LB_WEEKLY{
			get {
				return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("data"), (data) => {
					return new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> First_ONLINEBINGO_LB_WEEKLY{
			get {
				return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("first"), (data) => {
					return new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data);
				});
			}
		}
		public GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY> Last_ONLINEBINGO_LB_WEEKLY{
			get {
				return new GSEnumerable<_LeaderboardEntry_ONLINEBINGO_LB_WEEKLY>(response.GetObjectList("last"), (data) => {
					return new _LeaderboardEntry_ONLINEBINGO_LB_WEEKLY(data);
				});
			}
		}
	}
}
