using UnityEngine;

/// <summary>
/// Item placed in a PivotPanel.
/// </summary>
public class PivotPanelItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
