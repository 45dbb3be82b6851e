/*
 * Deactivates its own GameObject when play starts, so it stays hidden at runtime.
 */
using UnityEngine;

public class HideInRunTime : MonoBehaviour {

	void Start () {
		this.gameObject.SetActive(false);
	}

	void Update () {
	
	}
}
