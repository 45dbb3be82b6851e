/*
 * Shows a tip whose text and tutorial link are set up in Awake. A suppressed tip is destroyed in
 * Start, and closing fades the tip out and, unless it is kept, destroys it.
 */
using UnityEngine;

public class TipBox : MonoBehaviour
{
	public bool dontDestroyWhenClose;
	public string[] additionalCommands;
	public UITutorial tutorial;
	public string Text;
	public string TipSettingKey;
	
	private TextMesh innerText;
	private bool closing;
	
	private void OnTipBoxCloseButtonClicked(GUIButton button)
	{
		if (this.tutorial != null && this.tutorial.suppressWhenTapped == true)
		{
			this.tutorial.Suppress();
		}

		this.Close();
	}

	private void Awake()
	{
		this.innerText = this.gameObject.GetComponentInChildren<TextMesh>();
        if (this.innerText != null)
        {
            this.innerText.text = this.Text;
        }

		if (this.tutorial != null)
		{
			this.tutorial.settingKey = TipSettingKey;
			
			// Reading the setting here, before Start, lets Start see the suppressed state.
			this.tutorial.ReadSetting();
		}
    }

	private void Start()
	{
		if (this.tutorial != null && this.tutorial.suppressed == true)
		{
			Destroy(this.gameObject);
		}
	}

	public void Close()
	{
		// The flag stops repeated closes from restarting the fade or scheduling another destroy;
		// the 0.6 s delay lets the 0.5 s fade finish first.
		if (this.closing == true)
		{
			return;
		}

		this.closing = true;

		iTween.FadeTo(this.gameObject, 0f, 0.5f);

		if (this.dontDestroyWhenClose == false)
		{
			Destroy(this.gameObject, 0.6f);
		}
	}

	public void Show()
	{
		// A kept tip shown again can be closed again.
		this.closing = false;
		iTween.FadeTo(this.gameObject, 1, 0.3f);
	}

	public void Hide()
	{
		this.Close();
	}
}
