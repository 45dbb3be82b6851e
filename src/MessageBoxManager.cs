/*
 * A scene singleton that owns one UGUIMessageBox and opens it through static ShowMessageBox calls.
 * On awake it finds the box among its children or creates it from the UGUIMessageBox prefab in
 * Resources. It then subscribes to the box's Closing event and sends it the current IsOpen state.
 * IsOpen is the requested state and _isOpen the last one sent; OnUpdateOverride forwards any
 * difference to OnIsOpenChanged, so opening and closing take effect on the next update.
 * ShowMessageBox fills in buttons, title and body, then sets IsOpen and stores the completion
 * callback; Closing and HandleBackButton are the ways back out.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;


using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class MessageBoxManager : ZALRADEXSingleton<MessageBoxManager>
{
    /// <summary>
    /// The last state passed to the box, compared with IsOpen on every update.
    /// </summary>
    private bool _isOpen = false;
    public bool IsOpen = false;

    #region Properties

    public static MessageBoxManager Instance
    {
        get { return SharedInstance; }
    }

    public UGUIMessageBox messageBox;

	public ZALRADEXMessageBoxResult result
	{
		get
		{
			// Goes through Instance, so it reads the shared singleton's box rather than
			// necessarily this object's.
			return Instance.messageBox.result;
		}
	}
    #endregion

    #region Lifetime (Awake, Update ...)

    protected override void OnAwakeOverride()
    {
        base.OnAwakeOverride();
        if (messageBox == null)
        {
            messageBox = gameObject.GetComponentInChildren<UGUIMessageBox>();
        }
        if (messageBox == null)
        {
            // Fallback when no box was assigned or found among the children: the prefab copy is
            // made inactive and parented under this transform.
            var obj = Resources.Load("UGUIMessageBox");
            if (obj == null)
            {
                throw new Exception("Cannot find UGUIMessageBox prefab in Resources folder.");
            }
            var go = Instantiate(obj) as GameObject;
            messageBox = go.GetComponent<UGUIMessageBox>();
            go.SetActive(false);

            var child = go.transform as RectTransform;
            child.SetParent(transform);
        }
        
        if (messageBox != null)
        {
            messageBox.Closing += OnClosing;
            messageBox.OnIsOpenChanged(IsOpen);
        }
    }

    private void OnClosing(Button button, ZALRADEXMessageBoxResult result)
    {
        // Only clears the request; OnUpdateOverride closes the box on the next update.
        IsOpen = false;
    }

    protected override void OnUpdateOverride()
    {
        base.OnUpdateOverride();
        if (IsOpen != _isOpen && messageBox != null)
        {
            // Assigns _isOpen and passes the new value in one step, so each change is forwarded
            // only once.
            messageBox.OnIsOpenChanged(_isOpen= IsOpen);
        }
    }
    #endregion

    /// <summary>
    /// Shortcut that uses the Ok and Cancel buttons.
    /// </summary>
    public static  void ShowMessageBox(string title, string line1, string line2 = "", string line3 = "",
        Action<Button, ZALRADEXMessageBoxResult> completed = null)
    {
        ShowMessageBox(title, line1, line2, line3, ZALRADEXMessageBoxButtons.OkCancel, completed);
    }

    public static void ShowMessageBox(string title, string line1, string line2, string line3, ZALRADEXMessageBoxButtons buttons,
        Action<Button, ZALRADEXMessageBoxResult> completed = null)
    {
        if (Instance.messageBox == null)
        {
            Debug.LogError("Try to show messagebox but the messagebox visual hasn't been initialized");
            return;
        }

        SoundManager.PlaySoundFx(null, "MessageBoxOpened");

        if (Instance.messageBox != null)
        {
            Instance.messageBox.currentButtonsSetting = buttons;

            // Labels for the four built-in kinds; custom labels go through the overload that takes
            // customButtonsText.
            switch (buttons)
            {
                case ZALRADEXMessageBoxButtons.OkCancel:
                    Instance.messageBox.SetButtons(new[] { "Ok", "Cancel" });
                    break;
                case ZALRADEXMessageBoxButtons.YesNo:
                    Instance.messageBox.SetButtons(new[] { "Yes", "No" });
                    break;
                case ZALRADEXMessageBoxButtons.Ok:
                    Instance.messageBox.SetButtons(new[] { "Ok" });
                    break;
                case ZALRADEXMessageBoxButtons.Close:
                    Instance.messageBox.SetButtons(new[] { "Close" });
                    break;
            }

            Instance.messageBox.SetTitle(title);
            var message = line1;
            if (!string.IsNullOrEmpty(line2))
            {
                message = message + "\n" + line2;
            }
            if (!string.IsNullOrEmpty(line3))
            {
                message = message + "\n" + line3;
            }
            Instance.messageBox.SetBody(message);
            // The box actually opens on the next OnUpdateOverride. Completed is assigned right
            // after and replaces any callback left from an earlier box.
            Instance.IsOpen = true;

            Instance.messageBox.Completed = completed;
        }
        else
        {
            Debug.LogWarning("Can't show MessageBox until add MessageBoxManager in the scene.");
        }
    }

    public static void ShowMessageBox(string title, string line1, string line2, string line3, List<string> customButtonsText,
        Action<Button, ZALRADEXMessageBoxResult> completed)
    {
        if (Instance.messageBox == null)
        {
            Debug.LogError("Try to show messagebox but the messagebox visual hasn't been initialized");
            return;
        }

        SoundManager.PlaySoundFx(null, "message_01");

        if (Instance.messageBox != null)
        {
            // Button values come from this kind, so it is set before the labels.
            Instance.messageBox.currentButtonsSetting = ZALRADEXMessageBoxButtons.Custom;
            Instance.messageBox.SetButtons(customButtonsText.ToArray());
            Instance.messageBox.SetTitle(title);
            var message = line1;
            if (!string.IsNullOrEmpty(line2))
            {
                message = message + "\n" + line2;
            }
            if (!string.IsNullOrEmpty(line3))
            {
                message = message + "\n" + line3;
            }
            Instance.messageBox.SetBody(message);
            Instance.IsOpen = true;

            Instance.messageBox.Completed = completed;
        }
        else
        {
            Debug.LogWarning("Can't show MessageBox until add MessageBoxManager in the scene.");
        }
    }

    /// <summary>
    /// Handles the back button by dismissing the open messagebox.
    /// </summary>
    /// <returns>if Intercepted return true else return false.</returns>
    public static bool HandleBackButton()
    {
        // Checks IsOpen, the requested state, and reports the back press as handled once Dismiss
        // has been called.
        if (SharedInstance.IsOpen)
        {
            SharedInstance.messageBox.Dismiss();
            return true;
        }
        return false;
    }
}
