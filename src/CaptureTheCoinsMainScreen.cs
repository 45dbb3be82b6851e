/*
 * Drives the mini-game's main menu. Play spends one round, first offering to buy more rounds with
 * tickets when none are left, and then swaps in the gameplay screen. Sound toggles audio and its
 * icon, and Difficulty cycles a level saved in PlayerPrefs under the same "DifficultyLevel" key
 * that CaptureTheCoinsGamePlay reads when it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaptureTheCoinsMainScreen : SceneBase
{
	public static CaptureTheCoinsMainScreen instance;

	public GameObject GamePlayScreen;

	public Image imgSound;
	public Sprite SoundOn, SoundOff;

	public Text txtDifficulty;
	/// <summary>
	/// Reloaded from PlayerPrefs on every enable, with 2 (hard) as the default, matching the
	/// gameplay screen.
	/// </summary>
	int DifficultyLevel = 2;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		// The icon starts from the current playlist mute state; after that it follows the
		// controller's isSoundAvailable when toggled.
		imgSound.sprite = (MasterAudio.PlaylistsMuted)? SoundOff : SoundOn;
	}

	void OnEnable()
	{
		DifficultyLevel = PlayerPrefs.GetInt ("DifficultyLevel", 2);
		SetGameDifficulty (DifficultyLevel);
	}

	void OnDisable()
	{

	}

	//OnGoBackButtonPressed to navigate back to previous menu
	void OnGoBackButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			NavigateBack();
		}
	}

	//On Play Button Pressed
	public void OnPlayButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			// With no rounds left the game does not start directly; it only starts from the Yes
			// answer after a successful purchase.
			if (CaptureTheCoinsGameController.GetRemainingRounds() <= 0)
			{
				// For example, an EntryFee of 2 and RoundsPerEntryFee of 5 read "Would you like to
				// pay 2 tickets for 5 more rounds?", and a fee of 1 uses the singular "ticket".
				string description = "Would you like to pay " + 
					CaptureTheCoinsGameController.EntryFee + " " + 
					((CaptureTheCoinsGameController.EntryFee == 1)? "ticket" : "tickets") + 
						" for " + 
						CaptureTheCoinsGameController.RoundsPerEntryFee + 
						" more rounds?";
				
				MessageBoxManager.ShowMessageBox("No More Rounds", "You've played all the rounds.", 
				                                 description, 
				                                 string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button, result) => {
					if (result == ZALRADEXMessageBoxResult.Yes) {
						if (!CaptureTheCoinsGameController.CanBuyRound(CaptureTheCoinsGameController.EntryFee))
						{
							MessageBoxManager.ShowMessageBox("Not Enough Tickts", "You don't have enough ticket.", 
							                                 "Would you like to by more tickets?", 
							                                 string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button2, result2) => {
								if (result2 == ZALRADEXMessageBoxResult.Yes) {
									// Records the back-navigation target on SceneBase before the
									// Store level is loaded.
									SceneBase.NavigateBackTarget = "MiniGamesMenu";
									LevelLoader.LoadLevel("Store", null, true);
								}
							});
						}
						else 
						{
							// The purchase adds rounds first, then StartGame spends one of them.
							CaptureTheCoinsGameController.BuyRound(CaptureTheCoinsGameController.EntryFee, CaptureTheCoinsGameController.RoundsPerEntryFee);
							StartGame();
						}
					}
				});
			}
			else 
			{
				StartGame();
			}
		}
	}
	
	private void StartGame()
	{
		// Every start consumes exactly one round, whether or not rounds were just bought.
		CaptureTheCoinsGameController.SubtractRounds (1);
		
		CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
		CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
		
		GamePlayScreen.SetActive (true);
		CaptureTheCoinsGameController.instance.FadeInUIScreen (GamePlayScreen);
		CaptureTheCoinsGameController.instance.FadeOutUIScreen (gameObject, true);
	}

	//On Achievements Button Pressed
	public void OnAchievementButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
		}
	}

	//On Leaderboard Button Pressed
	public void OnLeaderboardButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
		}
	}

	//On Rate Us Button Pressed
	public void OnRateButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			CaptureTheCoinsGameController.instance.OpenApplicationReviewURL ();
		}
	}

	//On Sound Button Pressed
	public void OnSoundButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.ToggleSound ();
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			imgSound.sprite = (CaptureTheCoinsGameController.instance.isSoundAvailable) ? SoundOn : SoundOff;
		}
	}

	public void OnDifficultyPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			// Cycles 0 to 1 to 2 and then back to 0.
			if (DifficultyLevel == 2) {
				DifficultyLevel = 0;
			} else {
				DifficultyLevel++;
			}
			// The clamp keeps an out-of-range stored value in 0..2; a stored 5 becomes 6 and is
			// clamped to 2.
			DifficultyLevel = Mathf.Clamp(DifficultyLevel, 0, 2);
			SetGameDifficulty (DifficultyLevel);
			PlayerPrefs.SetInt("DifficultyLevel", DifficultyLevel);
		}
	}

	void SetGameDifficulty(int difficultyLevel)
	{
		// Any level outside 0..2 leaves the label text unchanged.
		switch (difficultyLevel) {
		case 0:
			txtDifficulty.text = "DIFFICULTY : EASY";
			break;
		case 1:
			txtDifficulty.text = "DIFFICULTY : MEDIUM";
			break;
		case 2:
			txtDifficulty.text = "DIFFICULTY : HARD";
			break;
		}
	}
}
