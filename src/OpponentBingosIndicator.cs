/*
 * Shows opponent-bingo markers and an online-player text panel for given lengths of time. The
 * static methods set a time per slot, and Update counts each down by the frame time. Each object
 * stays active while its time is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpponentBingosIndicator : MonoBehaviour {
	public static OpponentBingosIndicator Instance {
		get; private set;
	}
	public GameObject[] indicatorVisuals;
	public List<float> visibleTime;
	public GameObject onlinePlayerPanel;
	public UnityEngine.UI.Text onlinePlayerText;
	public float onlinePanelVisibleTime;

	
	// Use this for initialization
	void Start () {
		// Instance is set only in Start, so the static methods do nothing until this has run.
		Instance = this;
		// Holds one countdown per entry in indicatorVisuals, matched by index.
		visibleTime = new List<float>();
		for (int i = 0; i < indicatorVisuals.Length; i ++) {
			visibleTime.Add(0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < indicatorVisuals.Length; ++i) {
			visibleTime[i] -= Time.deltaTime;
			indicatorVisuals[i].SetActive(visibleTime[i] > 0f);
		}
		onlinePanelVisibleTime -= Time.deltaTime;
		onlinePlayerPanel.SetActive(onlinePanelVisibleTime > 0f);
	}
	
	public static void ShowIndicator(int index, float time) {
		// Indexes outside the list are ignored rather than thrown; a new time replaces what
		// remains of the old one.
		if (Instance != null && Instance.visibleTime != null && index >= 0 && index < Instance.visibleTime.Count) {
			Instance.visibleTime[index] = time;
		}
	}
	
	public static void ShowOnlineIndicator(string text, float time) {
		if (Instance != null) {
			Instance.onlinePlayerText.text = text;
			Instance.onlinePanelVisibleTime = time;
		}
	}
}
