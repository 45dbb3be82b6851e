using UnityEngine;

public class News : MonoBehaviour {
	/// <summary>
	/// Delay before showing, in seconds. It is one second by default.
	/// </summary>
	public float delayBeforeShow = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
