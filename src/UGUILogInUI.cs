/*
 * Drives the account panel: log-in and register forms when signed out, a details view with an
 * optional edit mode when signed in, and a read-only details view when the service is unavailable.
 * UpdatePanels picks the layout from GS state and the InRegisterMode and InEditMode flags. It runs
 * at start, every second, and after each action's callback. Each action disables its button, calls
 * the matching GameSparkUIManager method, and re-enables the button in the callback.
 */
using UnityEngine;
using UnityEngine.UI;

using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class UGUILogInUI : MonoBehaviour {

    public InputField userNameForLogIn;
    public InputField passwordForLogIn;
    public Button loginButton;

    public InputField userIdForRegister;
    public InputField userNameForRegister;
    public InputField passwordForRegister;
    public Button registerButton;

    public InputField userNameForUpdate;
    public InputField passwordForUpdate;
    public InputField newPasswordForUpdate;
    public Button updateButton;

    public GameObject registerPanel;
    public GameObject logInPanel;
    public GameObject rightPanel;
    public GameObject detailsPanel;

    public GameObject editModePanel;
    public GameObject displayModePanel;

    public Button showLogInUIButton;
    public Button showRegisterUIButton;

    /// <summary>
    /// Remembers which signed-out form was last chosen, so the periodic refresh keeps showing it.
    /// </summary>
    private bool InRegisterMode = false;

    void Start()
    {
        UpdatePanels();

        if (userNameForRegisterAutoFiller != null)
        {
            // The auto-filler is enabled only if the player is already signed in at start; nothing
            // in this class toggles it later.
            if (GS.Available == false || GS.Authenticated == false)
            {
                userNameForRegisterAutoFiller.enabled = false;
            }
            else
            {
                userNameForRegisterAutoFiller.enabled = true;
            }
        }
    }

    float elapsed = 0.0f;
    bool InEditMode = false;
    public GSAutoFillUserName userNameForRegisterAutoFiller ;

    private float updateInterval = 1.0f;

	void Update () {
	    elapsed += Time.deltaTime;

        if (elapsed > updateInterval)
        {
            // Keeps the leftover time so panel refreshes stay on a one-second cadence.
            elapsed -= updateInterval;

            UpdatePanels();
        }
	}

    #region Button Managements

    public void OnFacebookButtonClicked () {
        }

    public void OnTwitterButtonClicked () {
        }

    #endregion
    #region Toggle Views

    public void OnShowRegisterUIButtonClicked()
    {
        // The panels and buttons must be assigned, because .gameObject is read before the helper's
        // null check.
        SetActiveHelper(logInPanel.gameObject, false);
        SetActiveHelper(registerPanel.gameObject, true);
        SetActiveHelper(showRegisterUIButton.gameObject, false);
        SetActiveHelper(rightPanel.gameObject, true);
        SetActiveHelper(showLogInUIButton.gameObject, true);

        InRegisterMode = true;
    }

    public void OnShowLogInUIButtonClicked()
    {
        SetActiveHelper(logInPanel.gameObject, true);
        SetActiveHelper(registerPanel.gameObject, false);
        SetActiveHelper(showRegisterUIButton.gameObject, true);
        SetActiveHelper(rightPanel.gameObject, true);
        SetActiveHelper(showLogInUIButton.gameObject, false);

        InRegisterMode = false;
    }

    #endregion

    #region Actions
    public void OnLogInButtonClicked()
    {
        // The button stays disabled until LogIn's callback, which every path of LogIn invokes, so
        // the request cannot be submitted twice.
        loginButton.enabled = false;
        GameSparkUIManager.LogIn(userNameForLogIn.text, passwordForLogIn.text, () =>
        {
            loginButton.enabled = true;
            UpdatePanels();

            // show fail notification
            if (GS.Available == false)
            {
                MessageBoxManager.ShowMessageBox("Cannot Sign In", "Sorry, our server is not available.", "Please try again later.", string.Empty, ZALRADEXMessageBoxButtons.Close, null);
            }
            else if (GS.Authenticated == false)
            {
                MessageBoxManager.ShowMessageBox("Cannot Sign In", "Sorry, invalid account info.", "Please check user id and password.", string.Empty, ZALRADEXMessageBoxButtons.Close, null);
            }

        });
    }

    public void OnRegisterButtonClicked()
    {
        registerButton.enabled = false;
        GameSparkUIManager.Register(userIdForRegister.text, userNameForRegister.text, passwordForRegister.text, () =>
        {
            registerButton.enabled = true;
            UpdatePanels();


        });
    }

    public void ShowEditModeUI()
    {
        InEditMode = true;
        UpdatePanels();
    }

    public void HideEditModeUI()
    {
        InEditMode = false;
        UpdatePanels();
    }

    public void OnUpdateButtonClicked()
    {
        updateButton.enabled = false;
        GameSparkUIManager.ChangeAccountDetails(userNameForUpdate.text, passwordForUpdate.text, newPasswordForUpdate.text, (succeeded) =>
        {
            // On success the details are refreshed immediately, bypassing the ten-minute throttle,
            // so the new display name appears.
            if (succeeded == true)
            {
                GameSparkUIManager.UpdateAccountDetails(true);

                MessageBoxManager.ShowMessageBox("Account Updated", "Your account is updated successfully.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);

                HideEditModeUI();
            }
            else
            {
                MessageBoxManager.ShowMessageBox("Oops...", "We cannot update your data at the moment. Please try again later.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, null);
            }

            // Re-enabled after either message, so a failed update can be retried.
            updateButton.enabled = true;
        });

    }

    public void OnLogout()
    {
        GameSparkUIManager.LogOut( () => {
            // This forced refresh runs after the one LogOut already made.
            GameSparkUIManager.UpdateAccountDetails(true);
            UpdatePanels();
        } );
    }
    #endregion

    void UpdatePanels()
    {
        if (GS.Available == true)
        {
            if (GS.Authenticated == true)
            {
                rightPanel.SetActive(false);
                logInPanel.SetActive(false);
                registerPanel.SetActive(false);
                detailsPanel.SetActive(true);
                // Exactly one of the edit and display panels is visible, chosen by InEditMode.
                editModePanel.SetActive(InEditMode);
                displayModePanel.SetActive(!InEditMode);
            }
            else
            {
                detailsPanel.SetActive(false);

                // Re-applies the remembered form on each refresh; these handlers also reactivate
                // the right panel that the signed-in layout hides.
                if (InRegisterMode == true)
                {
                    OnShowRegisterUIButtonClicked();
                }
                else
                {
                    OnShowLogInUIButtonClicked();
                }
            }
        }
        else
        {
            // With the service unavailable, the details view is shown in display mode and all
            // forms are hidden.
            rightPanel.SetActive(false);
            logInPanel.SetActive(false);
            registerPanel.SetActive(false);
            detailsPanel.SetActive(true);
            editModePanel.SetActive(false);
            displayModePanel.SetActive(true);
        }
    }

    void SetActiveHelper(object o, bool active)
    {
        // A null argument or one that is not a GameObject is ignored.
        GameObject go = o as GameObject;
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public void OnCloseAccountPanel()
    {
        gameObject.SetActive(false);
    }
}
