/*
 * End-of-round screen for a local bingo game. SetRoundResult stores and shows the bingo, XP and
 * coin totals. Show plays the game-over sound, adds a congratulation or consolation line based on
 * the stored bingo count, and makes the panel visible and clickable. Play Again charges the same
 * entry fee and starts a new round with the same settings, or offers to go back when coins are
 * short.
 */
using UnityEngine;
using UnityEngine.UI;

public class BingoGameOverPanel : MonoBehaviour {

    public Text xpText;
    public Text coinsText;
    public Text bingosText;
    public Button backButton;
    public CanvasGroup mainCanvas;
    public SceneBase parentScene;
    private int bingos;
    private int xp;
    private int coins;

    /// <summary>
    /// Call this before Show, since Show reads the stored bingo count to pick the announcer line.
    /// </summary>
    public void SetRoundResult(int bingos, int xp, int coins)
    {
        this.bingos = bingos;
        this.xp = xp;
        this.coins = coins;

        this.xpText.text = string.Format("{0}", xp);
        this.coinsText.text = string.Format("{0}", coins);
        this.bingosText.text = string.Format("{0}", bingos);
    }

    public void Hide()
    {
        // Hiding only fades the canvas to zero alpha and stops it taking input; the object stays
        // active.
        mainCanvas.alpha = 0.0f;
        mainCanvas.blocksRaycasts = false;
        mainCanvas.interactable = false;
    }

    public void Show()
    {
        MasterAudio.PlaySound("BingoGameOver", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("SoundEffects"));
        if (bingos > 0)
        {
            MasterAudio.PlaySound("Congrats", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("AnnouncerVoice"), null, 1.5f);
        }
        else
        {
            MasterAudio.PlaySound("BetterLuckNextTime", MasterAudioSoundGroupVolumeControl.GetSoundGroupVolume("AnnouncerVoice"), null, 1.5f);
        }
        mainCanvas.alpha = 1.0f;
        mainCanvas.blocksRaycasts = true;
        mainCanvas.interactable = true;
        if (backButton != null)
        {
            backButton.gameObject.SetActive(true);
        }
    }

    public void OnHomeButtonClicked()
    {
        parentScene.NavigateBack();
    }

    public void OnPlayAgainButtonClicked()
    {

        int currentCoinBalance = IAPManager.SharedInstance.GetCurrencyBalance("coin");
        // Example: with 40 coins and an entry fee of 50 the message box appears, while with 50
        // coins the round starts.
        if (currentCoinBalance < BingoGameManager.CurrentBingoGameController.RoundData.Settings.EntryFee)
        {
           
            MessageBoxManager.ShowMessageBox(
                        "Not Enough Coins",
                        "You don't have enough coins to play the same game again.\nDo you want to select different options?",
                        string.Empty,
                        string.Empty,
                        ZALRADEXMessageBoxButtons.YesNo,
                        (button, result) =>
                        {
                            if (result == ZALRADEXMessageBoxResult.Yes)
                            {
                                parentScene.NavigateBack();
                            }
                        });
        }
        else
        {
            this.Hide();
            // Debit balance
            IAPManager.SharedInstance.DebitBalance("coin", BingoGameManager.CurrentBingoGameController.RoundData.Settings.EntryFee);
            var bingoScene = parentScene as BingoLocalGameScene;
            // The new round reuses the current round's Settings object, so the same options and
            // fee apply.
            bingoScene.StartNewRound(BingoGameManager.CurrentBingoGameController.RoundData.Settings);
        }
    }

    public void OnLeaderboardButtonClicked()
    {
        LevelLoader.LoadLevel("Leaderboard", "MainMenu", true);
    }
}
