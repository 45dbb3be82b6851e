/*
 * Leaderboard entry that adds the BINGO value, read as a nullable number from the entry data.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class _LeaderboardEntry_MOST_BINGO : LeaderboardDataResponse._LeaderboardData {
        public _LeaderboardEntry_MOST_BINGO(GSData data) : base(data){
		}
		
		public long? BINGO{
			get{return response.GetNumber("BINGO");}
		}
		
    }
}
