/*
 * Displays one online puzzle entry with author, download and like counts, rank and a downloaded
 * thumbnail, plus save, rate, share and play buttons. Update compares the public dataContext and
 * Rank with the values last drawn and redraws when either changes. Each refresh stores the puzzle
 * in every button's value, so click handlers read the puzzle back from the button that raised
 * them. The like handler updates that shared puzzle object and then asks for the count to be
 * redrawn.
 */
using UnityEngine;
using System.Collections;
using ValviTix.Services;

public class OnlineLevelButton : MonoBehaviour {
    public ShadowedText downloadsText;
    public ShadowedText likesText;
    public ShadowedText ratingsText;
    public ShadowedText authorText;
    public ShadowedText rankLabel;

    public Transform thumbnail;
    public SpriteRenderer thumbnailRenderer;
    public GameObject thumbnailPlaceholder;
    public Vector2 thumbnailSize;
    public Thumbnail thumbnailTexture;

    public GUIButton saveButton;
    public GUIButton rateButton;
    public GUIButton shareButton;
    public GUIButton playButton;

    public PuzzleData dataContext;
    private PuzzleData _currentDataContext;

    public string highLightColor = "orange";

    /// <summary>
    /// Starts at -2 so that it differs from Rank's default of 0, and the first Update redraws even
    /// with no data context unless Rank was set to -2.
    /// </summary>
    private int _rank = -2;
    public int Rank { get; set; }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(_currentDataContext != dataContext || _rank != this.Rank)
        {
            _rank = this.Rank;
            OnDataContextChanged(_currentDataContext, dataContext);
        }
	}
    
    private void OnDataContextChanged(PuzzleData oldData, PuzzleData newData)
    {
        _currentDataContext = newData;

        if (_currentDataContext != null)
        {
            authorText.Text = _currentDataContext.AuthorName;
            downloadsText.Text = _currentDataContext.downloadcount.ToString();
            likesText.Text = _currentDataContext.Likes.ToString();
            ratingsText.Text = "not rated";
            rankLabel.Text = string.Format("# {0}",this.Rank);

            // The buttons carry the same PuzzleData instance this component reads its counts from,
            // so a like recorded through a button shows up here.
            saveButton.value = playButton.value = shareButton.value = rateButton.value = _currentDataContext;

            saveButton.enabled = playButton.enabled = shareButton.enabled = rateButton.enabled = true;
            StartCoroutine(LoadThumbnailCoro());
        }
        else
        {
            authorText.Text = "unknown";
            downloadsText.Text = string.Empty;
            likesText.Text = "0";
            ratingsText.Text = "0.0";
            // Without data the thumbnail fades out and all four buttons are cleared and disabled.
            HideThumbnail(0.3f);
            rankLabel.Text = string.Empty;

            saveButton.value = playButton.value = shareButton.value = rateButton.value = null;

            saveButton.enabled = playButton.enabled = shareButton.enabled = rateButton.enabled = false;
        }
    }

    private IEnumerator LoadThumbnailCoro()
    {
        var url = _currentDataContext.imageuri;
        
        // The url is read before the first yield, and the placeholder fades in while the download
        // is pending.
        HideThumbnail(0.3f);

        var www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            Debug.Log("Found thumbnail:" + url);

            // thumbnail found
            thumbnailTexture = new Thumbnail(www.texture);

            var sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            // The smaller of the two ratios keeps the aspect: for a 2 x 1 thumbnailSize and a 256
            // x 256 texture, 2/256 and 1/256 give a scale of 1/256, so the height limits it.
            var maxScale = Mathf.Min(thumbnailSize.x / www.texture.width, thumbnailSize.y / www.texture.height);

            // fit the thumbnail into thumbnailSize ( in the spirit of AspectFit )
            this.thumbnailRenderer.gameObject.transform.localScale = new Vector3(maxScale, maxScale, 1);
            this.thumbnailRenderer.sprite = sprite;

            ShowThumbnail(1);
        }
        else
        {
            Debug.Log("Thumbnail not found: " + url);
            // On a failed download the placeholder stays visible and sharing later gets no
            // thumbnail.
            thumbnailTexture = null;
        }
    }

    private void ShowThumbnail(float fadeTime)
    {
        // Cross-fades the sprite in against the placeholder; HideThumbnail does the reverse.
        iTween.FadeTo(this.thumbnailRenderer.gameObject, 1f, fadeTime);
        iTween.FadeTo(this.thumbnailPlaceholder, 0f, fadeTime);
    }

    private void HideThumbnail(float fadeTime)
    {
        iTween.FadeTo(this.thumbnailRenderer.gameObject, 0f, fadeTime);
        iTween.FadeTo(this.thumbnailPlaceholder, 1f, fadeTime);
    }

    private void PlayOnlineLevelButtonClicked(GUIButton button)
    {
    }

    private void SaveOnlineLevelButtonClicked(GUIButton button)
    {
    }

    private void LikeOnlineLevelButtonClicked(GUIButton button)
    {
        var puzzle = button.value as PuzzleData;

        PuzzleBank.SharedInstance.LikePuzzle(puzzle, ZALRADEXPlayer.SharedInstance.Id, result =>
        {
            if (result.Status == ServiceResponseStatus.Success)
            {
                if (result.Data.Succeeded)
                {
                    puzzle.Likes = result.Data.NewCount;

                    // SendMessageUpwards reaches this object and its ancestors, so
                    // UpdateLikesCount redraws from the PuzzleData whose Likes was just set;
                    // failures other than already-liked show nothing.
                    button.SendMessageUpwards("UpdateLikesCount", SendMessageOptions.DontRequireReceiver);
                }
                else if ((PuzzleLikeErrorCode)result.Data.ErrorCode == PuzzleLikeErrorCode.ErrorAlreadyLiked)
                {
                    MessageBoxManager.ShowMessageBox(string.Empty, "You already liked this puzzle.", string.Empty,
                        string.Empty, ZALRADEXMessageBoxButtons.Close, null);
                }
            }
        });
    }

    private void UpdateLikesCount()
    {
        if (_currentDataContext != null)
        {
            likesText.Text = _currentDataContext.Likes.ToString();
        }
        else
        {
            likesText.Text = "0";
        }
    }

    private void ShareOnlineLevelButtonClicked(GUIButton button)
    {
        if(_currentDataContext != null)
        {
            // The share scene receives the current scene name to return to and whatever thumbnail
            // has loaded so far, which may be null.
            ShareScene.NavigateBackTarget = Application.loadedLevelName;
            ShareScene.PuzzleThumbnail = this.thumbnailTexture;
            ShareScene.ShareLevel(_currentDataContext, false);
        }
        else
        {
            MessageBoxManager.ShowMessageBox("Sorry", "We can't share this puzle at the moment.", string.Empty,
                string.Empty, ZALRADEXMessageBoxButtons.Close, null);
        }
    }
}
