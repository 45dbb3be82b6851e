using UnityEngine;
using System;

/// <summary>
/// Scene logic of MainMenu
/// </summary>
public class MainMenuScene : SceneBase
{
    /// <summary>
    /// Statics survive scene reloads, so returning to MainMenu does not count another launch.
    /// </summary>
    public static bool RunOnce = false;
    public static bool launchCountIncremented = false;
    public Transform logo;
    public GameObject rateButton;
    public GameObject rateForCoinsButton;
    
    protected override void OnAwakeOverride()
    {
        base.OnAwakeOverride();

        if (!RunOnce)
        {
            RunOnce = true; 
        }

        // The key is written only after the delayed credit runs, so leaving the menu within three
        // seconds lets the grant happen on the next visit.
        if(!PlayerPrefs.HasKey("InitialCoinCredit"))
        {
            Invoke("GivePlayerInitialCredit", 3);
        }

        Invoke("CheckForReview", 1f);
    }

    void GivePlayerInitialCredit()
    {
        IAPManager.SharedInstance.CreditBalance("coin", 100);
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        MessageBoxManager.ShowMessageBox("Welcome!", "Thank you for playing the game.", "Here's your first free 100 coins.", "Enjoy!", ZALRADEXMessageBoxButtons.Ok, null);
    }

    /// <summary>
    /// The launch counter is bumped at most once per app run, even though the menu can be opened
    /// many times.
    /// </summary>
    private void CheckForReview()
    {
        if (launchCountIncremented == true)
        {   // We already increment it, lets not to increment it again.
            return;
        }

        ValviTix.ReviewManager.IncrementEventOccuranceCount(ValviTix.ReviewManager.CommonEvents.Launch, true);
        launchCountIncremented = true;

        var launchCount = ValviTix.ReviewManager.GetEventOccuranceCount(ValviTix.ReviewManager.CommonEvents.Launch);

        // Ask for a review when launchCount % 100 is 5, 15, 25,
        // or a multiple of 25 above that.
        launchCount = launchCount % 100;
        if (launchCount == 5 ||
            launchCount == 15 ||
            launchCount == 25 ||
            (launchCount > 25 && (launchCount % 25) == 0))
        {
            if (!ValviTix.ReviewManager.IsCurrentVersionReviewed)
            {
                ValviTix.ReviewManager.AskForReview(null);
            }
        }

        UpdateReviewButtons();
    }


    /// <summary>
    /// Rate buttons appear only when the launch count mod 100 is above 5, so they disappear again
    /// at 100–105, 200–205 and so on. The rate-for-coins button takes precedence over the plain
    /// one. Once this version is reviewed, both are hidden.
    /// </summary>
    private void UpdateReviewButtons()
    {
        var launchCount = ValviTix.ReviewManager.GetEventOccuranceCount(ValviTix.ReviewManager.CommonEvents.Launch);
        launchCount = launchCount % 100;
        if (!ValviTix.ReviewManager.IsCurrentVersionReviewed)
        {
            if (launchCount > 5)
            {
                if (rateForCoinsButton != null)
                {
                    rateForCoinsButton.gameObject.SetActive(true);
                }
                else if (rateButton != null)
                {
                    rateButton.gameObject.SetActive(true);
                }
            }
            else
            {   // Too early to ask for a review, hide the review buttons
                if (rateForCoinsButton != null)
                {
                    rateForCoinsButton.gameObject.SetActive(false);
                }

                if (rateButton != null)
                {
                    rateButton.gameObject.SetActive(false);
                }
            }
        }
        else
        {   // Reviewed, so the review buttons go
            if (rateForCoinsButton != null) rateForCoinsButton.gameObject.SetActive(false);
            if (rateButton != null) rateButton.gameObject.SetActive(false);
        }
    }

    protected override void OnStartOverride()
    {
        base.OnStartOverride();
    }

    public void OnSettingsButtonClicked()
    {
        LevelLoader.LoadLevel("SettingsGUI", null, false);
    }

    public void OnStoreButtonClicked()
    {
        NavigateBackTarget = "MainMenu";
        LevelLoader.LoadLevel("Store", null, false);
    }

    public void OnMoreGamesButtonClicked()
    {
        NavigateBackTarget = "MainMenu";
        LevelLoader.LoadLevel("MoreApps", null, false);
    }

    public void OnMoreAppsButtonClicked()
    {
        NavigateBackTarget = "MainMenu";
        LevelLoader.LoadLevel("MoreApps", null, false);
    }

    public void OnHelpButtonClicked()
    {
        LevelLoader.LoadLevel("TutorialGUI", null, false);
    }

    public void OnInfoButtonClicked()
    {
        LevelLoader.LoadLevel("AboutGUI", null, false);
    }

    public void OnPlayButtonClicked()
    {
        LevelLoader.LoadLevel("LocalGameSetupScene", null, true);
    }

    public void OnPlayOnlineGameButtonClicked()
    {
        LevelLoader.LoadLevel("OnlineGameLobbyScene", null, true);
    }

    public void OnMiniGamesButtonClicked()
    {
        LevelLoader.LoadLevel("MiniGamesMenu", null, false);
    }

    public void OnLeaderboardButtonClicked()
    {
        LevelLoader.LoadLevel("Leaderboard", null, false);
    }

    /// <summary>
    /// User tap on Review Button
    /// </summary>
    public void OnReviewButtonClicked()
    {
        ValviTix.ReviewManager.ReviewApp(null);
    }

    /// <summary>
    /// User tap on Review For Coins Button
    /// </summary>
    public void OnReviewForCoinsButtonClicked()
    {
        // Buttons are refreshed half a second later so the reviewed flag has a chance to update
        // first.
        ValviTix.ReviewManager.ReviewAppAndReward("coin", 100, 1);
        Invoke("UpdateReviewButtons", 0.5f);
    }
}
