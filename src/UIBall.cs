/*
 * Displays one bingo ball as a number label plus a background sprite picked by the ball's series
 * of fifteen. Create and CreateForRack instantiate a Resources prefab and call SetNumber. Update
 * then calls UpdateUI every frame, in the editor too. UpdateUI only rebuilds when number differs
 * from _oldNumber, so editing the public field in the Inspector is enough to refresh the ball.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UIBall : MonoBehaviour 
{
	public ShadowedText text;
	public GameObject background;
	public string SpriteSortingLayerName = "Rack";
	public int SpriteSortingOrder = 3;
	public Vector3 BackgroundPosition = new Vector3(0.047f, 0, 0);
	/// <summary>
	/// Zero-based: the label shows number + 1, and a negative value shows no label and no
	/// background.
	/// </summary>
	public int number = -1;
	
	private int _oldNumber = -1;
	
	public static GameObject Create(int number)
	{
		if (Resources.Load("Ball") == null)
			throw new System.Exception("Can't find prefab named 'Ball' in Resources folder.");
		
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Ball"), Vector3.zero, Quaternion.identity);
		
		go.name = "Ball - " + number.ToString();
		
		var ball = go.GetComponent<UIBall>();
		ball.SetNumber(number);
		
		return go;
	}

	public static GameObject CreateForRack(int number)
	{
		if (Resources.Load("BingoBallOnRack") == null)
			throw new System.Exception("Can't find prefab named 'BingoBallOnRack' in Resources folder.");
		
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("BingoBallOnRack"), Vector3.zero, Quaternion.identity);
		
		go.name = "Ball - " + number.ToString();
		
		var ball = go.GetComponent<UIBall>();
		ball.SetNumber(number);
		
		return go;
	}


	public void SetNumber(int number)
	{
		this.number = number;
		UpdateUI();
	}

	void UpdateUI()
	{
		if (number != _oldNumber)
		{
			// Integer division truncates toward zero, so the starting -1 counts as series 0; going
			// from 14 to 15 crosses from series 0 to 1 and rebuilds the background.
			if (number / 15 != _oldNumber / 15) // Different serie (e.g. 1-15, 16-30, etc.)
			{
				// Recreate background
				if (background != null)
				{
					background.SetActive(false);
					// Unity's == treats a destroyed object as null, so the null check below then
					// passes and a new background is made.
					DestroyImmediate(background);
				}
			}

			if (background == null && number >= 0)
			{
				string backgroundPath = "BallBackgroundB";
				switch (number / 15)
				{
					case 0 : backgroundPath = "BallBackgroundB"; break;
					case 1 : backgroundPath = "BallBackgroundI"; break;
					case 2 : backgroundPath = "BallBackgroundN"; break;
					case 3 : backgroundPath = "BallBackgroundG"; break;
					case 4 : backgroundPath = "BallBackgroundO"; break;
					default:
						Debug.LogError("Invalid ball number? " + number);
						break;
				}	

				background = (GameObject)GameObject.Instantiate(Resources.Load(backgroundPath), this.transform.position, Quaternion.identity);

				var spriteRenderer = background.GetComponent<SpriteRenderer>();
				if (spriteRenderer != null)
				{
					spriteRenderer.sortingLayerName = SpriteSortingLayerName;
					spriteRenderer.sortingOrder = SpriteSortingOrder;
				}						

				background.transform.parent = this.transform;
				background.transform.localPosition = this.BackgroundPosition;
				background.transform.localScale = Vector3.one;
			}
			
			_oldNumber = number;

			if (number < 0)
			{
				text.Text = String.Empty;
			}	
			else
			{
				text.Text = (number + 1).ToString();
			}

			text.forceUpdate = true;
		}
	}
	
	void Start() 
	{
	}
	
	void Update() 
	{
		UpdateUI();
	}
}
