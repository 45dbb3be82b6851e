/*
 * A message box placed in the world that shows a title, a body and a centred row of pooled
 * buttons, and reports how it was closed. Callers set currentButtonsSetting first, because
 * SetButtons reads it to give each button its value. They then call SetButtons, SetTitle and
 * SetBody, and open the box with OnIsOpenChanged(true). Opening resets the result and the
 * visibleTimeDelta timer and switches button colliders on after delayEnableInput seconds.
 * OnMessageBoxButtonClicked maps a button's value to a result by button kind, and Dismiss gives
 * Cancel. Both raise Closing and then a one-shot Completed callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class GUIMessageBox : MonoBehaviour {

	public Transform fullBackground;
	/// <summary>
	/// Distance between the centres of neighbouring buttons on the x axis, used by SetButtons to
	/// lay the row out around x = 0.
	/// </summary>
	public float buttonSpacing = 2.5f;
	
	public Transform background;
	public GameObject ContentPanel;
	public GameObject ButtonsPanel;
	
	public ShadowedText titleText;
	public ShadowedText bodyText;
	
	public GameObject buttonPrefab;
	/// <summary>
	/// Pool of button instances that SetButtons grows when more labels are needed; surplus entries
	/// are only hidden, never destroyed.
	/// </summary>
	public List<GUIButton> buttons = new List<GUIButton>();
	/// <summary>
	/// The buttons shown by the last SetButtons call; only these get their colliders switched back
	/// on.
	/// </summary>
	public List<GUIButton> visibleButtons;
	internal float visibleTimeDelta;
	

	public ZALRADEXMessageBoxResult result;
	public Action<GUIButton, ZALRADEXMessageBoxResult> Closing;
	public Action<GUIButton, ZALRADEXMessageBoxResult> Completed;

	public ZALRADEXMessageBoxButtons currentButtonsSetting;

	/// <summary>
	/// Seconds after opening before button colliders are enabled and before Dismiss takes effect.
	/// </summary>
	internal float delayEnableInput = 0.5f;

	void Update ()
	{
		visibleTimeDelta += Time.deltaTime;
	}

	public void SetTitle(string text)
	{
		titleText.Text = text;
	}
	
	public void SetBody(string text)
	{
		bodyText.Text = text;
	}

	public void SetButtons(string[] buttonTexts)
	{
		SetButtons(buttonPrefab, buttonTexts);
	}

	/// <summary>
	/// Hides every pooled button, then shows the first buttonTexts.Length of them with their
	/// labels, values and x positions.
	/// </summary>
	public void SetButtons (GameObject prefab, string[] buttonTexts)
	{
		foreach (GUIButton ii in buttons)
		{
			ii.gameObject.SetActive(false);
		}
		visibleButtons = new List<GUIButton>();
		
		float delta = buttonSpacing;
		// The row is centred on x = 0. With spacing 2.5 and two labels, pos starts at -1.25 and
		// the second button lands at 1.25; three labels give -2.5, 0 and 2.5.
		float pos = -0.5f * delta * (buttonTexts.Length - 1);

		while (buttons.Count < buttonTexts.Length)
		{
			GameObject go = (GameObject)GameObject.Instantiate(prefab);
			go.transform.parent = ButtonsPanel.transform;
			GUIButton button = go.GetComponent<GUIButton>();
			// New buttons start at z = -0.1 under ButtonsPanel; the loop below sets their x, and
			// their y stays 0.
			go.transform.localPosition = new Vector3(0, 0, -0.1f);
			buttons.Add(button);
		}
		
		for (int i = 0; i < buttons.Count; i++) {
			if (i >= buttonTexts.Length) {
				buttons[i].gameObject.SetActive(false);
			} else {
				visibleButtons.Add(buttons[i]);
				buttons[i].gameObject.SetActive(true);
				buttons[i].transform.FindChild("Text").GetComponent<ShadowedText>().Text = buttonTexts[i];
				if (currentButtonsSetting == ZALRADEXMessageBoxButtons.Custom)
				{
					// Custom button results start at CustomButton1 and follow the button index
					buttons[i].value = ZALRADEXMessageBoxResult.CustomButton1 + i;
				}
				else
				{
					// Set default: When index=0 means YES or OK
					// When index=1 means NO or CANCEL
					buttons[i].value = i;
				}
				buttons[i].transform.localPosition = new Vector3(pos, buttons[i].transform.localPosition.y, buttons[i].transform.localPosition.z);
				pos += delta;
			}
		}
	}

	/// <summary>
	/// Opening activates the GameObject, resets the timer and result, fades the dimmed full
	/// background in and shows the panels; closing hides those three again.
	/// </summary>
	internal virtual void OnIsOpenChanged(bool newValue)
	{
		if (newValue)
		{
			if (!gameObject.activeSelf)
				gameObject.SetActive(true);

			visibleTimeDelta = 0;
			result = ZALRADEXMessageBoxResult.None;

			fullBackground.gameObject.SetActive(true);
			iTween.FadeFrom(fullBackground.gameObject, 0, 0.3f);

			background.gameObject.SetActive(true);
			ContentPanel.gameObject.SetActive(true);
			
			if (delayEnableInput > 0)
			{
				foreach (GUIButton ii in buttons)
				{
					// Every pooled collider goes off here, but EnableButtons turns on only the
					// visible ones, so buttons hidden by SetButtons stay unclickable.
					ii.GetComponent<Collider2D>().enabled = false;
				}
				
				StartCoroutine(DelayEnableButtons(delayEnableInput));
			}
			else
			{
				EnableButtons();
			}
		}
		else
		{
			// float.MinValue keeps visibleTimeDelta far below delayEnableInput however many frames
			// pass, so Dismiss does nothing while the box is closed.
			visibleTimeDelta = float.MinValue;

			fullBackground.gameObject.SetActive(false);
			background.gameObject.SetActive(false);
			ContentPanel.gameObject.SetActive(false);
		}
	}

	private IEnumerator DelayEnableButtons(float delay)
	{
		yield return new WaitForSeconds(delay);

		EnableButtons();
	}

	private void EnableButtons()
	{
		foreach (GUIButton ii in visibleButtons)
		{
			ii.GetComponent<Collider2D>().enabled = true;
		}
	}

	/// <summary>
	/// The Ok and Close kinds ignore the button's value. YesNo and OkCancel test only for value 0,
	/// so any other value gives No or Cancel. Closing always fires before Completed.
	/// </summary>
	private void OnMessageBoxButtonClicked(GUIButton button)
	{
		// index of buttons and result ZALRADEXMessageBoxResult.Ok or ZALRADEXMessageBoxResult.yes is start from 0
		switch(currentButtonsSetting)
		{
		case ZALRADEXMessageBoxButtons.YesNo:
			// 0=YES : 1=NO
			result = (int)button.value == 0 ? ZALRADEXMessageBoxResult.Yes : ZALRADEXMessageBoxResult.No;
			break;
		case ZALRADEXMessageBoxButtons.OkCancel:
			// 0=OK : 1=CANCEL
			result = (int)button.value == 0 ? ZALRADEXMessageBoxResult.Ok : ZALRADEXMessageBoxResult.Cancel;
			break;
		case ZALRADEXMessageBoxButtons.Ok:
			result = ZALRADEXMessageBoxResult.Ok;
			break;
		case ZALRADEXMessageBoxButtons.Close:
			result = ZALRADEXMessageBoxResult.Cancel;
			break;
		case ZALRADEXMessageBoxButtons.Custom:
			// value set above starts at 5
			result = (ZALRADEXMessageBoxResult)button.value;
			break;
		}
		
		if (Closing != null)
		{
			Closing(button, result);
		}
		
		OnCompleted(button, result);
	}

	private void OnFullBackgroundClicked(GUIButton button) {
		Dismiss();
	}
	
	public void Dismiss() {
		GUIButton currButton = fullBackground.gameObject.GetComponent<GUIButton>();
		// Ignored until more than delayEnableInput seconds have passed since opening, 0.5 s by
		// default. A dismissal reports Cancel, with the full background's GUIButton passed as the
		// button.
		if (visibleTimeDelta > delayEnableInput) {
			result = ZALRADEXMessageBoxResult.Cancel;
			
			if (Closing != null) {
				Closing(fullBackground.gameObject.GetComponent<GUIButton>(), result);
			}
			
			OnCompleted(currButton, result);
		}
	}
	
	private void OnCompleted(GUIButton button, ZALRADEXMessageBoxResult result) {
		var completed = this.Completed;
		// Completed is cleared before it runs, so each callback fires at most once, and a callback
		// that assigns a new Completed keeps it.
		this.Completed = null;
		if (completed != null) {
			completed(button, result);
		}
	}
}
