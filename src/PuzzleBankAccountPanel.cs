/*
 * Drives an account form for the shared player profile. It fills a gamer tag and a password field
 * from the stored player, and every updateInterval seconds it shows or hides the sign-in,
 * register, update and delete buttons. Which buttons show depends on whether the player is
 * registered online and whether the fields differ from the stored values. Sign-in, register and
 * update all copy the fields into the shared player, save it and send it through
 * PuzzleBank.AddPlayer; on success they copy the returned data back, save again and call
 * UpdatePlayerLastActive. Delete asks for confirmation, calls the custom API
 * deleteuserdeviceparing when the player is registered, then clears local data and the fields.
 */
using System.Collections.Generic;
using UnityEngine;
using ValviTix.Services;
using UnityEngine.UI;

public class PuzzleBankAccountPanel : MonoBehaviour
{
    public GUITextBox gamerTagTextbox;
    public GUITextBox passwordTextbox;
    public GUIButton signInButton;
    public GUIButton registerButton;
    public GUIButton deleteButton;
    public GUIButton updateButton;

    public InputField gamerTagInputField;
    public InputField passwordInputField;

    /// <summary>
    /// Picks which pair of inputs is live. Start shows one pair and hides the other, and every
    /// later read of the fields follows the same flag, so the value must be settled before Start
    /// runs.
    /// </summary>
    public bool useUGUIForInput = true;
    /// <summary>
    /// Seconds between button refreshes: with 0.5 at 60 frames per second, the buttons are
    /// recomputed about every 30 frames rather than every frame.
    /// </summary>
    public float updateInterval = 0.5f;
    /// <summary>
    /// Countdown to the next refresh; it starts at 0, so the first Update refreshes at once.
    /// </summary>
    private float _timeToUpdate;

    void Start()
    {
        // Before the player is named there is none yet; the panel offers sign-in and register to a new one.
        if (ZALRADEXPlayer.SharedInstance == null) ZALRADEXPlayer.CreateNewPlayer();
        if (useUGUIForInput)
        {
            gamerTagTextbox.gameObject.SetActive(false);
            passwordTextbox.gameObject.SetActive(false);
            gamerTagInputField.gameObject.SetActive(true);
            passwordInputField.gameObject.SetActive(true);

            // Only non-empty stored values are copied in, so an empty stored tag or password
            // leaves the InputField's existing text untouched.
            if (!string.IsNullOrEmpty(ZALRADEXPlayer.SharedInstance.gamertag))
            {
                gamerTagInputField.text = ZALRADEXPlayer.SharedInstance.gamertag;
            }

            if (!string.IsNullOrEmpty(ZALRADEXPlayer.SharedInstance.Password))
            {
                passwordInputField.text = ZALRADEXPlayer.SharedInstance.Password;
            }
        }
        else
        {
            // With UGUI input off the text boxes are shown and filled, and the InputFields hidden.
            gamerTagTextbox.gameObject.SetActive(true);
            passwordTextbox.gameObject.SetActive(true);
            gamerTagInputField.gameObject.SetActive(false);
            passwordInputField.gameObject.SetActive(false);
                
            // Unlike the InputField branch, these are assigned even when the stored values are
            // empty.
            gamerTagTextbox.Text = ZALRADEXPlayer.SharedInstance.gamertag;
            passwordTextbox.Text = ZALRADEXPlayer.SharedInstance.Password;
        }
    }

    void Update()
    {
        UpdateButtons();
    }

    void UpdateButtons()
    {
        // Frame time is subtracted each frame; the refresh runs once the countdown reaches zero or
        // below, then the countdown restarts from updateInterval.
        _timeToUpdate -= Time.deltaTime;
        if (_timeToUpdate > 0)
        {
            return;
        }

        _timeToUpdate = updateInterval;

        // Three states: not registered online shows sign in and register only; registered with
        // edited fields shows update and delete; registered and unchanged shows delete only.
        if (!ZALRADEXPlayer.SharedInstance.IsRegisteredOnline())
        {
            updateButton.gameObject.SetActive(false);
            signInButton.gameObject.SetActive(true);
            registerButton.gameObject.SetActive(true);
            deleteButton.gameObject.SetActive(false);
        }
        else
        {
            var isSomethingChanged = false;
            if (useUGUIForInput)
            {
                // Raw field text is compared untrimmed, while saving trims the tag, so a field
                // holding "Bob " against a stored "Bob" counts as changed and keeps update
                // visible.
                isSomethingChanged = gamerTagInputField.text != ZALRADEXPlayer.SharedInstance.gamertag || passwordInputField.text != ZALRADEXPlayer.SharedInstance.Password;
            }
            else
            {
                isSomethingChanged = gamerTagTextbox.Text != ZALRADEXPlayer.SharedInstance.gamertag || passwordTextbox.Text != ZALRADEXPlayer.SharedInstance.Password;
            }

            if (isSomethingChanged)
            {
                updateButton.gameObject.SetActive(true);
                signInButton.gameObject.SetActive(false);
                registerButton.gameObject.SetActive(false);
                deleteButton.gameObject.SetActive(true);
            }
            else
            {
                updateButton.gameObject.SetActive(false);
                signInButton.gameObject.SetActive(false);
                registerButton.gameObject.SetActive(false);
                deleteButton.gameObject.SetActive(true);
            }
        }
    }

