/*
 * A store scene that logs an error on awake if IAPManager is absent. Each frame it acts on
 * inspector toggles, either clearing Unibill transactions or crediting currencyAmount of
 * currencyName.
 */
using UnityEngine;
using UnityEngine.UI;
using Unibill;

public class StoreScene : SceneBase
{
    public bool clearLocalTransaction;
    public string currencyName;
    public int currencyAmount;
    public bool forceAddCurrency;

    private bool isWatchAddButtonClicked;

    protected override void OnAwakeOverride()
    {
        if (IAPManager.SharedInstance == null)
        {
            Debug.LogError("IAPManger doesn't exists");
        }

        base.OnAwakeOverride();
    }

    protected override void OnUpdateOverride()
    {
        base.OnUpdateOverride();

        if (clearLocalTransaction)
        {
            // Each toggle resets itself first, so its action runs once per click.
            clearLocalTransaction = false;
            Unibiller.clearTransactions();
        }

        if (forceAddCurrency)
        {
            forceAddCurrency = false;

            IAPManager.SharedInstance.CreditBalance(currencyName, currencyAmount);
        }
    }
}
