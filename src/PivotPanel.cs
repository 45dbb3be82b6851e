using UnityEngine;
using System.Collections.Generic;

public class PivotPanel : MonoBehaviour {
	/// <summary>
	/// Holds the items for this panel.
	/// </summary>
	public List<PivotPanelItem> items = new List<PivotPanelItem>(); 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
