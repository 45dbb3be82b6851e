/*
 * Shows one store item and runs its purchase. Start fills the title, description and price labels
 * from public fields. The buy handler either passes a real-money product id to IAPManager or, for
 * virtual credit, checks the currencyUnit balance, debits the price, credits goodsAmount of
 * goodsUnit and reports the trade.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPItemGUI : MonoBehaviour
{
    public Image icon;
    public Text titleText;
    public Text descriptionText;
    public Text priceText;
    public Button buyButton;

    public string title;
    public string description;
    public float price;
    public string productId;

    public IAPPurchaseCurrencyType currencyType;
    public string currencyUnit;
    public string currencyUnitDisplayString;
    public string currencyUnitDisplayStringPural;

    public string goodsUnit;
    public string goodsUnitDisplayString;
    public string goodsUnitDisplayStringPural;

    public int goodsAmount;

    // Use this for initialization
    void Start()
    {
        // An exception from the label updates, such as one from an unassigned Text, is logged
        // rather than stopping the object.
        try
        {
            UpdateText();
            UpdatePrice();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    private void UpdateText()
    {
        titleText.text = this.title;
        descriptionText.text = this.description;
    }

    private void UpdatePrice()
    {
        if (currencyType == IAPPurchaseCurrencyType.RealMoney)
        {
            // Real money always shows dollars with two decimals: 0.99 gives "$0.99".
            priceText.text = string.Format("${0:0.00}", this.price);
        }
        else
        {
            // Virtual prices are truncated, so 2.9 shows "2" with the plural unit; only exactly 1
            // uses the singular string.
            int intCurrencyAmount = (int)this.price;

            priceText.text = string.Format("{0} {1}", intCurrencyAmount, intCurrencyAmount == 1 ? currencyUnitDisplayString : currencyUnitDisplayStringPural);
        }
    }
    public virtual void OnBuyButtonClicked()
    {
        if (currencyType == IAPPurchaseCurrencyType.RealMoney)
        {
            IAPManager.SharedInstance.Purchase(this.productId);
        }
        else if (currencyType == IAPPurchaseCurrencyType.VirtualCredit)
        {
            int currencyBalance = IAPManager.SharedInstance.GetCurrencyBalance(this.currencyUnit);

            // The check uses the float price and the debit uses its integer part; a price of 10
            // against a balance of 7 stops here with a message.
            if (currencyBalance < this.price)
            {
                MessageBoxManager.ShowMessageBox("Cannot Buy This Item",
                    string.Format("Sorry, you don't have enough {0}.", this.currencyUnit));
            }
            else
            {
                int intCurrencyAmount = (int)this.price;

                // Debit comes before credit: a price of 10 and a goodsAmount of 1 lower the
                // balance by 10 and add one goodsUnit.
                IAPManager.SharedInstance.DebitBalance(this.currencyUnit, intCurrencyAmount);
                IAPManager.SharedInstance.CreditBalance(this.goodsUnit, this.goodsAmount);

                MessageBoxManager.ShowMessageBox("Transaction Completed",
                    string.Format("You've traded {0} {1} for {2} {3}.",
                        intCurrencyAmount, intCurrencyAmount == 1 ? currencyUnitDisplayString : currencyUnitDisplayStringPural,
                        goodsAmount, goodsAmount == 1 ? goodsUnitDisplayString : goodsUnitDisplayStringPural),
                    "Enjoy!", string.Empty, ZALRADEXMessageBoxButtons.Close, (button, result) =>
                    {
                        // do nothing
                    });
            }
        }
    }
}
