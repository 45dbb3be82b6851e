using UnityEngine;
using System.Collections.Generic;

public class BingoPlayer : MonoBehaviour {

	private BingoGameController gameController;

	public List<UIBingoCard> Cards = new List<UIBingoCard>();

	// Use this for initialization
	void Start () {
		// This finds the first BingoGameController in the scene, and runs only once, at Start.
		gameController = GameObject.FindObjectOfType<BingoGameController> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
