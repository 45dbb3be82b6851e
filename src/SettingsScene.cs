/*
 * Runs the settings scene. Static entry points store which page to focus and where to return, then
 * load the scene; the static fields carry that choice across the load. Start fills the profile
 * fields from the shared player, focuses a swipe panel page, wires player panel callbacks and
 * mirrors the sound state into the sliders. The remaining handlers confirm destructive actions
 * through nested message boxes, redeem promo codes through the puzzle bank service, apply the
 * returned rewards, and persist sound, frame-rate and notification choices.
 */
using System;
using System.Collections.Generic;
using BradaVik;
using ValviTix.Bingo.BingoData;
using ValviTix.Services;

using UnityEngine.UI;

using UnityEngine;

public class SettingsScene : MonoBehaviour
{
    /// <summary>
    /// Start maps FirstPage and GeneralPage to panel item 0, and RegisterPage and ProfilePage to
    /// item 1. MostRecentPage has no case, so the panel keeps its own focus.
    /// </summary>
    public enum TargetPage
    {
        /// <summary>
        /// Navigate to general page or profile page depending on registered status.
        /// </summary>
        MostRecentPage,

        /// <summary>
        /// Navigate to first page.
        /// </summary>
        FirstPage,

        /// <summary>
        /// Navigate the registration page.
        /// </summary>
        RegisterPage,

        /// <summary>
        /// Navigate to user profile page.
        /// </summary>
        ProfilePage,

        /// <summary>
        /// Navigate the general settings page.
        /// </summary>
        GeneralPage
    }

    /// <summary>
    /// Both Open methods pass this name to LevelLoader.
    /// </summary>
    public static string SceneName = "Settings";

    public GameObject tagAndPasswordBlock;
    /// <summary>
    /// Every profile text written in this class goes both to a GUITextBox and to the matching
    /// InputField, so the two stay in step.
    /// </summary>
    public GUITextBox gamerTagTextBox;
    public GUITextBox passwordTextBox;

    public InputField gamerTagInputField;
    public InputField passwordInputField;


    public GameObject registerAccountButotn;
    public GameObject updateAccountButton;
    public GameObject deleteAccountButton;

    /// <summary>
    /// This is static so it survives the scene load for Start to read. Start never resets it; only
    /// the two Open methods set it.
    /// </summary>
    public static TargetPage Page = TargetPage.MostRecentPage;

    /// <summary>
    /// When this is empty, NavigateBack goes to the main menu. Only OpenRegisterPage sets it, so
    /// Open leaves the previous target in place.
    /// </summary>
    public static string NavigateBackTarget = string.Empty;

    public InputField promoCodeTextBox;

    /// <summary>
    /// Start hides all three checkboxes; their click handlers stay below.
    /// </summary>
    public CheckBox liveTileCheckBox;
    public CheckBox pauseSystemBackgrondMusicCheckBox;
    public CheckBox notificationCheckBox;

    public PlayerPanel playerPanel;
    public SwipePanel mainPanel;

    /// <summary>
    /// The sliders act as on/off switches. Start sets them to 1 or 0, and any value above 0 counts
    /// as on in OnSliderValueChanged.
    /// </summary>
    public GUISlider soundSlider;
    public GUISlider musicSlider;


    public static void OpenRegisterPage(string navigateBackTarget)
    {
        // The return target is stored before the page and the load, so the loaded scene finds both
        // already set.
        NavigateBackTarget = navigateBackTarget;

        Page = TargetPage.RegisterPage;
        LevelLoader.LoadLevel(SceneName);
    }

    public static void Open()
    {
        Page = TargetPage.MostRecentPage;

        LevelLoader.LoadLevel(SceneName);
    }

    void Awake()
    {
        // The sound manager instance is reset and the common music queued in Awake, before Start
        // runs.
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady(null, "SceneCommon");

        IAPManager.LoadIntoScene();

    }
    // Use this for initialization
    void Start()
    {
        // The scene manager is initialized before any panel or profile setup.
        SceneManager.Initialize();

        FillPlayerInfo();

        switch (Page)
        {
            case TargetPage.FirstPage:
            case TargetPage.GeneralPage:
                mainPanel.focusedItemIndex = 0;
                break;

            case TargetPage.RegisterPage:
            case TargetPage.ProfilePage:
                mainPanel.focusedItemIndex = 1;
                break;
        }

        // Reopening the custom profile pane refills the fields from the current player and jumps
        // to item 1.
        playerPanel.ShowCustomProfilePane = () =>
        {
            FillPlayerInfo();
            mainPanel.focusedItemIndex = 1;
        };

        // Hiding the pane is given an empty handler, so it changes nothing here.
        playerPanel.HideCustomProfilePane = () =>
        {
        };

        // A name and password from the panel are copied into both widget pairs.
        playerPanel.AccountInfoUpdated = (name, password) =>
        {
            gamerTagTextBox.Text = name;
            passwordTextBox.Text = password;

            gamerTagInputField.text = name;
            passwordInputField.text = password;
        };

        mainPanel.transform.localScale = Vector3.one;
        ValviTix.Utility.HideTopAdBanner();

        // These checkboxes are hidden on every start, whatever page is targeted.
        liveTileCheckBox.gameObject.SetActive(false);
        notificationCheckBox.gameObject.SetActive(false);
        pauseSystemBackgrondMusicCheckBox.gameObject.SetActive(false);

        // The sound and music switches show whether each is on.
        soundSlider.value = SoundManager.IsSoundsOn ? 1 : 0;
        musicSlider.value = SoundManager.IsMusicOn ? 1 : 0;

        ProgressIndicator.Hide();
    }

