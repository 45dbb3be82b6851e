/*
 * Leaderboard entry that adds the SUM-BINGO value, read as a nullable number from the entry data.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class _LeaderboardEntry_FRIENDS_BINGO_LB : LeaderboardDataResponse._LeaderboardData {
        public _LeaderboardEntry_FRIENDS_BINGO_LB(GSData data) : base(data){
		}
		
		public long? SUM_BINGO{
			get{return response.GetNumber("SUM-BINGO");}
		}
		
    }
}
