/*
 * Copies the rank, username, score and date strings into their matching Text components when
 * UpdateUI runs, then calls UpdateProfileImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSparksSimpleLeaderboardItem : MonoBehaviour 
{
	public Text rankText;
	public Text usernameText;
	public Text scoreText;
	public Text dateText;
	public Image profileImage;
	
	
	public string rank;
	public string username;
	public string score;
	public string date;
	public string profileImageUrl;
	
	public void UpdateUI()
	{
		// All four Text references must be assigned in the inspector, since each is dereferenced
		// unconditionally.
		rankText.text = rank;
		usernameText.text = username;
		scoreText.text = score;
		dateText.text = date;
		UpdateProfileImage();
	}
	
	public void UpdateProfileImage()
	{
	}
}
