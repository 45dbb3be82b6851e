/*
 * Shows debug text for online games through a static instance set in Awake, so any code can update
 * the ball list, the player list and the debug log without holding a reference. Each static setter
 * does nothing while no instance exists, and the debug log only grows until ClearDebugText empties
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BingoPhotonDebugInfo : MonoBehaviour {
	public static BingoPhotonDebugInfo Instance;
	public RectTransform infoPanel;
	public Text ballListText;
	public Text playersListText;
	public Text debugText;


	// Use this for initialization
	void Awake () {
		Instance = this;
	}

	public static void SetBallListText(string text) {
		if (Instance == null) {
			return;
		}

		Instance.ballListText.text = text;
	}

	public static void SetPlayerListText(string text) {
		if (Instance == null) {
			return;
		}

		Instance.playersListText.text = text;
	}

	public static void AppendDebugText(string text) {
		if (Instance == null) {
			return;
		}

		Instance.debugText.text += text;
	}

	public static void ClearDebugText() {
		if (Instance == null) {
			return;
		}

		Instance.debugText.text = string.Empty;
	}

	/// <summary>
	/// Flips the panel between shown and hidden, and a missing panel is ignored.
	/// </summary>
	public void ToggleInfoPanelVisibility() {
		if (infoPanel != null) {
			infoPanel.gameObject.SetActive (!infoPanel.gameObject.activeSelf);
		}
	}
}
