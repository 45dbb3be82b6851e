/*
 * Lays out each revealed bingo number as a ball on a grid, one column per rows numbers. Show and
 * Hide slide the board through FollowCamera, and Clear destroys the balls found under this object.
 * ExecuteInEditMode also runs its methods in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAllRevealedNumbers : MonoBehaviour {
	public Transform container;
	public FollowCamera followCamera;
	public int testNumber;
	public bool addTestNumber;
	public bool removeNumbers;
	public int rows = 15;
	public int columns = 5;
	public Vector2 numberSpacing = new Vector2(1f, -0.6f);
	public Vector3 firstNumberPosition = Vector3.zero;
	public float numberScale = 0.8f;
	public Vector2 showPosition = new Vector2(1.5f, 0.5f);
	public Vector2 hidePosition = new Vector2(-5f, 0.5f);

	// Update is called once per frame
	void Update () {
	}
	
	public void AddNumber(int number) {
		var ballGO = UIBall.Create(number);
		var ball = ballGO.GetComponent<UIBall>();
		var trans = ballGO.transform;
		trans.parent = container;
		// Column is number / rows and row is number % rows; with 15 rows, 17 lands in column 1,
		// row 2, at x + 1 and y - 1.2. The z offset rises by 0.001 per number, so each number gets
		// its own depth.
		trans.localPosition = new Vector3(
			firstNumberPosition.x + numberSpacing.x * (number / rows),
			firstNumberPosition.y + numberSpacing.y * (number % rows),
			firstNumberPosition.z - 0.1f + 0.001f * number);
		trans.localScale = new Vector3(numberScale, numberScale, 1f);
		// Disables the UIBall component after placement, which keeps its own behaviour from
		// running on the board.
		ball.enabled = false;
		iTween.PunchScale(ballGO, new Vector3(numberScale*1.2f, numberScale*1.2f, 1f), 0.5f);
	}
	
	public void Show() {
		followCamera.AnimateOrigin(showPosition, 0.3f);
	}
	
	public void Hide() {
		followCamera.AnimateOrigin(hidePosition, 0.3f);
	}
	
	public void Clear() {
		// Collects UIBall components under this object, so only balls placed under it are
		// destroyed.
		var balls = GetComponentsInChildren<UIBall>();
    	if (balls != null && balls.Length > 0) {
	    	for (int i = 0; i < balls.Length; i ++) {
	    		Destroy(balls[i].gameObject);
	    	}
    	}
	}
	
	void OnCloseAllNumbersBoardButtonClicked(GUIButton button) {
		Hide();
	}
}
