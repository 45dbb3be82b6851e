/*
 * Redeems a promo code typed by the player. The code is stopped locally when it is empty or when
 * the player is not registered online; otherwise it is trimmed and sent with the player id, and
 * the response handler applies the result. A valid code may unlock a user role, add coins, both or
 * neither, and each outcome gets its own message box.
 */
using UnityEngine;
using UnityEngine.UI;
using ValviTix.Services;

public class PromoCodePanelGUI : MonoBehaviour
{
    public InputField promoCodeTextBox;
    public Button redeemButton;

    public void OnRedeemButtonClicked()
    {
        if (string.IsNullOrEmpty(promoCodeTextBox.text))
        {
            MessageBoxManager.ShowMessageBox("Invalid Promo Code", "Please enter correct promo code.");
            return;
        }

        // Unregistered players only get a Yes/No prompt, and the request is not sent.
        if (!ZALRADEXPlayer.SharedInstance.IsRegisteredOnline())
        {
            MessageBoxManager.ShowMessageBox("Please sign in to Puzzle Bank",
                "In order to redeem promo code, you need to signin first.", "Do you want to do it now?",
                string.Empty, ZALRADEXMessageBoxButtons.YesNo, (button, dlgResult) =>
                {
                });

            return;
        }

        PuzzleBank.SharedInstance.RedeemPromoCode(promoCodeTextBox.text.Trim(), ZALRADEXPlayer.SharedInstance.Id, (response) =>
        {
            HandlePromocodeResponse(response);
        });
    }

    /// <summary>
    /// Virtual, so a subclass can replace how results are applied and shown.
    /// </summary>
    protected virtual void HandlePromocodeResponse(ServiceResponse<PromoData> response)
    {
        // Any progress indicator is hidden before a result message appears.
        ProgressIndicator.Hide();
				
		switch (response.Status) 
		{
		case ServiceResponseStatus.Success:
			var promoData = response.Data;
			
			switch (promoData.CodeStatus) 
			{
			case PromoCodeStatus.OK:
				var gotWhatYouAskedFor = false;

				if (promoData.FeaturesUnlock != null)
				{
					foreach (var feature in promoData.FeaturesUnlock)
					{
						// Each matching feature updates the role and shows its own box, so two
						// such entries give two boxes.
						if (feature.Name == "UpdateUserRole")
						{
							var roleString = feature.Value.ToString();
							PuzzleBank.SharedInstance.UpdateUserRole(roleString);

                                MessageBoxManager.ShowMessageBox("Role Updated", string.Format("Your are now {0}.", PuzzleBank.CurrentUserRole));

							gotWhatYouAskedFor = true;
						}
					}
				}

                if (promoData.VirtualGoods != null)
                {
                    foreach (var good in promoData.VirtualGoods)
                    {
                        if (good.Name == "Coins")
                        {

                            int coinCount = 0;

                            // A non-numeric value leaves coinCount at 0, so it is skipped, as is
                            // any zero or negative count; a value of "50" credits 50 coins.
                            int.TryParse(good.Value.ToString(), out coinCount);

                            if (coinCount > 0)
                            {
                                // Coins are credited to the game's "coin" currency, the same unit
                                // whose balance is then shown.
                                IAPManager.SharedInstance.CreditBalance("coin", coinCount);

                                MessageBoxManager.ShowMessageBox("You've Got Coins!",
                                        string.Format("Congratulations! You've received {0} coins.", coinCount),
                                        string.Format("You now have {0} coins.", IAPManager.SharedInstance.GetCurrencyBalance("coin")),
                                        "Enjoy!", ZALRADEXMessageBoxButtons.Ok, null);

                                gotWhatYouAskedFor = true;

                            }
                        }
                    }
                }

                // Reached when neither a role nor a positive coin count was applied.
                if (!gotWhatYouAskedFor)
                {
                    MessageBoxManager.ShowMessageBox("Redeemed",
                        "The code is valid but doesn't give you anything.");
                }

					break;
			case PromoCodeStatus.Invalid:
                MessageBoxManager.ShowMessageBox("Invalid Code",
                    "Please enter valid code and try again.");
					break;
				// Other code statuses end without a message, while any non-success response status
				// gets the try-later message.
				default:
					break;
			}
			break;
		default:
                MessageBoxManager.ShowMessageBox("Oops!",
                        "Cannot redeem promo code at the moment.", "Please try again later.");
			break;
		}
    }
}
