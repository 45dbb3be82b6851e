/*
 * Runs one round of a trap-the-dot game on a grid of dot sprites whose odd rows are shifted right
 * by half a spacing. OnEnable reads the saved launch count and difficulty, lays out the grid and
 * starts a round. StartGamePlay builds GameBoard, places the target near the centre and pre-blocks
 * random dots. Each tap routed from InputManager blocks one dot and calls CheckForDotMove, which
 * walks the six straight lines out from TargetDot and then moves the target one step, lets it slip
 * off the edge, or ends the round as a win. isGamePlay gates taps and is also written by the help
 * screen, while MovesCount and BestCount feed the labels and PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using CaptureTheDot;

public class CaptureTheCoinsGamePlay : MonoBehaviour {

	/// <summary>
	/// Set by Awake to the first instance; any later copy destroys its own GameObject.
	/// </summary>
	public static CaptureTheCoinsGamePlay instance;

	public string GamePieceSortingLayerName = "GUI";

	public Transform GamePlayBoard;
	public GameObject ContentPanel;

	public int TotalRows;
	public int TotalColumns;

	public float DotRadius = 0.7f;
	/// <summary>
	/// Rows are DotRadius + RowSpaceOffset apart vertically, 0.7 - 0.08 = 0.62 with the defaults,
	/// which is closer than the horizontal spacing of DotRadius.
	/// </summary>
	private float RowSpaceOffset = -0.08f;

	public Sprite ImgDot;
	public Sprite ImgTarget;
	public Sprite ImgFence;

	public Color NormalDotColor;
	public Color BlockedDotColor;
	public Color TargetDotColor;

	/// <summary>
	/// The target sprite, kept as a child of whichever dot is TargetDot so that it travels with
	/// that dot.
	/// </summary>
	private GameObject ObjectiveTarget;
	public Dot TargetDot;

	private float startPointX;
	private float startPointY;
	
	//Game Logic
	List<List<Dot>> GameBoard;
	/// <summary>
	/// Rebuilt on every CheckForDotMove; if it is still null after both selection passes, the
	/// target has no move left and the player wins.
	/// </summary>
	DotMovePath ShortestPath;

	public GameObject MainScreen;
	public GameObject GamePauseScreen;
	public GameObject GameOverScreen;
	public GameObject HelpScreen;

	public int MovesCount;
	public int BestCount;

	public Text txt_MovesCount;
	public Text txt_BestCount;

	//States
	public bool isGamePlay = true;
	public bool isGameOver;
	public bool isHelpEnabled;

	public AudioClip DotSlipSound;
	public AudioClip GameCompleteSound;
	public AudioClip GameOverSound;

	int DifficultyLevel = 0;

	/// <summary>
	/// Overwritten in OnEnable from the saved difficulty.
	/// </summary>
	int PreBlockedDot = 8;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{
		InputManager.OnMouseDownEvent += OnTouchDown;
		InputManager.OnTouchDownEvent += OnTouchDown;
		InputManager.OnBackButtonPressedEvent += OnBackButtonPressed;

		// The default of 1 makes the help screen open on the very first enable only, because the
		// count is increased and saved on every enable.
		int launchCount = PlayerPrefs.GetInt ("LaunchCount", 1);

		if (launchCount == 1) {
			HelpScreen.SetActive (true);
			CaptureTheCoinsGameController.instance.FadeInUIScreen (HelpScreen);
		}
		launchCount++;
		PlayerPrefs.SetInt ("LaunchCount", launchCount);

		DifficultyLevel = PlayerPrefs.GetInt ("DifficultyLevel", 2);
		// A stored value outside 0..2 matches no case and leaves PreBlockedDot at its previous
		// value, 8 at start.
		switch(DifficultyLevel)
		{
			case 0: //easy
				PreBlockedDot = 16;
				break;
			case 1: //medium
				PreBlockedDot = 12;
				break;
			case 2: //hard
				PreBlockedDot = 8;
				break;
		}

		// Must run before StartGamePlay, which lays the dots out from startPointX and startPointY.
		CalculateStartingPoint ();
		StartGamePlay();
	}

	void OnDisable()
	{
		// Removes exactly the handlers added in OnEnable, so a disabled screen receives no input.
		InputManager.OnMouseDownEvent -= OnTouchDown;
		InputManager.OnTouchDownEvent -= OnTouchDown;
		InputManager.OnBackButtonPressedEvent -= OnBackButtonPressed;
	}

	public void Show()
	{
		ContentPanel.SetActive (true);
	}

	public void Hide()
	{
		ContentPanel.SetActive (false);
	}

	//TouchDownEvent to interact with dots to make it blocked
	void OnTouchDown (Vector2 pos)
	{
		// Only colliders named "Circle-row-col" count; the ray reaches 10 units, and taps are
		// ignored unless isGamePlay is set.
		Ray ray = CaptureTheCoinsGameController.instance.UICamera.ScreenPointToRay (pos);
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10f);
		if (hit.collider != null && isGamePlay) {
			Debug.Log(string.Format("GamePlay.OnTouchDown - Hit:{0}", hit.collider.name));
			if (hit.collider.name.StartsWith("Circle-") && CaptureTheCoinsGameController.instance.isTouchAvailable) 
			{
				// The 0.5 second lock matches the 0.5 second target tween, so a second tap cannot
				// land while the target is still moving.
				CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);

				// For example "Circle-3-5" becomes "3-5", giving row 3 and column 5, the indices
				// StartGamePlay wrote into the name.
				string dotID = hit.collider.name.Replace("Circle-", string.Empty);
				int rowID = int.Parse(dotID.Split('-')[0]);
				int colID = int.Parse(dotID.Split('-')[1]);

				Dot currentDot = GameBoard [rowID] [colID];
				currentDot.isBlocked = true;
				currentDot.dotSprite.color = BlockedDotColor;
				// With its collider off, a blocked dot can no longer be hit by the raycast, so it
				// cannot be blocked twice.
				currentDot.dotSprite.GetComponent<Collider2D> ().enabled = false;
				CheckForDotMove ();
			}
		}
	}

	void OnBackButtonPressed()
	{
		// Back does nothing while help is open; otherwise it pauses a live round, resumes from the
		// pause panel, or goes home after game over.
		if (!isHelpEnabled) {
			if (isGamePlay && !isGameOver) {
				OnPauseButtonPressed ();
			} else if (!isGameOver) {
				CaptureTheCoinsPausePanel.instance.OnResumeButtonPressed();
			} else 
			{
				CaptureTheCoinsGameOverPanel.instance.OnHomeButtonPressed ();
			}
		}
	}

	//Public funciton to open game pause screen
	public void OnPauseButtonPressed()
	{
		// Guarded by the controller's touch lock, as every button here is, so a double tap within
		// 0.5 seconds does nothing.
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			GamePauseScreen.SetActive (true);
			CaptureTheCoinsGameController.instance.FadeInUIScreen(GamePauseScreen);
		}
	}

	public void OnHelpButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable && !isGameOver) {
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			HelpScreen.SetActive (true);
			CaptureTheCoinsGameController.instance.FadeInUIScreen (HelpScreen);
		}
	}

	//Disable all panels when control come back on main menu
	public void DisableGamePlay()
	{
		// Brings the main menu back in and fades this screen out.
		MainScreen.SetActive (true);
		CaptureTheCoinsGameController.instance.FadeInUIScreen (MainScreen);
		CaptureTheCoinsGameController.instance.FadeOutUIScreen (gameObject, true);
	}

	//function to generate board and related variables
	public void StartGamePlay()
	{
		// A fresh board is built each call; dots from earlier rounds are removed separately by
		// ResetBoard.
		GameBoard = new List<List<Dot>>();

		float dotCenterX = startPointX;
		float dotCenterY = startPointY;
		for(int i = 0; i < TotalRows; i++)
		{
			List<Dot> dotRow = new List<Dot>();
			for(int j = 0; j < TotalColumns; j++)
			{
				SpriteRenderer dotSprite = GenerateSprite();
				// The name encodes the row and column that OnTouchDown parses back out.
				dotSprite.name = "Circle-" + i.ToString () + "-" + j.ToString ();
				dotSprite.transform.parent = GamePlayBoard;
				dotSprite.transform.localScale = new Vector3(1,1,1);
				dotSprite.transform.localPosition = new Vector3(dotCenterX,dotCenterY,1);
				dotCenterX += DotRadius;
				dotRow.Add(new Dot(dotSprite,i,j,false));
			}
			// After row 0 (even) the next row starts at startPointX + DotRadius/2, and after row 1
			// it starts back at startPointX, so odd rows sit half a spacing to the right.
			dotCenterX = (i % 2 == 1)? startPointX :startPointX + DotRadius/2;
			dotCenterY -= DotRadius + RowSpaceOffset;
			GameBoard.Add (dotRow);
		}

		// The target is placed before pre-blocking so that its dot can be skipped below.
		GenerateCircle ();

		// On a 9 x 9 board on hard this picks 8 distinct ids from 0..80; id 23 maps to row 23 / 9
		// = 2 and column 23 % 9 = 5.
		List<int> blockedDotIds = GenerateRandomNumbers (PreBlockedDot, 0, TotalRows * TotalColumns);

		foreach (int id in blockedDotIds) {
			int row = id / TotalColumns;
			int col = id % TotalColumns;
			// A pick that lands on the target dot is skipped, so fewer than PreBlockedDot dots may
			// end up blocked.
			if (! GameBoard[row][col].isTargetDot) {
				GameBoard [row] [col].isBlocked = true;
				GameBoard [row] [col].dotSprite.color = BlockedDotColor;
				GameBoard [row] [col].dotSprite.GetComponent<Collider2D> ().enabled = false;
			}
		}

		isGamePlay = true;

		BestCount = PlayerPrefs.GetInt("BestCount", 0);
		
		txt_BestCount.text = "Best : " + BestCount.ToString().PadLeft(2, '0');

		// The best label stays hidden until a best score has been saved.
		if (BestCount == 0) {
			txt_BestCount.enabled = false;
		}

	}

	void GenerateCircle()
	{
		// Clears the flag on the previous round's target before a new one is chosen.
		if(TargetDot != null)
			TargetDot.isTargetDot = false;

		SpriteRenderer targetSprite = GenerateSprite ();
		targetSprite.sprite = ImgTarget;
		targetSprite.name = "TargetCircle";
		targetSprite.color = TargetDotColor;

		// The centre index is 4 for 9 rows and 5 for 10 rows.
		int rowCenter = (TotalRows % 2 == 0)? TotalRows/2 : (TotalRows-1)/2;
		int colCenter = (TotalColumns % 2 == 0)? TotalColumns/2 : (TotalColumns-1)/2;
	
		// Random.Range with int arguments excludes its upper bound, so the target lands one step
		// either side of the centre, for example rows 3 to 5 on a 9-row board.
		TargetDot = GameBoard [UnityEngine.Random.Range(rowCenter - 1, rowCenter + 2)] 
					[UnityEngine.Random.Range(colCenter - 1, colCenter + 2)];
		ObjectiveTarget = targetSprite.gameObject;
		ObjectiveTarget.transform.parent = TargetDot.dotSprite.transform;
		targetSprite.transform.localScale = new Vector3(1,1,1);
		TargetDot.isTargetDot = true;
		// Centred on its dot and pushed slightly nearer along z, so the target draws over the dot.
		ObjectiveTarget.transform.localPosition = new Vector3 (0, 0,-0.001f);
	}

	void CheckForDotMove ()
	{
		// Each direction returns its dots nearest first, so DirectionalDots[0] is always the dot
		// next to the target.
		ShortestPath = null;

		List<DotMovePath> dotPath = new List<DotMovePath>();

		// The order matters for ties: the strict < below keeps the earliest of several equally
		// short paths, so right-up wins a tie.
		dotPath.Add (GetRightUpDirection());
		dotPath.Add (GetRightDownDirection());
		dotPath.Add (GetLeftUpDirection());
		dotPath.Add (GetLeftDownDirection());
		dotPath.Add (GetLeftDirection());
		dotPath.Add (GetRightDirection());

		List<DotMovePath> validPath = new List<DotMovePath> ();

		foreach (DotMovePath path in dotPath) {
			if (!path.isPathBlocked)
				validPath.Add(path);
		}

		foreach (DotMovePath path in validPath) {
			if (ShortestPath != null) {
				if (path.PathLength < ShortestPath.PathLength) {
					ShortestPath = path;
				}
			} else {
				ShortestPath = path;
			}
		}

		// When no path is open, this falls back to the longest path among those with
		// initialUnBlockedDotsCount > 0, and the strict > keeps the earliest on ties.
		if (ShortestPath == null) {
			foreach (DotMovePath path in dotPath) {
				if (path.initialUnBlockedDotsCount > 0) {
					if (ShortestPath != null) {
						if (path.PathLength > ShortestPath.PathLength) {
							ShortestPath = path;
						}
					} else {
						ShortestPath = path;
					}
				}
			}
		}

		if (ShortestPath != null) {
			// A non-empty path means the target steps one dot along it and the move counter goes
			// up.
			if (TargetDot != null && ShortestPath.PathLength > 0 ) {
				TargetDot.isTargetDot = false;
				TargetDot = ShortestPath.DirectionalDots [0];
				TargetDot.isTargetDot = true; ObjectiveTarget.transform.parent = TargetDot.dotSprite.transform;
				// The target's local position is tweened back to 0,0 under its new parent, so it
				// slides onto the neighbouring dot.
				iTween.MoveTo (ObjectiveTarget, iTween.Hash ("x", 0, "y", 0, "islocal", true, "time", 0.5f));
				CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();

				MovesCount++;
				txt_MovesCount.text = "Moves : " + MovesCount.ToString().PadLeft(2, '0');

			} else {
				// A chosen path of length 0 means the target sits on the board edge; outsideDot is
				// a world point one step beyond it, for example top row and column 0 gives x +
				// 0.35 and y + 0.62 with the defaults.
				Vector2 outsideDot = new Vector2 (0, 0);
				if (TargetDot.rowID == 0 || TargetDot.rowID == TotalRows-1) {
					if (TargetDot.rowID == 0) {
						if (TargetDot.columnID == 0 || TargetDot.columnID == TotalColumns -1) {
							if (TargetDot.columnID == 0) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x + DotRadius/2,currentDot.y + (DotRadius + RowSpaceOffset));
							} else if (TargetDot.columnID == TotalColumns -1){
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x - DotRadius/2, currentDot.y + (DotRadius + RowSpaceOffset));
							}
						} else {
							Vector2 currentDot = TargetDot.dotSprite.transform.position;
							outsideDot = new Vector2(currentDot.x - DotRadius/2, currentDot.y + (DotRadius + RowSpaceOffset));
						}
					} else if(TargetDot.rowID == TotalRows-1) {
						if (TargetDot.columnID == 0 || TargetDot.columnID == TotalColumns-1) {
							if (TargetDot.columnID == 0) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x - DotRadius/2, currentDot.y - (DotRadius+RowSpaceOffset));
							} else if (TargetDot.columnID == TotalColumns-1) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x + DotRadius/2, currentDot.y - (DotRadius + RowSpaceOffset));
							}
						} else {
							Vector2 currentDot = TargetDot.dotSprite.transform.position;
							outsideDot = new Vector2(currentDot.x + DotRadius/2, currentDot.y - (DotRadius + RowSpaceOffset));
						}
					}
				} else if(TargetDot.columnID == 0 || TargetDot.columnID == TotalColumns-1) {
					if (TargetDot.columnID == 0) {
						if (TargetDot.rowID == 0 || TargetDot.rowID == TotalRows-1) {
							if (TargetDot.rowID == 0) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x + DotRadius/2, currentDot.y + (DotRadius + RowSpaceOffset));
							} else if (TargetDot.rowID == TotalRows-1) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x - DotRadius/2,  currentDot.y - (DotRadius + RowSpaceOffset));
							}
						} else {
							Vector2 currentDot = TargetDot.dotSprite.transform.position;
							if (TargetDot.rowID % 2 == 0) {
								outsideDot = new Vector2(currentDot.x - DotRadius/2, currentDot.y + (DotRadius + RowSpaceOffset));
							} else {
								outsideDot = new Vector2(currentDot.x - DotRadius, currentDot.y);
							}
						}
					} else if(TargetDot.columnID == TotalColumns-1) {
						if (TargetDot.rowID == 0 || TargetDot.rowID == TotalRows-1) {
							if (TargetDot.rowID == 0) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x - DotRadius/2, currentDot.y - (DotRadius + RowSpaceOffset));
							} else if (TargetDot.rowID == TotalRows-1) {
								Vector2 currentDot = TargetDot.dotSprite.transform.position;
								outsideDot = new Vector2(currentDot.x - DotRadius/2,  currentDot.y - (DotRadius + RowSpaceOffset));
							}
						} else {
							Vector2 currentDot = TargetDot.dotSprite.transform.position;
							if (TargetDot.rowID % 2 == 0) {
								outsideDot = new Vector2(currentDot.x + DotRadius, currentDot.y);
							} else {
								outsideDot = new Vector2(currentDot.x + DotRadius/2, currentDot.y + (DotRadius + RowSpaceOffset));
							}
						}
					}
				}

				// Without "islocal", iTween treats outsideDot as a world position, which matches
				// the transform.position values used above.
				iTween.MoveTo (ObjectiveTarget, iTween.Hash ("x", outsideDot.x, "y", outsideDot.y, "time", 0.5f));
				iTween.FadeTo (ObjectiveTarget, 0, 0.5f);

				//Game Over
				GameOverScreen.SetActive(true);

				if (CaptureTheCoinsGameController.instance.isSoundAvailable)
					GetComponent<AudioSource>().PlayOneShot(DotSlipSound);
				CaptureTheCoinsGameController.instance.FadeInUIScreen (GameOverScreen);
				CaptureTheCoinsGameOverPanel.instance.OnGameOver(false);

				isGamePlay = false;
			}
		} else {
			// This is the win branch. A BestCount of 0 means no record yet, so the first win
			// always saves; afterwards only fewer moves replace it, for example a best of 12
			// beaten by 9.
			if(MovesCount < BestCount || BestCount == 0)
			{
				BestCount = MovesCount;
				PlayerPrefs.SetInt("BestCount", BestCount);
				
				txt_BestCount.text = "Best : " + BestCount.ToString().PadLeft(2, '0');
				txt_BestCount.enabled = true;
			}

			GameOverScreen.SetActive(true);
			CaptureTheCoinsGameController.instance.FadeInUIScreen (GameOverScreen);
			CaptureTheCoinsGameOverPanel.instance.OnGameOver(true);

			//Game Over
			GameOverScreen.SetActive(true);
			
			if (CaptureTheCoinsGameController.instance.isSoundAvailable)
				GetComponent<AudioSource>().PlayOneShot(GameCompleteSound);
			
			isGamePlay = false;
		}
	}

	DotMovePath GetRightUpDirection(){
		List<Dot> singlePath = new List<Dot> ();
		// Because odd rows are shifted right, the up-right neighbour of an even-row dot keeps its
		// column, while for an odd-row dot it is column + 1.
		int column = (TargetDot.rowID % 2 == 0)? TargetDot.columnID :  TargetDot.columnID +1;
		for (int i = TargetDot.rowID - 1; i >= 0; i--) {
			// Once the column leaves the board it is no longer changed, so the remaining rows add
			// nothing and the path ends at the edge.
			if(column < TotalColumns && i >= 0 && column >= 0)
			{
				singlePath.Add(GameBoard[i][column]);
				// After an odd row, the next row up is even and lies half a step left, so the
				// column increases to keep going right.
				if(i % 2 == 1)
				column++;
			}
		}
		return new DotMovePath(singlePath);
	}
	
	DotMovePath GetRightDownDirection(){
		List<Dot> singlePath = new List<Dot> ();
		// Uses the same column rule as the up-right direction, mirrored to go downwards.
		int column = (TargetDot.rowID % 2 == 0)? TargetDot.columnID :  TargetDot.columnID +1;
		for (int i = TargetDot.rowID + 1; i < TotalRows; i++) {
			if(column < TotalColumns && i >= 0 && column >= 0)
			{
				singlePath.Add(GameBoard[i][column]);
				if(i % 2 == 1)
				column++;
			}
		}
		return new DotMovePath(singlePath);
	}
	
	DotMovePath GetLeftUpDirection(){
		List<Dot> singlePath = new List<Dot> ();
		// From an even row, the left-side neighbour in the next row is column - 1; from an odd row
		// it keeps the column.
		int column = (TargetDot.rowID % 2 == 0)? TargetDot.columnID - 1:  TargetDot.columnID;
		for (int i = TargetDot.rowID - 1; i >= 0; i--) {
			if(column < TotalColumns && i >= 0 && column >= 0)
			{
				singlePath.Add(GameBoard[i][column]);
				// After an even row, the next row is odd and lies half a step right, so the column
				// decreases to keep going left.
				if(i % 2 == 0)
				column--;
			}
		}
		return new DotMovePath(singlePath);
	}

	DotMovePath GetLeftDownDirection(){
		List<Dot> singlePath = new List<Dot> ();
		int column = (TargetDot.rowID % 2 == 0)? TargetDot.columnID - 1:  TargetDot.columnID;
		for (int i = TargetDot.rowID + 1; i < TotalRows; i++) {
			if(column < TotalColumns && i >= 0 && column >= 0)
			{
				singlePath.Add(GameBoard[i][column]);
				if(i % 2 == 0)
					column--;
			}
		}
		return new DotMovePath(singlePath);
	}
	
	DotMovePath GetLeftDirection(){
		List<Dot> singlePath = new List<Dot> ();
		int row = TargetDot.rowID;
		// Walks the same row leftwards from the adjacent column to column 0.
		for (int i= TargetDot.columnID - 1; i >= 0; i--) {
			if(i >= 0 && row >= 0)
			singlePath.Add(GameBoard[row][i]);
		}
		return new DotMovePath(singlePath);
	}
	
	DotMovePath GetRightDirection(){
		List<Dot> singlePath = new List<Dot> ();
		int row = TargetDot.rowID;
		// Walks the same row rightwards from the adjacent column to the last column.
		for (int i = TargetDot.columnID + 1; i < TotalColumns; i++) {
			if(i >= 0 && row >= 0)
			singlePath.Add(GameBoard[row][i]);
		}
		return new DotMovePath(singlePath);
	}

	//Calculate dot starting point
	void CalculateStartingPoint()
	{
		// This centres the grid including the half-step row shift; with 9 columns and a DotRadius
		// of 0.7, x starts at -(0.35 * 8 + 0.175) = -2.975 and y at 0.31 * 8 = 2.48 for 9 rows.
		startPointX = - (DotRadius/2 * (TotalColumns - 1) + DotRadius/4);
		startPointY = ((DotRadius+RowSpaceOffset)/2) * (TotalRows - 1);
	}

	//function to generate dot
	SpriteRenderer GenerateSprite()
	{
		// Each dot is a new GameObject with a SpriteRenderer and a CircleCollider2D; the collider
		// is what the touch raycast hits.
		GameObject obj = new GameObject("sprite",typeof(SpriteRenderer));
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		renderer.sortingLayerName = GamePieceSortingLayerName;
		renderer.sprite = ImgDot;
		obj.AddComponent(typeof(CircleCollider2D));
		renderer.color = NormalDotColor;
		return renderer;
	}
	

	public List<int> GenerateRandomNumbers(int totalNumbers, int minRange, int maxRange)
	{
		// Returns totalNumbers distinct values from [minRange, maxRange): every value appears once
		// in the list, which is shuffled before its first totalNumbers entries are taken.
		List<int> randomList = new List<int> ();
		List<int> pickedNumbers = new List<int> ();
		
		for(int i = minRange; i < maxRange; i++)
		{
			randomList.Add(i);
		}
		
		randomList.Shuffle();
		randomList.Shuffle();
		
		for(int i = 0; i < totalNumbers; i++)
		{
			pickedNumbers.Add(randomList[i]);
		}	
		return pickedNumbers;
	}


	/// <summary>
	/// Resets the board.
	/// </summary>
	public void ResetBoard()
	{
		// Destroying the dots also removes the target sprite, since it is parented under a dot.
		MovesCount = 0;
		txt_MovesCount.text = "Moves : " + 0.ToString().PadLeft(2, '0');

		CaptureTheCoinsGameController.instance.FadeInUIScreen (gameObject);

		foreach (Transform child in GamePlayBoard.transform) {
			Destroy(child.gameObject);
		}
	}
}
