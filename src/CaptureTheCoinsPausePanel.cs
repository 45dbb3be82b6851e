using UnityEngine;

/// <summary>
/// The pause screen: while it shows, play is suspended and the board hidden so no tap reaches it.
/// </summary>
public class CaptureTheCoinsPausePanel : MonoBehaviour
{
	public static CaptureTheCoinsPausePanel instance;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		CaptureTheCoinsGamePlay.instance.isGamePlay = false;
		CaptureTheCoinsGamePlay.instance.Hide();
	}

	void OnDisable()
	{
		CaptureTheCoinsGamePlay.instance.isGamePlay = true;
		CaptureTheCoinsGamePlay.instance.Show();
	}

	public void OnResumeButtonPressed()
	{
		if (CaptureTheCoinsGameController.instance.isTouchAvailable)
		{
			CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);
			CaptureTheCoinsGameController.instance.AddButtonTouchEffect();
			CaptureTheCoinsGameController.instance.FadeOutUIScreen(gameObject, true);
		}
	}
}
