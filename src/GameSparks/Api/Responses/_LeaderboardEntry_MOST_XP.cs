/*
 * Leaderboard entry that adds the XP value, read as a nullable number from the entry data.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class _LeaderboardEntry_MOST_XP : LeaderboardDataResponse._LeaderboardData {
        public _LeaderboardEntry_MOST_XP(GSData data) : base(data){
		}
		
		public long? XP{
			get{return response.GetNumber("XP");}
		}
		
    }
}
