/*
 * The player types a promo code, and it is redeemed for the current player through PuzzleBank.
 * Empty input is rejected locally. Otherwise a progress indicator shows until the callback hides
 * it, and the response decides which message boxes appear. For a valid code, each role update,
 * positive coin grant or ad removal in the response is applied. Role updates and coin grants each
 * show their own box. If the response contains none of these, one box says the code gave nothing.
 */
using UnityEngine.UI;
using ValviTix.Services;
using ValviTix;
using UnityEngine;

public class PromoCodeUI : MonoBehaviour {

    public InputField promoCodeTextBox;
    /// <summary>
    /// Currency key passed to IAPManager for crediting and for reading the balance; the two unit
    /// strings choose singular or plural in messages.
    /// </summary>
    public string coinCurrencyName = "gold coin";
    public string coinUnitString = "coin";
    public string coinUnitsString = "coins";

    void Awake () {
        // Loads IAPManager before any redemption, since the callback credits coins through it.
        IAPManager.LoadIntoScene();
    }

    void OnRedeemPromoCodeButtonClicked () {
        // Only null or empty text is rejected; a code made only of spaces is still sent to the
        // server.
        if (string.IsNullOrEmpty(promoCodeTextBox.text)) {
            MessageBoxManager.ShowMessageBox("Invalid Promo Code", "Please enter correct promo code.", string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok, null);
            return;
        }

        ProgressIndicator.Show("Redeeming promo code...");

        PuzzleBank.SharedInstance.RedeemPromoCode(promoCodeTextBox.text,
                                                                ZALRADEXPlayer.SharedInstance.Id,
                                                                (response) => {
                                                                    // Runs first on every response path, so the
                                                                    // indicator never stays up after a reply.
                                                                    ProgressIndicator.Hide();

                                                                    switch (response.Status) {
                                                                        // Any status other than Success lands here and shows
                                                                        // the retry message.
                                                                        default:
                                                                            MessageBoxManager.ShowMessageBox(
                                                                                "Oops!",
                                                                                "Cannot redeem promo code at the moment.",
                                                                                "Please try again later.",
                                                                                string.Empty,
                                                                                ZALRADEXMessageBoxButtons.Ok);
                                                                            break;
                                                                        case ServiceResponseStatus.Success:
                                                                            {
                                                                                PromoData promoData = response.Data;
                                                                                // A CodeStatus other than OK or Invalid shows no
                                                                                // message box at all.
                                                                                switch (promoData.CodeStatus) {
                                                                                    case PromoCodeStatus.OK:
                                                                                        {
                                                                                            // This is set to true by a role update, a coin
                                                                                            // credit above zero or turning the ads off.
                                                                                            bool didCreditProperly = false;

                                                                                            // Either list may be null, and then it is skipped.
                                                                                            if (promoData.FeaturesUnlock != null) {
                                                                                                foreach (FeatureUnlock feature in promoData.FeaturesUnlock) {
                                                                                                    // Names are matched exactly, including case; entries
                                                                                                    // with other names are ignored.
                                                                                                    if (feature.Name == "UpdateUserRole") {
                                                                                                        var newRole = feature.Value;

                                                                                                        string newRole_STR = newRole.ToString();

                                                                                                        // The feature value is passed to PuzzleBank as a
                                                                                                        // string, whatever its type.
                                                                                                        PuzzleBank.SharedInstance.UpdateUserRole(newRole_STR);
                                                                                                        // The message reads PuzzleBank.CurrentUserRole after
                                                                                                        // the update call, so it shows whatever role
                                                                                                        // PuzzleBank reports at that moment.
                                                                                                        MessageBoxManager.ShowMessageBox(
                                                                                                            "Role Updated",
                                                                                                            string.Format("Your are now {0}.", PuzzleBank.CurrentUserRole),
                                                                                                            string.Empty,
                                                                                                            string.Empty,
                                                                                                            ZALRADEXMessageBoxButtons.Ok);
                                                                                                        // Every matching feature entry applies its role and
                                                                                                        // shows its own box, so two such entries give two
                                                                                                        // boxes.
                                                                                                        didCreditProperly = true;
                                                                                                    }
                                                                                                }
                                                                                            }

                                                                                            if (promoData.VirtualGoods != null) {
                                                                                                foreach (VirtualGood item in promoData.VirtualGoods) {

                                                                                                    if (item.Name == "Coins") {
                                                                                                        var amountInt = 0;
                                                                                                        // TryParse leaves amountInt at 0 when parsing fails.
                                                                                                        // Example: "50" credits 50 coins, while "fifty", "0"
                                                                                                        // or "-5" credit nothing and don't count as a grant.
                                                                                                        int.TryParse(item.Value.ToString(), out amountInt);

                                                                                                        if (amountInt > 0) {
                                                                                                            IAPManager.SharedInstance.CreditBalance(coinCurrencyName, amountInt);
                                                                                                            // The balance is read after crediting, so it
                                                                                                            // includes the new coins. Example: 1 coin gives "1
                                                                                                            // coin", while 3 give "3 coins".
                                                                                                            MessageBoxManager.ShowMessageBox(
                                                                                                                "You've Got Coins!",
                                                                                                                string.Format("Congratulations! You've received {0} {1}.", amountInt, (amountInt == 1 ? coinUnitString : coinUnitsString)),
                                                                                                                string.Format("You now have {0} {1}.",
                                                                                                                    IAPManager.SharedInstance.GetCurrencyBalance(coinCurrencyName),
                                                                                                                    (IAPManager.SharedInstance.GetCurrencyBalance(coinCurrencyName) == 1 ? coinUnitString : coinUnitsString)),
                                                                                                                "Enjoy!",
                                                                                                                ZALRADEXMessageBoxButtons.Ok);
                                                                                                            didCreditProperly = true;

                                                                                                        }
                                                                                                    }
                                                                                                    // RemoveAds turns ads off and counts as a grant, but
                                                                                                    // it shows no box of its own.
                                                                                                    if (item.Name == "RemoveAds") {
                                                                                                        SettingsManager.IsAdsEnabled = false;
                                                                                                        didCreditProperly = true;
                                                                                                    }
                                                                                                }
                                                                                            }

                                                                                            // Shown only when nothing above was applied, so the
                                                                                            // player still gets feedback for a valid code.
                                                                                            if (!didCreditProperly) {
                                                                                                MessageBoxManager.ShowMessageBox(
                                                                                                    "Redeemed",
                                                                                                    "The code is valid but doesn't give you anything.",
                                                                                                    string.Empty, string.Empty, ZALRADEXMessageBoxButtons.Ok);
                                                                                            }
                                                                                            break;
                                                                                        }

                                                                                    case PromoCodeStatus.Invalid:
                                                                                        // The server rejected the code itself, unlike the
                                                                                        // default branch, which covers failed requests.
                                                                                        MessageBoxManager.ShowMessageBox("Invalid Code",
                                                                                                                            "Please enter valid code and try again.",
                                                                                                                            string.Empty,
                                                                                                                            string.Empty,
                                                                                                                            ZALRADEXMessageBoxButtons.Ok);
                                                                                        break;
                                                                                }
                                                                                // Leaves the Success case after the inner switch on
                                                                                // the code status.
                                                                                break;
                                                                            }
                                                                    }
                                                                });
    }
}