    private void OnZALRADEXPlayerProfileDeleteButtonClicked(GUIButton guiButton)
    {
        // All work happens in the dialog callback, and a No answer does nothing. On Yes, a
        // registered player first goes through the online call, while an unregistered one is
        // cleared locally at once.
        MessageBoxManager.ShowMessageBox("Delete player profile", "About to delete your account information.", "Are you sure?", string.Empty, ZALRADEXMessageBoxButtons.YesNo, (Button button, ZALRADEXMessageBoxResult result) =>
        {
            if (result == ZALRADEXMessageBoxResult.Yes)
            {
                if (ZALRADEXPlayer.SharedInstance.IsRegisteredOnline())
                {
                    ProgressIndicator.Show("Deleting player profile...");
                    var puzzleBank = PuzzleBank.SharedInstance;
                    var customData = new Dictionary<string, string>();
                    customData.Add("playerid", ZALRADEXPlayer.SharedInstance.Id);
                    customData.Add("deviceid", SystemInfo.deviceUniqueIdentifier);

                    // The response status is never checked: local data is deleted once the call
                    // returns, whether it succeeded or not.
                    puzzleBank.CustomAPI("deleteuserdeviceparing", customData, (ServiceResponse<string> response) =>
                    {
                        ProgressIndicator.Hide();

                        DeleteAccountHelper();
                    });
                }
				else
				{
	                DeleteAccountHelper();
				}
            }
        });

    }