    /// <summary>
    /// With no shared player, the fields show a generated default gamer tag and a random pass code.
    /// With a player, they show its tag and password, or empty text for either that is null or
    /// empty. Each branch sets defaultText, Text and the input field text through one chained
    /// assignment.
    /// </summary>
    void FillPlayerInfo()
    {
        ZALRADEXPlayer player = ZALRADEXPlayer.SharedInstance;

        string text;
        if (player == null)
        {
            gamerTagTextBox.defaultText = text = ZALRADEXPlayer.GetDefaultGamerTag();
            gamerTagTextBox.Text = text;
            gamerTagInputField.text = text;

            passwordTextBox.defaultText = text = ZALRADEXPlayer.GetRandomPassCode();
            passwordTextBox.Text = text;
            passwordInputField.text = text;
        }
        else
        {
            if (!string.IsNullOrEmpty(player.gamertag))
            {
                gamerTagTextBox.defaultText = text = player.gamertag;
                gamerTagTextBox.Text = text;
                gamerTagInputField.text = text;
            }
            else
            {
                gamerTagTextBox.defaultText = text = string.Empty;
                gamerTagTextBox.Text = text;
                gamerTagInputField.text = text;
            }

            if (!string.IsNullOrEmpty(player.Password))
            {
                passwordTextBox.defaultText = text = player.Password;
                passwordTextBox.Text = text;
                passwordInputField.text = text;
            }
            else
            {
                passwordTextBox.defaultText = text = string.Empty;
                passwordTextBox.Text = text;
                passwordInputField.text = text;
            }
        }
    }


