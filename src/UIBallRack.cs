/*
 * Keeps a column of recently drawn balls. AddBall drops each new ball into slot 0 and tweens older
 * ones one slot along, fading those pushed past the visible count. Tapping the rack toggles the
 * all-drawn-numbers panel, and UpdateRackPosition moves the camera-follow dock origin to match the
 * panel's visibility.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBallRack : MonoBehaviour 
{
	public List<int> BallNumbers = new List<int>();
	public Vector3[] BallPositions;
	public float[] BallScales;
	public float BallMoveAnimationTime;
	public Transform container;
	
	public int visibleBallsCount = 5;

	public AllDrawnNumbersPanel allDrawnNumbersPanel;

	FollowCamera _followCam;
	
	/// <summary>
	/// Newest ball first; faded balls stay in the list until Clear destroys them.
	/// </summary>
	List<UIBall> Balls = new List<UIBall>();
	
	public Vector2 NormalDockOrigin = new Vector2(0f, 1f);
	public Vector2 ShiftedDockOrigin = new Vector2(-2.5f, 1f);
	void Start()
	{
		_followCam = this.gameObject.GetComponent<FollowCamera>();

		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
	}

	void OnDestroy()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
	}

	private void EasyTouch_On_TouchStart(Gesture gesture)
	{
		if (gesture.pickObject == this.gameObject && allDrawnNumbersPanel != null)
		{
			if (!BingoGameManager.CurrentBingoGameController.IsAllDrawnNumbersPanelVisibled)
			{
				BingoGameManager.CurrentBingoGameController.ShowAllDrawnNumbersPanel();
			}
			else
			{
				BingoGameManager.CurrentBingoGameController.HideAllDrawnNumbersPanel();
			}
		}
	}

	public void UpdateRackPosition(bool animation, float animationTime)
	{
		if (BingoGameManager.CurrentBingoGameController.IsAllDrawnNumbersPanelVisibled)
		{
			_followCam.AnimateOrigin(ShiftedDockOrigin, animationTime);
		}
		else
		{
			_followCam.AnimateOrigin(NormalDockOrigin, animationTime);
		}
	}

	public void AddBall(int number)
	{
		GameObject go = UIBall.CreateForRack(number);
		
		var ball = go.GetComponent<UIBall>();
		
		// Move old down by 1
		for (int i = 0; i < Balls.Count && i < visibleBallsCount; i++)
		{
			this.MoveBall(Balls[i], i + 1, true);
		}
		
		ball.transform.parent = this.container;
		// The new ball starts three units above slot 0 and is tweened down into it over one
		// second.
		ball.transform.localPosition = new Vector3(BallPositions[0].x, BallPositions[0].y + 3, BallPositions[0].z);
		ball.transform.localScale = new Vector3(BallScales[0], BallScales[0], 1);
		
		iTween.MoveTo(ball.gameObject, iTween.Hash("position", BallPositions[0], "time", 1f, "isLocal", true));
		
		Balls.Insert(0, ball);
	}
	
	public void Clear()
	{
		foreach (var ball in Balls)
			GameObject.Destroy(ball.gameObject);
		
		Balls.Clear();
	}
	
	private void MoveBall(UIBall ball, int to, bool hideIfNeeded)
	{
		if (ball == null)
			return;
		
		// A ball pushed to or past the visible count fades out; a ball entering slot 1 takes
		// BallScales[1], and other moves keep their scale.
		if (to >= visibleBallsCount && hideIfNeeded)
			iTween.FadeTo(ball.gameObject, 0, 1);
		else if (to == 1)
			iTween.ScaleTo(ball.gameObject, new Vector3(BallScales[to], BallScales[to], 1), 1);
		
		iTween.MoveTo(ball.gameObject, iTween.Hash("position", BallPositions[to], "time", 1f, "isLocal", true));
	}
}
