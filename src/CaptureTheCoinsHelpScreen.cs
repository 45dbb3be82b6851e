/*
 * Pauses play while the help panel shows: enabling it clears isGamePlay, hides the board and
 * pauses music, and disabling it restores isGamePlay and resumes music only if sound is on.
 */
using UnityEngine;

public class CaptureTheCoinsHelpScreen : MonoBehaviour {
	
	void OnEnable()
	{
		CaptureTheCoinsGamePlay.instance.isHelpEnabled = true;
		CaptureTheCoinsGamePlay.instance.isGamePlay = false;
		CaptureTheCoinsGamePlay.instance.Hide ();
		MasterAudio.PauseAllPlaylists ();
	}

	void OnDisable()
	{
		CaptureTheCoinsGamePlay.instance.isHelpEnabled = false;
		CaptureTheCoinsGamePlay.instance.isGamePlay = true;
		if(CaptureTheCoinsGameController.instance.isSoundAvailable)
			MasterAudio.ResumeAllPlaylists ();
	}

	public void OnOkButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable) {
			CaptureTheCoinsGamePlay.instance.Show();
			CaptureTheCoinsGameController.instance.DisableTouchForDelay (0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect ();
			// The board is shown again before the panel fades out, and the OnDisable above then
			// restores play.
			CaptureTheCoinsGameController.instance.FadeOutUIScreen (gameObject, true);
		}
	}
}
