/*
 * Shows the pre-round countdown and a count of players and cards. Each frame it takes the current
 * game controller from BingoGameManager. The time left is ElapsedTime negated and rounded up, and
 * the panel deactivates itself once that reaches zero.
 */
using System;
using ValviTix.Bingo.BingoData;
using UnityEngine;
using UnityEngine.UI;

public class OnlineRoundCountdownPanel : MonoBehaviour {
	public BingoOnlineGameController controller;
    public Text countdownText;
    public Text playersText;
    public static OnlineRoundCountdownPanel SharedInstance;
    
    int seconds;
	// Use this for initialization
	void Awake () {
        SharedInstance = this;
	}
	
	void OnDestroy() {
		SharedInstance = null;
	}
	
	void Start () {
		countdownText.gameObject.SetActive(false);
		playersText.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Replaces whatever controller was assigned to the field, so the value set by the game
		// scene only lasts until the next frame.
		controller = BingoGameManager.CurrentBingoGameController as BingoOnlineGameController;
        if (controller != null && controller.RoundData != null) {
	        // ElapsedTime is negative before the start; for example, -4.3 gives 5 and shows "Round
	        // starts in 5".
	        int currentSeconds = Mathf.CeilToInt(-controller.RoundData.ElapsedTime);
			if (currentSeconds <= 0) { // Round starts
				// An inactive object gets no Update calls, so the panel stays hidden until Show or
				// SetActive(true) turns it back on.
				gameObject.SetActive(false);
				return;
			}
	        if (currentSeconds != seconds) {
	            string displayText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Round starts in {0}", currentSeconds);
	            seconds = currentSeconds;
				countdownText.gameObject.SetActive(true);
	            countdownText.text = displayText;
	        }
			
	        playersText.gameObject.SetActive(true);
			// The card total comes from the global BingoCardDataCollection, not from the players
			// listed in this round.
			playersText.text = string.Format("{0} players, {1} cards", controller.RoundData.Players.Count, BingoCardDataCollection.Count);
		} else {
            Hide();
        }
	}
	
	public void Show() {
		gameObject.SetActive(true);
		countdownText.gameObject.SetActive(false);
		playersText.gameObject.SetActive(false);
		// Forgets the second last shown, so Update shows the countdown text again.
		seconds = 0;
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