    /// <summary>
    /// The return target set by OpenRegisterPage wins; otherwise the main menu loads.
    /// </summary>
    void NavigateBack()
    {
        if (!string.IsNullOrEmpty(NavigateBackTarget))
        {
            LevelLoader.LoadLevel(NavigateBackTarget);
        }
        else
        {
            LevelLoader.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// Only a Yes on the single confirmation deletes saved games and statistics and shows a success
    /// box. Any other result does nothing.
    /// </summary>
    void ResetAllProgressButtonClicked(object control)
    {
        MessageBoxManager.ShowMessageBox("Reset All Progress", "This will reset all game progress", "Are you sure?",
                                        string.Empty, ZALRADEXMessageBoxButtons.YesNo,
                                        (button, result) =>
                                        {
                                            if (result == ZALRADEXMessageBoxResult.Yes)
                                            {
                                                SettingsManager.DeleteAllGameProgress();

                                                MessageBoxManager.ShowMessageBox("Success", "All game progress is deleted.",
                                                                                string.Empty, string.Empty,
                                                                                ZALRADEXMessageBoxButtons.Close, null);
                                            }
                                        });
    }

    private void OnGamerTagOrPasswordBoxTapped()
    {
        // Tapping either profile box opens the player panel's entry form.
        playerPanel.userProfileEntryFormVisible = true;
    }

    void ProfilePanePrivacyButtonClicked()
    {
        // The privacy policy page opens through Application.OpenURL.
        Application.OpenURL("http://privacypolicy.example");
    }

    void CheckInOnline(ZALRADEXPlayer player)
    {
        PuzzleBank puzzleBank = PuzzleBank.SharedInstance;
        // The player's last-active time is reported to the puzzle bank, and the callback ignores
        // the result.
        puzzleBank.UpdatePlayerLastActive(player, result =>
        {
        });
    }

    void PowerSaverButtonClicked(object param)
    {
        // TargetFramerate only ever returns 30 or 60, so anything other than 60 means 30 and leads
        // to the offer to raise it.
        if (SettingsManager.TargetFramerate == 60)
        {
            MessageBoxManager.ShowMessageBox("Power Options", "Do you want to lower refresh rate to save battery?",
                                            "(restart game is required)",
                                            string.Empty, ZALRADEXMessageBoxButtons.YesNo,
                                            (b, result) =>
                                            {
                                                if (result == ZALRADEXMessageBoxResult.Yes)
                                                {
                                                    // After Yes, the new rate is applied to the running
                                                    // application and also saved for later launches.
                                                    Application.targetFrameRate = 30;
                                                    SettingsManager.TargetFramerate = 30;
                                                }
                                            });
        }
        else
        {
            MessageBoxManager.ShowMessageBox("Power Options", "Do you want to increase refresh rate for smoother animation?",
                                            "(restart game is required)",
                                            string.Empty, ZALRADEXMessageBoxButtons.YesNo,
                                            (b, result) =>
                                            {
                                                if (result == ZALRADEXMessageBoxResult.Yes)
                                                {
                                                    Application.targetFrameRate = 60;
                                                    SettingsManager.TargetFramerate = 60;
                                                }
                                            });
        }
    }


    void OnRedeemPromoCodeButtonClicked()
    {
        // An empty code is rejected locally without contacting the service.
        if (string.IsNullOrEmpty(promoCodeTextBox.text))
        {
            MessageBoxManager.ShowMessageBox("Invalid Promo Code", "Please enter correct promo code.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
            return;
        }

        // The indicator is hidden first thing in the callback, whatever the response status.
        ProgressIndicator.Show("Redeeming ...");
        PuzzleBank puzzleBank = PuzzleBank.SharedInstance;
        // Before the player is named there is none yet, so a new one redeems the code.
        if (ZALRADEXPlayer.SharedInstance == null) ZALRADEXPlayer.CreateNewPlayer();
        // The player Id is read after the possible creation above, so SharedInstance is set here.
        puzzleBank.RedeemPromoCode(promoCodeTextBox.text, ZALRADEXPlayer.SharedInstance.Id, response =>
        {
            ProgressIndicator.Hide();
            // Any status other than Success shows the generic try-again message.
            switch (response.Status)
            {
                case ServiceResponseStatus.Success:
                    PromoData promoData = response.Data;
                    // OK applies rewards and Invalid shows an error. Any other code status shows
                    // nothing beyond hiding the indicator.
                    switch (promoData.CodeStatus)
                    {
                        case PromoCodeStatus.OK:
                            // This tracks whether any reward was actually applied, so a valid code
                            // that grants nothing gets its own message.
                            bool promoCodeApplied = false;
                            if (promoData.FeaturesUnlock != null)
                            {
                                foreach (FeatureUnlock featureUnlock in promoData.FeaturesUnlock)
                                {
                                    // Only the UpdateUserRole feature is recognized; other names
                                    // are skipped. The message shows CurrentUserRole read after
                                    // the update.
                                    switch (featureUnlock.Name)
                                    {
                                        case "UpdateUserRole":
                                            string newUserRole = featureUnlock.Value.ToString();
                                            PuzzleBank.SharedInstance.UpdateUserRole(newUserRole);

                                            MessageBoxManager.ShowMessageBox("Role Updated",
                                                string.Format("Your are now {0}.", PuzzleBank.CurrentUserRole),
                                                                            string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);

                                            promoCodeApplied = true;
                                            break;
                                    }
                                }
                            }

                            if (promoData.VirtualGoods != null)
                            {
                                foreach (VirtualGood virtualGood in promoData.VirtualGoods)
                                {
                                    // Only Coins goods are recognized. Each reward shows its own
                                    // box, so one code can open several message boxes in a row.
                                    switch (virtualGood.Name)
                                    {
                                        case "Coins":
                                            int intValue = 0;
                                            // If parsing fails, intValue stays 0. For example,
                                            // "250" credits 250 coins and shows the new balance,
                                            // while "abc" or "-5" credits nothing and does not
                                            // count as applied.
                                            int.TryParse(virtualGood.Value.ToString(), out intValue);
                                            if (intValue > 0)
                                            {
                                                IAPManager.SharedInstance.CreditBalance("coin", intValue);
                                                MessageBoxManager.ShowMessageBox("You've Got Coins!",
                                                    string.Format("Congratulations! You've received {0} coins.", intValue),
                                                    string.Format("You now have {0} coins.", IAPManager.SharedInstance.GetCurrencyBalance("coin")),
                                                   "Enjoy!", 
                                                   ZALRADEXMessageBoxButtons.Ok, null);
                                                promoCodeApplied = true;
                                            }
                                            break;
                                    }
                                }
                            }

                            if (!promoCodeApplied)
                            {
                                MessageBoxManager.ShowMessageBox("Redeemed", "The code is valid but doesn't give you anything.",
                                                                string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                            }
                            break;

                        case PromoCodeStatus.Invalid:
                            MessageBoxManager.ShowMessageBox("Invalid Code", "Please enter valid code and try again.",
                                                            string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                            break;
                    }
                    break;

                default:
                    MessageBoxManager.ShowMessageBox("Oops!", "Cannot redeem promo code at the moment.",
                                                    "Please try again later.", string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
                    break;


            }
        });
    }

    void DeleteAllDataButtonClicked()
    {
        // Data is deleted only after Yes on two nested confirmations; No at either step stops
        // there.
        MessageBoxManager.ShowMessageBox("Delete All Data", "This will delete all game data.", "Are you sure?",
                                        string.Empty, ZALRADEXMessageBoxButtons.YesNo,
                                        (button, result) =>
                                        {
                                            if (result == ZALRADEXMessageBoxResult.Yes)
                                            {
                                                MessageBoxManager.ShowMessageBox("Delete All Data", "One more time",
                                                                                "Are you really sure?", string.Empty,
                                                                                ZALRADEXMessageBoxButtons.YesNo,
                                                                                (button1, result1) =>
                                                                                {
                                                                                    if (result1 ==
                                                                                        ZALRADEXMessageBoxResult.Yes)
                                                                                    {
                                                                                        SettingsManager.DeleteAllData();
                                                                                        MessageBoxManager.
                                                                                            ShowMessageBox("Success",
                                                                                                            "All data deleted.",
                                                                                                            string.Empty,
                                                                                                            string.Empty,
                                                                                                            ZALRADEXMessageBoxButtons.
                                                                                                                Close, null);
                                                                                    }
                                                                                });
                                            }
                                        });

    }

    void ResetTutorialsButtonClicked(GUIButton button)
    {
        // This handler and ResetHintsButtonClicked reset the same tutorial settings and show the
        // same message; only this one takes a button parameter.
        UITutorial.ResetAllTutorialSettings();

        MessageBoxManager.ShowMessageBox("Success", "All tutorials are enabled.",
                                            string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, null);
    }

    void ResetHintsButtonClicked()
    {
        UITutorial.ResetAllTutorialSettings();

        MessageBoxManager.ShowMessageBox("Success", "All tutorials are enabled.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Close, null);
    }

    void OnSliderValueChanged(GUISlider slider)
    {
        // The control name selects the setting, and unknown names are ignored.
        switch (slider.controlName)
        {
            case "SoundSlider":
                if (slider.value > 0)
                {
                    SoundManager.TurnSoundsOn();
                }
                else
                {
                    SoundManager.TurnSoundsOff();
                }
                break;

            case "MusicSlider":
                if (slider.value > 0)
                {
                    SoundManager.TurnMusicOn();
                }
                else
                {
                    SoundManager.TurnMusicOff();
                }

                // The music volume is refreshed after each music toggle, whether it was turned on
                // or off.
                SoundManager.UpdateMusicVolume();
                break;
        }

    }

    private void OnOnlineLevelsNotificationsClicked(GUIButton button)
    {
        // Only a CheckBox sender writes the setting, stored with its checked state.
        CheckBox checkBox = button as CheckBox;
        if (checkBox != null)
        {
            Utility.WriteSettings(new Dictionary<string, object>()
                                      {
                                          {"NotifyWhenNewOnlineLevelAdded", checkBox.IsChecked}
                                      });
        }        
    }

    private void OnLiveTileCheckboxClicked(GUIButton button)
    {
        CheckBox checkBox = button as CheckBox;
        if (checkBox == null)
        {
            return;
        }

        // A checked box shows the common live tile with empty text, and an unchecked box removes
        // that tile by its id.
        if (checkBox.IsChecked)
        {
            PuzzleBank.ShowCommonLiveTile(string.Empty);
        }
        else
        {
            BradaVik.LiveTileManager.RemoveLiveTile(PuzzleBank.CommonLiveTileId);
        }
    }

    private void OnPauseSystemMusicCheckboxClicked(GUIButton button)
    {
        // This reads the scene's checkbox field rather than the sender.
        SoundManager.PauseSystemBackgroundMusic = pauseSystemBackgrondMusicCheckBox.IsChecked;
        if (SoundManager.PauseSystemBackgroundMusic)
        {
            // When pausing is on and system music is playing, that music is paused and the scene's
            // common music is started in its place.
            IPlatformHelper platformHelper = Utility.PlatformHelper;
            if (platformHelper != null && platformHelper.IsSystemBackgroundMusicPlaying)
            {
                platformHelper.PauseSystemBackgroundMusic();
                SoundManager.PlayMusicWhenReady(null, "SceneCommon");
            }
        }
    }

}
