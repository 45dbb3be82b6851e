/*
 * Drives the game-over screen. It fills in the title and message for a win or a loss, pays the
 * coin reward on a win and handles the buttons. Enabling the panel marks gameplay as over and
 * hides the board, and disabling it reverses both, so this object's active state pauses and
 * resumes play. Each button handler acts only while the controller's touch gate is open and closes
 * it for half a second. Try Again uses up one stored round, and when none are left it offers to
 * buy more with tickets or to go to the store.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ValviTix.Bingo.BingoData;

public class CaptureTheCoinsGameOverPanel : MonoBehaviour {

    //Singleton Design Pattern
    public static CaptureTheCoinsGameOverPanel instance;

    /// <summary>
    /// Title and body text, rewritten by OnGameOver for each result.
    /// </summary>
    public Text txt_Title, txt_Message;

    public CanvasGroup thisCanvasGroup;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    void OnEnable()
    {
        // Needs CaptureTheCoinsGamePlay.instance to be set before this panel is first enabled.
        CaptureTheCoinsGamePlay.instance.isGameOver = true;
        CaptureTheCoinsGamePlay.instance.Hide();
    }

    void OnDisable()
    {
        // Runs when a fade-out with disableOnFadeOut finishes, so gameplay reappears only after
        // the panel has faded.
        CaptureTheCoinsGamePlay.instance.isGameOver = false;
        CaptureTheCoinsGamePlay.instance.Show();
    }

    /// <summary>
    /// A win pays coinsRewardPerCapture coins into the wallet on each call, so calling this twice
    /// for one game pays twice. The message shows the gameplay's MovesCount as the step count.
    /// </summary>
    public void OnGameOver(bool isDotCaptured)
    {
        if (isDotCaptured)
        {
            txt_Title.text = "CONGRATULATIONS!";
            txt_Message.text = string.Format("You've captured the coins in {0} steps!\nYou've earned {1} coins!", 
                CaptureTheCoinsGamePlay.instance.MovesCount, CaptureTheCoinsGameController.instance.coinsRewardPerCapture);

            BingoPlayerWallet.SharedInstance.Add(Currency.Coin, CaptureTheCoinsGameController.instance.coinsRewardPerCapture);
        }
        else
        {
            txt_Title.text = "OH! YOU MISSED THEM!";
            txt_Message.text = "Coins escaped from your trap! Let's try to catch it again!";
        }
    }

    public void OnShareButtonPressed()
    {
        // Share only plays the tap effect and locks touch; nothing else happens here.
        if (CaptureTheCoinsGameController.instance.isTouchAvailable)
        {
            CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);
            CaptureTheCoinsGameController.instance.AddButtonTouchEffect();
        }
    }

    public void OnTryAgainButtonPressed()
    {
        if (CaptureTheCoinsGameController.instance.isTouchAvailable)
        {
            // With rounds left this replays at once. At zero or below, a Yes/No box asks to spend
            // EntryFee tickets, using "ticket" or "tickets" to match the amount.
            if (CaptureTheCoinsGameController.GetRemainingRounds() <= 0)
            {
                MessageBoxManager.ShowMessageBox(
                    "No More Rounds",
                    "You've played all the rounds.",
                    string.Format("Would you like to pay {0} {1} for {2} more rounds?", 
                        CaptureTheCoinsGameController.EntryFee, 
                        CaptureTheCoinsGameController.EntryFee == 1?"ticket":"tickets",
                        CaptureTheCoinsGameController.RoundsPerEntryFee),
                    string.Empty,
                    ZALRADEXMessageBoxButtons.YesNo,
                    (button, result) =>
                    {
                        if (result == ZALRADEXMessageBoxResult.Yes)
                        {
                            // If tickets are short, a second box offers the store; answering No in
                            // either box leaves the panel open.
                            if (!CaptureTheCoinsGameController.CanBuyRound(CaptureTheCoinsGameController.EntryFee))
                            {
                                MessageBoxManager.ShowMessageBox(
                                    "Not Enough Tickts",
                                    "You don't have enough ticket.",
                                    "Would you like to by more tickets?",
                                    string.Empty,
                                    ZALRADEXMessageBoxButtons.YesNo,
                                    (button2, result2) =>
                                    {
                                        if (result2 == ZALRADEXMessageBoxResult.Yes)
                                        {
                                            // Sets MiniGamesMenu as the navigate-back target
                                            // before the Store scene loads.
                                            SceneBase.NavigateBackTarget = "MiniGamesMenu";
                                            LevelLoader.LoadLevel("Store", null, true);
                                        }
                                    });
                            }
                            else
                            {
                                // BuyRound sets the count to RoundsPerEntryFee, and RePlayGame
                                // then takes one, so with the defaults two rounds stay stored.
                                CaptureTheCoinsGameController.BuyRound(CaptureTheCoinsGameController.EntryFee, CaptureTheCoinsGameController.RoundsPerEntryFee);

                                RePlayGame();
                            }
                        }
                    });
            }
            else
            {
                RePlayGame();
            }
        }
    }

    void RePlayGame()
    {
        // The round is spent before the board resets. The panel fades out last and deactivates,
        // and OnDisable then clears isGameOver and shows the board.
        CaptureTheCoinsGameController.SubtractRounds(1);

        CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);
        CaptureTheCoinsGameController.instance.AddButtonTouchEffect();
        CaptureTheCoinsGamePlay.instance.ResetBoard();
        CaptureTheCoinsGamePlay.instance.StartGamePlay();
        CaptureTheCoinsGameController.instance.FadeOutUIScreen(this.gameObject, true);
    }

    public void OnReviewButtonPressed()
    {
        if (CaptureTheCoinsGameController.instance.isTouchAvailable)
        {
            CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);
            CaptureTheCoinsGameController.instance.AddButtonTouchEffect();
            ValviTix.ReviewManager.ReviewApp(null);
        }
    }

    public void OnHomeButtonPressed()
    {
        if (CaptureTheCoinsGameController.instance.isTouchAvailable)
        {
            CaptureTheCoinsGameController.instance.DisableTouchForDelay(0.5f);
            CaptureTheCoinsGameController.instance.AddButtonTouchEffect();
            // The board is reset and gameplay turned off before the fade; once the panel
            // deactivates, OnDisable still calls Show.
            CaptureTheCoinsGamePlay.instance.ResetBoard();
            CaptureTheCoinsGamePlay.instance.DisableGamePlay();
            CaptureTheCoinsGameController.instance.FadeOutUIScreen(this.gameObject, true);
        }
    }

    /// <summary>
    /// Steps alpha by 0.05 per frame from 0 to about 1, with no final set to exactly 1.
    /// </summary>
    IEnumerator FadeInGameOverScreen()
    {
        float opacity = 0;
        while (opacity <= 1)
        {
            yield return new WaitForEndOfFrame();
            thisCanvasGroup.alpha = opacity;
            opacity += 0.05f;
        }
    }

    IEnumerator FadeOutGameOverScreen()
    {
        float opacity = 0;
        while (opacity <= 1)
        {
            yield return new WaitForEndOfFrame();
            thisCanvasGroup.alpha = opacity;
            opacity += 0.05f;
        }
    }
}
