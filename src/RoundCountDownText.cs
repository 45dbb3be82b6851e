using UnityEngine;
using UnityEngine.UI;

public class RoundCountDownText : MonoBehaviour {
	public BingoGameController controller;
	public Text text;
	int seconds;
	
	void Start () {
		text.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (controller != null && controller.RoundData != null) {
			// Same sign rule as the online panel: for example -0.4 gives 1, and 0 or above hides
			// the text.
			int currentSeconds = Mathf.CeilToInt(-controller.RoundData.ElapsedTime);
			if (currentSeconds <= 0) { // Round starts
				text.gameObject.SetActive(false);
			} else if (currentSeconds != seconds) {
				string displayText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Round starts in {0}", currentSeconds);
				seconds = currentSeconds;
				text.gameObject.SetActive(true);
				text.text = displayText;
			}		
		} else {
			text.gameObject.SetActive(false);
		}
	}
}
