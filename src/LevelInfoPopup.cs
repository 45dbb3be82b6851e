/*
 * Slides a level info card onto the screen through a FollowCamera on the same object, keeps it up
 * for visibleTime seconds, then slides it out and deactivates it. A single countdown, _timeToHide,
 * drives both the automatic hide and the later deactivation, which waits for the exit animation to
 * finish.
 */
using UnityEngine;


public class LevelInfoPopup : MonoBehaviour {
    public TextMesh goalTextmesh;
    public TextMesh levelTextmesh;
    public TextMesh titleTextmesh;

    private FollowCamera _followCamera;

    private float _timeToHide;
    public float showAnimationDuration = 0.5f;
    public float visibleTime = 5.0f;

    public Vector2 dockOriginHidden = new Vector2(0.5f, 1.1f);
    public Vector2 dockOriginVisible = new Vector2(0.5f, 0.5f);

    private bool _isVisible = true;
    public bool IsVisible
    {
        get { return _isVisible; }
    }

	// Use this for initialization; Awake runs as soon as Show activates the popup.
	void Awake () {
	    _followCamera = this.gameObject.GetComponent<FollowCamera>();
	}
	
	// Update is called once per frame
	void Update () {
	    // The timer keeps falling after Hide sets it to 0; with showAnimationDuration 0.5 the
	    // object is deactivated once it passes -0.5, about half a second after the slide-out
	    // starts.
	    _timeToHide -= UnityEngine.Time.deltaTime;

        if (IsVisible)
        {
            if (_timeToHide <= 0)
            {
                Hide();
            }
        }
	    else
        {
            if (_timeToHide < -this.showAnimationDuration)
            {
                this.gameObject.SetActive(false);
            }
        }
	}

    public void SetText(string title, string level, string goal)
    {
        // Text uses rich-text color tags; an empty level leaves the level line blank and an empty
        // goal prints "Not set".
        this.titleTextmesh.text = string.Format("<color=orange>{0}</color>", title);

        if (string.IsNullOrEmpty(level))
        {
            this.levelTextmesh.text = string.Empty;
        }
        else
        {
            this.levelTextmesh.text = string.Format("<color=orange>{0}</color> {1}", "Level", level);
        }

        if (string.IsNullOrEmpty(goal))
        {
            goal = "Not set";
        }

        this.goalTextmesh.text = string.Format("<color=orange>{0}</color> {1}", "Goal", goal);
    }

	public void Show()
	{
		this._timeToHide = this.visibleTime;
        this._isVisible = true;
		
		// A fresh activation slides in from the hidden dock position; an already active popup
		// animates from where it is, so calling Show again mainly restarts the countdown.
		if(!this.gameObject.activeSelf)
		{
            this.gameObject.SetActive(true);
            this._followCamera.AnimateOrigin(this.dockOriginHidden, this.dockOriginVisible, this.showAnimationDuration);
        }
		else
		{
            this._followCamera.AnimateOrigin(this.dockOriginVisible, this.showAnimationDuration);
		}
	}

	public void Hide()
    {
        this._timeToHide = 0;
        this._isVisible = false;

        this._followCamera.AnimateOrigin(this.dockOriginHidden, this.showAnimationDuration);
    }

    private void CloseLevelInfoPopup()
    {
        this.Hide();
    }
}
