/*
 * Panel for sharing a puzzle level. Update polls the public dataContext, and when the reference
 * changes OnDataContextChanged rebuilds the share message, fills the text box and configures and
 * enables the Facebook and Twitter buttons. A null context clears the text box and disables both
 * buttons instead. The Facebook handler posts the text box contents with a JPEG of the thumbnail
 * while a progress indicator is shown. The Twitter handler only shows a not-connected message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareLevelPanel : MonoBehaviour
{
    public Thumbnail thumbnailObject;
    public Transform thumbnail;
    public InputField textBox;
    public FacebookButton facebookButton;
    public TwitterButton twitterButton;
	public ValviTix.Services.PuzzleData dataContext;
	private ValviTix.Services.PuzzleData _currentDataContext;

    /// <summary>
    /// A composite format whose {0} is replaced by the puzzle short id. If left empty, Start fills
    /// in a default.
    /// </summary>
    public string messageFormat;
    public string highLightColor = "orange";

	void Start()
	{
        if (string.IsNullOrEmpty(messageFormat))
        {
            messageFormat = "Hey, check out this custom level I just created at\nhttp://skatequest.example/level={0}";
        }
        
        if (!BradaVik.Utility.Social.IsFacebookConnected)
        {
            // Without a Facebook session, the button is faded to half opacity over 0.5 seconds.
            // OnFacebookButtonClicked still checks the connection again on its own.
            iTween.FadeTo(facebookButton.gameObject, 0.5f, 0.5f);
        }
	}

	void Update()
	{
		// Compares references, so assigning a different object triggers a refresh, but changing
		// fields of the same object does not.
		if (_currentDataContext != dataContext)
		{
			OnDataContextChanged(_currentDataContext, dataContext);
		}
    }

	void OnDataContextChanged(ValviTix.Services.PuzzleData oldData, ValviTix.Services.PuzzleData newData)
	{
		_currentDataContext = newData;

		if (_currentDataContext != null)
		{
			// The visible message follows messageFormat, while the link uses a fixed pattern.
			// Facebook posts textBox.text, so any edits the user makes to the box are what gets
			// shared.
			var msg = string.Format(messageFormat, _currentDataContext.shortid);
            var link = string.Format("http://skatequest.example/level={0}", ShareScene.PuzzleData.shortid);
			textBox.text = msg;
            // The chained assignment enables both button components together; the null branch
            // below disables both together.
            facebookButton.enabled = twitterButton.enabled = true;
            twitterButton.link = link;
            twitterButton.statusText = msg;
            facebookButton.linkName = "Skate Quest Puzzle Game";
            facebookButton.link = link;
            facebookButton.linkDescription = msg;
		}
		else
		{
			textBox.text = string.Empty;
            facebookButton.enabled = twitterButton.enabled = false;
		}
	}

    private void OnFacebookButtonClicked(GUIButton button)
    {
		if (BradaVik.Utility.Social.IsFacebookConnected)
		{

            if (thumbnailObject != null)
            {
                // The indicator is hidden only inside the post callback, so it stays up until the
                // post reports back.
                ProgressIndicator.Show("Sharing ...");
                BradaVik.Utility.Social.PostFacebookFeed(textBox.text, "Check out this Skate Quest level!", string.Empty, 
                    "http://nstll.com/skatequest", "image/jpeg", "SkateQuestScreenshot.jpg", thumbnailObject.GetEncodedJpegData(),
                    o =>
                    {
                        ProgressIndicator.Hide();
                    });
			}
			else
			{
				MessageBoxManager.ShowMessageBox("Cannot share to Facebook", "Failed to create image for sharing.", 
                    string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close);
			}
		}
		else
		{
			MessageBoxManager.ShowMessageBox("Cannot share to Facebook", "You're not connected to Facebook.",
                string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close);
		}
	}

	private void OnTwitterButtonClicked(GUIButton button)
	{
        // Always shows the not-connected message, whatever the data context holds.
        MessageBoxManager.ShowMessageBox("Cannot share to Twitter", "You're not connected to Twitter.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close);
    }
}
