/*
 * On start, destroys the game object of every active BingoLocalAIGameSetup component found in the
 * loaded scenes.
 */
using UnityEngine;

public class DestroySetupScene : MonoBehaviour {


	void Start () {

		BingoLocalAIGameSetup[] setups = (BingoLocalAIGameSetup[])FindObjectsOfType(typeof(BingoLocalAIGameSetup));
		foreach(BingoLocalAIGameSetup setup in setups)
		{
			DestroyObject(setup.gameObject);

		}
	}
	

	void Update () {
	
	}
}
