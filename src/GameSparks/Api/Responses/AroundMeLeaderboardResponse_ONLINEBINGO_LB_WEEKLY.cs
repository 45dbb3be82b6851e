using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	/// <summary>
	/// Same shape as the full-leaderboard wrapper, but over an around-me response: the "data",
	/// "first" and "last" lists, with each item wrapped as a weekly entry.
	/// </summary>
	public class AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_ONLINEBINGO_LB_WEEKLY(GSData data) : base(data){}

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
