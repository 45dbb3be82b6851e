/*
 * Extends a game result with a leaderboard Rank and adds no other state.
 */
namespace ValviTix.Leaderboard
{
	public class SimpleLeaderBoardData : SimpleGameResultInfo
	{
		public SimpleLeaderBoardData()
		{
			
		}
		
		public int Rank { get; set; }
	}
}
