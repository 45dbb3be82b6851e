/*
 * Plain holder for one leaderboard row: picture, rank, score and name.
 */
using UnityEngine;

public class SkateQuestLeaderboardData {

	public Texture2D ProfilePicture { get; set; }
	public int Rank { get; set; }
	public int Score { get; set; }
	public string PlayerName { get; set; }
}
