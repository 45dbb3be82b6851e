/*
 * Runs one message box: a title, a body, up to four labelled buttons, a close button and a
 * full-screen background. OnIsOpenChanged shows or hides the panels and restarts a visible timer.
 * A button click turns the clicked button into a result according to currentButtonsSetting, then
 * raises Closing and Completed with it. Dismiss instead reports Cancel through the close button.
 * Completed is cleared before it is invoked, so each handler attached to it fires at most once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UGUIMessageBox : MonoBehaviour {

    public Transform fullBackground;
    public Transform background;
	public GameObject ContentPanel;
	public GameObject ButtonsPanel;

	public Text titleText;
	public Text bodyText;
	public Button closeButton;
    public Button button0;
    public Button button1;
    public Button button2;
    public Button button3;

    /// <summary>
    /// Seconds since the box opened. Closing sets it to float.MinValue, so Dismiss stays ignored
    /// until the box is reopened.
    /// </summary>
    internal float visibleTimeDelta;
    private List<Button> allButtons = new List<Button>();
	internal float delayEnableInput = 0.5f;

    public ZALRADEXMessageBoxResult result;

    public System.Action<Button, ZALRADEXMessageBoxResult> Closing;
    public System.Action<Button, ZALRADEXMessageBoxResult> Completed;
	public ZALRADEXMessageBoxButtons currentButtonsSetting;
    
    void Awake()
    {
		// List order defines button indices: button0 is index 0, which YesNo and OkCancel treat as
		// the affirmative answer, and any other index as the negative one.
		allButtons.Add(button0);
		allButtons.Add(button1);
		allButtons.Add(button2);
		allButtons.Add(button3);
	}

    private void Update()
    {
        visibleTimeDelta += Time.deltaTime;
    }

    public void SetTitle(string text)
    {
		titleText.text = text;
	}

    public void SetBody(string text)
    {
		bodyText.text = text;
	}

	/// <summary>
	/// Buttons beyond the number of texts are hidden. With two texts, button0 and button1 show them
	/// and button2 and button3 are hidden. Each button needs a child named "Text".
	/// </summary>
	public void SetButtons(string[] buttonTexts)
	{
		for (var i = 0; i < allButtons.Count; i++)
		{
			if (i < buttonTexts.Length)
			{
				allButtons[i].gameObject.SetActive(true);
				allButtons[i].transform.FindChild("Text").GetComponent<Text>().text = buttonTexts[i];
			}
			else
			{
				allButtons[i].gameObject.SetActive(false);
			}
		}
	}
	
	public void OnCloseButtonClicked()
    {
        Dismiss();
	}

    public void OnButton0Clicked()
    {
        OnMessageBoxButtonClicked(button0);
    }

    public void OnButton1Clicked()
    {
        OnMessageBoxButtonClicked(button1);
    }

    public void OnButton2Clicked()
    {
        OnMessageBoxButtonClicked(button2);
    }

    public void OnButton3Clicked()
    {
        OnMessageBoxButtonClicked(button3);
    }
    
    virtual internal void OnIsOpenChanged(bool newValue)
    {
        if (newValue)
        {
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}

            visibleTimeDelta = 0;
            // The result is reset so a value from the previous showing does not carry over.
            result = ZALRADEXMessageBoxResult.None;
		
			fullBackground.gameObject.SetActive(true);
			iTween.FadeFrom(fullBackground.gameObject, 0f, 0.3f);
			if (background != null)
			{
				background.gameObject.SetActive(true);
			}
							
	        ContentPanel.gameObject.SetActive(true);
        }
        else
        {
            visibleTimeDelta = float.MinValue;
			fullBackground.gameObject.SetActive(false);
			if (background != null)
			{
				background.gameObject.SetActive(false);
			}
	        ContentPanel.gameObject.SetActive(false);
        }
    }

    IEnumerator DelayEnableButtons(float delay)
    {
        yield return new WaitForSeconds(delay);
        EnableButtons();
    }

    void EnableButtons()
    {
		for (var i = 0; i < allButtons.Count; i++)
		{
        }
    }

    void OnMessageBoxButtonClicked(Button button)
    {
        // In Ok mode every button yields Ok, and in Close mode every button yields Cancel,
        // whichever was clicked.
        switch (currentButtonsSetting)
        {
            case ZALRADEXMessageBoxButtons.YesNo:
				result = button == allButtons[0] ? ZALRADEXMessageBoxResult.Yes : ZALRADEXMessageBoxResult.No;
				break;
			case ZALRADEXMessageBoxButtons.OkCancel:
				result = button == allButtons[0] ? ZALRADEXMessageBoxResult.Ok : ZALRADEXMessageBoxResult.Cancel;
                break;
			case ZALRADEXMessageBoxButtons.Ok:
                result = ZALRADEXMessageBoxResult.Ok;
                break;
			case ZALRADEXMessageBoxButtons.Close:
				result = ZALRADEXMessageBoxResult.Cancel;
				break;
			case ZALRADEXMessageBoxButtons.Custom:
            {
                var buttonIndex = allButtons.IndexOf(button);
                // Custom results are offset by button position, so button2 maps to CustomButton1 + 2;
                // this relies on the Custom results being consecutive enum values.
                result = ZALRADEXMessageBoxResult.CustomButton1 + buttonIndex;
				break;
            }
        }
        
        if (Closing != null)
        {
            Closing(button, result);
        }

        OnCompleted(button, result);
    }

    void OnFullBackgroundClicked(GUIButton button)
    {
        Dismiss();
    }

    public void Dismiss()
    {
        // Within the first delayEnableInput seconds after opening (0.5 by default), Dismiss does
        // nothing and raises no events.
        if (visibleTimeDelta > delayEnableInput)
        {
            result = ZALRADEXMessageBoxResult.Cancel;
            
            if (Closing != null)
            {
                Closing(closeButton, result);
            }

            OnCompleted(closeButton, result);
        }
    }

    void OnCompleted(Button button, ZALRADEXMessageBoxResult result)
    {
        // Completed is copied and cleared before the call, so a handler that attaches a new
        // Completed for a following box keeps it.
        var completed = Completed;
        Completed = null;
        
        if (completed != null)
        {
            completed(button, result);
        }
    }
}
