using BradaVik;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardPanel : MonoBehaviour {
	public ListView _listView;
	public ShadowedText paneTitle;
	public bool useTestData;
	public ShadowedText message;

	// Use this for initialization
	void Start () {
		LoadLeaderboardHelper();

		message.Text = string.Empty;
	}

	/// <summary>
	/// Runs as a coroutine so the progress indicator can draw before the friends-score request
	/// starts. The callback hides the indicator whatever the result.
	/// </summary>
	IEnumerator DownloadFacebookLeaderboardCoro() {

		ProgressIndicator.Show("Downloading scores...");
		//wait for the screen to be updated before continuing the coro, otherwise the entire coro would be done in one frame and the screen will never update with the next message
		yield return new WaitForEndOfFrame();

		BradaVik.Utility.Social.FacebookGetFriendsScore((object result) =>
			{
				ProgressIndicator.Hide();
				// A result that is not a list leaves the current rows as they are.
				if (result != null && result is IList) {
					_listView.ItemsSource = (IList)result;
				}
			}
		);

	}

	// Update is called once per frame
	void Update () 
	{
		if(useTestData) {
			useTestData = false;
		}
	}

	void LoadLeaderboardHelper() {
		
		// Does not start another load while the game manager reports one in progress.
		if(ZALRADEXGameManager.SharedInstance.IsLoadingLeaderboard) {
			return;
		}
		StartCoroutine(LoadLeaderboardCoro());
	}

	/// <summary>
	/// Binds an empty list, which clears the rows. The yield only makes this a coroutine.
	/// </summary>
	IEnumerator LoadLeaderboardCoro() {

		List<object> items = new List<object>();

		_listView.ItemsSource = items;

		yield return null;
	}

	void OnFacebookButtonClicked(GUIButton button) {
		if(!BradaVik.Utility.Social.IsFacebookConnected) {
			BradaVik.Utility.Social.FacebookLogin(string.Empty, "publish_actions,user_photos", (success) => 
				{

				}
			);
		} else {

			BradaVik.Utility.Social.FacebookGetFriendsScore((result) =>
				{
					if(result !=null && result is IList) {
						_listView.ItemsSource = (IList)result;
					} 
				}
			);
		}
	}
}
