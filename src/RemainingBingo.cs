/*
 * Shows the number of bingos still available while a round is in progress, and hides the panel at
 * other times. It polls the current controller every interval seconds rather than every frame.
 */
using ValviTix.Bingo.BingoData;
using UnityEngine;
using UnityEngine.UI;

public class RemainingBingo : MonoBehaviour {
    public Text displayText;
    public GameObject panel;
    public bool isOnlineGame;
    public float interval = 0.2f; // update interval
    float elapsed;
    
    /// <summary>
    /// Starts at -1, which no remaining count equals, so the first in-progress poll always writes
    /// the text.
    /// </summary>
    int _oldNum = -1;
    
    void Update()
    {
    	elapsed += Time.deltaTime;
    	if (elapsed > interval) {
    		elapsed = 0f;
    		if (BingoGameManager.CurrentBingoGameController == null) {
    			panel.SetActive(false);
    			return;
    		}
    		var roundData = BingoGameManager.CurrentBingoGameController.RoundData;
	        if (roundData != null && roundData.State == BingoGameState.InProgress) {
	            panel.SetActive(true);
	            
	            // Winners can outnumber MaxBingos; the count then stays at zero.
	            int remainingBingos = Mathf.Max(0, roundData.Settings.MaxBingos - roundData.Winners.Count);
	            if (remainingBingos != _oldNum) {
	                _oldNum = remainingBingos;
	                displayText.text = remainingBingos.ToString(System.Globalization.CultureInfo.InvariantCulture);
	            }
	        } else {
	            panel.SetActive(false);
	        }
    	}
    }
}