	private void DeleteAccountHelper()
	{
        // Both input sets and their placeholder texts are reset, so whichever mode is active shows
        // empty fields after deletion.
        SettingsManager.DeletePlayerInfo();

		MessageBoxManager.ShowMessageBox("Success", "Player info deleted.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, null);
				
		gamerTagTextbox.defaultText = "Enter name";
		// The chained assignment empties the text box and the InputField with one value.
		gamerTagTextbox.Text = gamerTagInputField.text = string.Empty;

		passwordTextbox.defaultText = "Enter passcode";
		passwordTextbox.Text = passwordInputField.text = string.Empty;
	}

    private void OnZALRADEXPlayerProfileSignInButtonClicked(GUIButton button)
    {
        // The tag is trimmed ("  Bob " becomes "Bob") but the password is taken as typed. A tag
        // that is empty after trimming stops here with an error, and nothing is saved or sent.
        var finalGamerTag = useUGUIForInput ? gamerTagInputField.text.Trim() : gamerTagTextbox.Text.Trim();
        if (!string.IsNullOrEmpty(finalGamerTag))
        {
            ZALRADEXPlayer.SharedInstance.gamertag = finalGamerTag;
            ZALRADEXPlayer.SharedInstance.Name = finalGamerTag;
            ZALRADEXPlayer.SharedInstance.Password = useUGUIForInput ? passwordInputField.text : passwordTextbox.Text;
            // The profile is saved locally before the network call, so the new tag and password
            // persist even if the call fails.
            ZALRADEXPlayer.SharedInstance.Save();

            var puzzleBank = PuzzleBank.SharedInstance;
    
            ProgressIndicator.Show("Signing in...");
            // Sign-in sends the same AddPlayer request as register and update. Here ErrorDuplicate
            // is reported as a wrong password, while UdpateOrRegisterHelper reports the same
            // status as a taken tag.
            puzzleBank.AddPlayer(ZALRADEXPlayer.SharedInstance, (ServiceResponse<ZALRADEXPlayer> result) =>
            {
                ProgressIndicator.Hide();
                if (result.Status == ServiceResponseStatus.Success)
                {
                    var signedInPlayer = result.Data;
                    // The service's copy overwrites the local fields and is saved again, so
                    // returned values win over what was typed.
                    ZALRADEXPlayer.SharedInstance.CopyDataFrom(signedInPlayer);
                    ZALRADEXPlayer.SharedInstance.Save();
                    MessageBoxManager.ShowMessageBox(string.Empty, string.Format("Hi {0}!", result.Data.gamertag), "Enjoy the game!", string.Empty, ZALRADEXMessageBoxButtons.Close, null);
					// The check-in happens only after a successful sign-in.
					CheckInOnline(ZALRADEXPlayer.SharedInstance);
                }
                else if (result.Status == ServiceResponseStatus.ErrorDuplicate)
                {
                    MessageBoxManager.ShowMessageBox("Cannot sign in", "Invalid password.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                }
                else
                {
                    MessageBoxManager.ShowMessageBox("Unknown error.", "We don't know what went wrong.", "Please try again later.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                }
            });
        }
        else
        {
            MessageBoxManager.ShowMessageBox("Error", "Invalid gamer tag.", "Please choose another tag.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
        }
    }

    private void OnZALRADEXPlayerProfileRegisterButtonClicked(GUIButton button)
    {
        UdpateOrRegisterHelper(true);
    }

    private void OnZALRADEXPlayerProfileUpdateButtonClicked(GUIButton button)
    {
        UdpateOrRegisterHelper(false);
    }

    /// <summary>
    /// isRegister changes only the progress and success texts; both paths build and send the same
    /// AddPlayer request, including the same trim and save before sending.
    /// </summary>
    void UdpateOrRegisterHelper(bool isRegister)
    {
        var finalGamerTag = useUGUIForInput ? gamerTagInputField.text.Trim() : gamerTagTextbox.Text.Trim();
        if (!string.IsNullOrEmpty(finalGamerTag))
        {
            ZALRADEXPlayer.SharedInstance.gamertag = finalGamerTag;
            ZALRADEXPlayer.SharedInstance.Name = finalGamerTag;
            ZALRADEXPlayer.SharedInstance.Password = useUGUIForInput ? passwordInputField.text : passwordTextbox.Text;
            ZALRADEXPlayer.SharedInstance.Save();

            var puzzleBank = PuzzleBank.SharedInstance;
            
			ProgressIndicator.Show(isRegister ? "Registering account..." : "Updating account info...");
            puzzleBank.AddPlayer(ZALRADEXPlayer.SharedInstance, (ServiceResponse<ZALRADEXPlayer> result) =>
            {
                ProgressIndicator.Hide();
                if (result.Status == ServiceResponseStatus.Success)
                {
                    var updatedPlayer = result.Data;
                    // As in sign-in, the returned player replaces the local data before the second
                    // save.
                    ZALRADEXPlayer.SharedInstance.CopyDataFrom(updatedPlayer);
                    ZALRADEXPlayer.SharedInstance.Save();
                    if (isRegister)
                    {
                        MessageBoxManager.ShowMessageBox("Congratulations!", "Your new account is ready.", "Enjoy the game!", string.Empty, ZALRADEXMessageBoxButtons.Close, null);
                    }
                    else
                    {
                        MessageBoxManager.ShowMessageBox("Success", "Your account is updated.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, null);
                    }
				
					CheckInOnline(ZALRADEXPlayer.SharedInstance);
                }
                else if (result.Status == ServiceResponseStatus.ErrorDuplicate)
                {
                    // For register and update, ErrorDuplicate means the gamer tag belongs to
                    // someone else. The tag and password were already saved locally before the
                    // call.
                    MessageBoxManager.ShowMessageBox("Error", "Specified gamer tag is taken.", "Please try another tag.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                }
                else
                {
                    MessageBoxManager.ShowMessageBox("Unknown error.", "We don't know what went wrong.", "Please try again later.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                }
            });
        }
        else
        {
            MessageBoxManager.ShowMessageBox("Error", "Invalid gamer tag.", "Please choose another tag.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
        }
    }

    /// <summary>
    /// Fire-and-forget: the callback is empty, so the result and any failure are ignored.
    /// </summary>
    void CheckInOnline(ZALRADEXPlayer player)
    {
        var puzzleBank = PuzzleBank.SharedInstance;

        puzzleBank.UpdatePlayerLastActive(player, (ServiceResponse<PlayerDevice> result) =>
        {
        });
    }

    public void PasswordBoxEnterKeyPressed()
    {
        if (TouchScreenKeyboard.isSupported)
        {
        }
    }
}
