/*
 * Menu scene for the mini games. Each play button loads its game directly when free play is
 * allowed. Otherwise it buys entry with tickets if the balance allows, and failing that offers to
 * open the store, with the store set to return to this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameMenuScene : SceneBase
{
    public Transform logo;

    /// <summary>
    /// The flag is static, so once the first Awake has run it stays true for the rest of the
    /// process, across later loads of this scene.
    /// </summary>
    public static bool RunOnce = false;

    protected override void OnAwakeOverride()
    {
        base.OnAwakeOverride();
        if (!RunOnce)
        {
            RunOnce = true;
           
        }
    }

    protected override void OnStartOverride()
    {
        base.OnStartOverride();
    }

    public void OnGoBackButtonClicked()
    {
        LevelLoader.LoadLevel("MainMenu");
    }

    public void OnMoreGamesButtonClicked()
    {
        // Sets where the MoreApps scene returns to before loading it.
        SceneBase.NavigateBackTarget = "MiniGamesMenu";
        LevelLoader.LoadLevel("MoreApps");
    }

    public void OnPlayArcheryButtonClicked()
    {
        if (bowAndArrow.CanPlayFree())
        {
            LevelLoader.LoadLevel("bowandarrow");
        }
        else if (bowAndArrow.CanBuyRound(5))
        {
            // Charges the same 5 tickets that CanBuyRound just checked.
            bowAndArrow.BuyRound(5, 3);
            LevelLoader.LoadLevel("bowandarrow");
        }
        else
        {
            MessageBoxManager.ShowMessageBox(
                "Not Enough Tickets",
                string.Format("You need at {0} tickets to play this game.", 5),
                "Would you like to buy more tickets?",
                string.Empty,
                ZALRADEXMessageBoxButtons.YesNo,
                (button, result) =>
                {
                    if (result == ZALRADEXMessageBoxResult.Yes)
                    {
                        NavigateBackTarget = "MiniGamesMenu";
                        LevelLoader.LoadLevel("Store", "MiniGamesMenu", true);
                    }
                });
        }
    }

    public void OnPlayCaptureTheCoinsButtonClicked()
    {
        if (CaptureTheCoinsGameController.CanPlayFree())
        {
            LevelLoader.LoadLevel("CaptureTheCoinsMainScene");
        }
        else if (CaptureTheCoinsGameController.CanBuyRound(CaptureTheCoinsGameController.EntryFee))
        {
            // Uses the controller's EntryFee and RoundsPerEntryFee instead of fixed numbers.
            CaptureTheCoinsGameController.BuyRound(CaptureTheCoinsGameController.EntryFee,
                CaptureTheCoinsGameController.RoundsPerEntryFee);
            LevelLoader.LoadLevel("CaptureTheCoinsMainScene");

        }
        else
        {
            // The unit is pluralized: a fee of 1 reads "ticket" and any other fee reads "tickets".
            MessageBoxManager.ShowMessageBox(
                "Not Enough Tickets",
                string.Format("You need at {0} {1} to play this game.",
                    CaptureTheCoinsGameController.EntryFee, (CaptureTheCoinsGameController.EntryFee == 1 ? "ticket" : "tickets")),
                "Would you like to buy more tickets?",
                string.Empty,
                ZALRADEXMessageBoxButtons.YesNo,
                (button, result) =>
                {
                    if (result == ZALRADEXMessageBoxResult.Yes)
                    {
                        NavigateBackTarget = "MiniGamesMenu";
                        LevelLoader.LoadLevel("Store", "MiniGamesMenu", true);
                    }
                });
        }
    }
   
}
