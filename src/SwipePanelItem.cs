using UnityEngine;

/// <summary>
/// Item of a swipe panel.
/// </summary>
public class SwipePanelItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Click handler for a swipe panel item.
	/// </summary>
	public void SwipePanelItemClicked()
	{
	}
}
