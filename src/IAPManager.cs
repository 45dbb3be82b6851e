/*
 * Wraps the Unibill billing API in a single component that is created on demand. The first read of
 * SharedInstance either finds one in the scene or builds a persistent one, which subscribes to
 * Unibiller's ready, restore, failure and purchase events and starts initialisation. State records
 * how that start-up went, and Purchase checks that Unibiller is initialised before asking it to
 * buy an item. The purchase, failure and error paths don't open message boxes themselves: they
 * store a closure in MessageBoxProc, which the next Update runs once and then clears. Currency
 * balance calls are passed straight through to Unibiller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Unibill;
using System;
using Unibill2;

public class IAPManager : MonoBehaviour
{
    public class CurrencyNames
    {
        public const string HintCoin = "Hint coin";
        public const string BoughtCoin = "Bought coin";
        public const string Star = "Star";
    }

    public List<IAPButton> IAPButtons = new List<IAPButton>();

    [Header("Use this when distributing your game as trial version for Google Play or Windows Store")]
    [Tooltip("[Rarely used] You don't have to tick this checkbox if you have already specify your restore transactions properly.")]
    public bool clearLocalTransaction = false;

    /// <summary>
    /// When set, the purchase box uses basicThanksFormat as its title and leaves the content empty.
    /// Otherwise the title is "You've purchased" and the content is the item description in quotes.
    /// </summary>
    [Tooltip("Check this checkobox if you want to show basic message after purchased item.")]
    public bool basicThankyouNote = false;

    // static variable
    private static IAPManager _instance = null;
    /// <summary>
    /// Resolved on first read and cached in _instance. Unity's overloaded == treats a destroyed
    /// component as null, so a destroyed instance is looked up again on the next read.
    /// </summary>
    public static IAPManager SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindOrCreateInstance();
            }
            return _instance;
        }
    }

    /// <summary>
    /// An instance already in the scene is returned as found. Only a newly created one runs
    /// Initialize and DontDestroyOnLoad, so only that path subscribes to the billing events and
    /// survives scene loads.
    /// </summary>
    private static IAPManager FindOrCreateInstance()
    {
        var instance = FindObjectOfType<IAPManager>();
        if (instance == null)
        {
            var go = new GameObject("_IAPManager");
            instance = go.AddComponent<IAPManager>();
            instance.Initialize();
            DontDestroyOnLoad(go);
        }

        return instance;
    }

    private string basicThanksFormat = "Thank you for your purchase!";


    /// <summary>
    /// Purchase sets this before its first initiatePurchase, and nothing in this class clears it.
    /// onPurchased ignores completions until it is set, so those completions neither change ad
    /// settings nor show a box.
    /// </summary>
    public bool PurchaseInitiatedOnce { get; set; }

    /// <summary>
    /// Set to Initializing by Initialize. It then becomes Initialized or InitializeFailed in
    /// onBillerReady, or Initialized directly when Unibiller was already initialised. It is static,
    /// so IsInitialized can read it without an instance.
    /// </summary>
    public static IAPManagerState State { get; private set; }

    #region Message Boxes

    /// <summary>
    /// The handlers are attached before Unibiller.Initialise so the ready callback has a listener
    /// when it fires. The missing-inventory branch only logs and deactivates the GameObject, which
    /// stops Update, and execution carries on into the subscriptions below.
    /// </summary>
    private void Initialize()
    {
        State = IAPManagerState.Initializing;

        // In order to save memory management, 
        // unibillInventory.json will be created whenever you finish your inventory editor.
        // untitled inventory template located at /README/Inventory Templates folder.
        var productDataSource = Resources.Load("unibillInventory.json");

        if (productDataSource == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
        }

        // All of these delegates must be defined before calling initialise!

        // Called when Unibill has finished initialising.
        Unibiller.onBillerReady += onBillerReady;

        // Called when store transactions have been restored.
        Unibiller.onTransactionsRestored += onTransactionsRestored;

        // Called when a purchase fails.
        Unibiller.onPurchaseFailed += onFailed;

        // Called when a purchase is completed.
        Unibiller.onPurchaseComplete += onPurchased;

        // Kick off the initalisation process.
        if (!Unibiller.Initialised)
            Unibiller.Initialise(null);
        else
        {
            // Initialise is skipped on this path, so the state is marked ready here rather than
            // waiting for onBillerReady.
            State = IAPManagerState.Initialized;
        }
    }

    /// <summary>
    /// Return true if IAP has been initialized and ready for use.
    /// </summary>
    public static bool IsInitialized
    {
        get
        {
            return State == IAPManagerState.Initialized;
        }
    }

    /// <summary>
    /// Both success variants count as Initialized, so IsInitialized is true even when Unibiller
    /// listed errors. Only CRITICAL_ERROR yields InitializeFailed, and a state not listed here
    /// leaves State unchanged.
    /// </summary>
    private void onBillerReady(UnibillState state)
    {
        switch (state)
        {
            case UnibillState.SUCCESS:
                Debug.Log("Unibill initialized successfully.");
                State = IAPManagerState.Initialized;
                break;
            case UnibillState.SUCCESS_WITH_ERRORS:
                Debug.Log("Unibil initialization success with error : " + state.ToString());
                State = IAPManagerState.Initialized;
                if (Unibiller.Errors != null && Unibiller.Errors.Length > 0)
                {
                    for (int i = 0; i < Unibiller.Errors.Length; i++)
                    {
                        Debug.LogError("Error:" + Unibiller.Errors[i].ToString());
                    }
                }
                break;
            case UnibillState.CRITICAL_ERROR:
                Debug.Log("Unibil initialization failed : " + state.ToString());
                State = IAPManagerState.InitializeFailed;
                if (Unibiller.Errors != null && Unibiller.Errors.Length > 0)
                {
                    for (int i = 0; i < Unibiller.Errors.Length; i++)
                    {
                        Debug.LogError("Error:" + Unibiller.Errors[i].ToString());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Logs the same line whether success is true or false.
    /// </summary>
    void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    #endregion

    /// <summary>
    /// Product ids whose purchase turns ads off through SettingsManager.IsAdsEnabled. onPurchased
    /// matches them with List.Contains, which is an exact, case-sensitive comparison.
    /// </summary>
    public List<string> HideAdBannerWhenBought = new List<string>();

    /// <summary>
    /// A single pending UI action. Each assignment replaces any earlier one that hasn't run yet, so
    /// two billing events in the same frame show only the last box.
    /// </summary>
    public Action MessageBoxProc = null;

    /// <summary>
    /// The ad flag changes immediately, but the thank-you box is deferred to the next Update
    /// through MessageBoxProc.
    /// </summary>
    void onPurchased(PurchasableItem item)
    {
        if (PurchaseInitiatedOnce)
        {
            // check if we have to disable ad banner, when purchasable item has been bought.
            if (HideAdBannerWhenBought != null && item != null &&
                HideAdBannerWhenBought.Contains(item.Id))
            {
                SettingsManager.IsAdsEnabled = false;
            }

            // The closure captures item, so the description is read when Update runs it, not when
            // the purchase completes.
            MessageBoxProc = () =>
            {
                // Swallowing any exception lets Update reach its line that clears MessageBoxProc;
                // otherwise a failing box would be retried every frame.
                try
                {
                    var title = string.Empty;
                    if (basicThankyouNote)
                    {
                        title = basicThanksFormat;
                    }
                    else
                    {
                        title = "You've purchased";
                    }
            
                    // In basic mode the content stays empty. Otherwise the description is wrapped
                    // in quotes, so Remove ads becomes "Remove ads".
                    var content = string.Empty;
                    if (!basicThankyouNote)
                    {
                        content = "\"" + item.description + "\"";
                    }

                    MessageBoxManager.ShowMessageBox("Thank you!!!", title, content, string.Empty);
                }
                catch (Exception)
                {
                }
            };
        }
    }

    void onFailed(PurchaseFailedEvent e)
    {
        var item = e.PurchasedItem;
        if (e.Reason == PurchaseFailureReason.UserCancelled)
        {
            Debug.Log("Purchase cancelled: " + item.Id);
            return;
        }

        if (e.Reason == PurchaseFailureReason.PreviousPurchaseNotAcknowledged)
        {
            MessageBoxProc = () =>
            {
                Debug.Log("Purchase failed: " + item.Id);
                try
                {
                    MessageBoxManager.ShowMessageBox("Already Own This Item", "Sorry, it seems like you've bought this item before.", "Cannot buy it again.", string.Empty);
                }
                catch (Exception)
                {
                }
            };
        }
        else
        {
            // Turns the failure reason into the third line of the box; any reason not listed falls
            // to the default text.
            var errorText = string.Empty;

            switch (e.Reason)
            {
                case PurchaseFailureReason.PurchaseFailed:
                    errorText = "Cannot process the payment.";
                    break;

                case PurchaseFailureReason.ItemUnavailable:
                    errorText = "Item is not available.";
                    break;

                case PurchaseFailureReason.PreviousPurchaseNotAcknowledged:
                    errorText = "Already bought this item.";
                    break;

                case PurchaseFailureReason.BillingUnavailable:
                    errorText = "Billing system is not available.";
                    break;

                case PurchaseFailureReason.Unknown:
                    errorText = "Billing system is not ready.";
                    break;

                case PurchaseFailureReason.SignatureInvalid:
                    errorText = "Invalide transaction signature.";
                    break;

                default:
                    errorText = "Unknown error occurs.";
                    break;
            }

            // The item id is logged when Update runs the closure, not when the failure arrives.
            MessageBoxProc = () =>
            {
                Debug.Log("Purchase failed: " + item.Id);
                try
                {
                    MessageBoxManager.ShowMessageBox("Transaction failed", "Sorry, can't complete transaction at this time.", errorText, string.Empty);
                }
                catch (Exception)
                {
                }
            };
        }
    }

    /// <summary>
    /// Start purchase 
    /// </summary>
    /// <param name="productId"></param>
    public void Purchase(string productId)
    {
        // This checks Unibiller.Initialised rather than State. When it is false, the generic error
        // box is queued for the next Update.
        if (Unibiller.Initialised)
        {
            var item = Unibiller.GetPurchasableItemById(productId);
            if (item != null)
            {
                // A non-consumable with a purchase count above 0 gets an immediate box and no
                // store call. A consumable, or a count of 0, goes on to the store.
                var count = Unibiller.GetPurchaseCount(productId);

                // Check if purchase type is non-consumable
                if (item.PurchaseType == PurchaseType.NonConsumable && count > 0)
                {
                    MessageBoxManager.ShowMessageBox("Already purchased this item", "You've already purchase this item.", string.Empty, string.Empty);
                }
                else
                {
                    // Set before initiatePurchase so that onPurchased accepts the completion this
                    // purchase produces.
                    PurchaseInitiatedOnce = true;
                    Unibiller.initiatePurchase(item, string.Empty);
                }
            }
            else
            {
                // An unknown id only logs; the player sees no box.
                Debug.LogError("IAPManager: Can't find specified productId:" + productId);
            }
        }
        else
        {
            ShowCommonErrorMessage();
        }
    }

    /// <summary>
    /// Queued like the billing callbacks, so it appears on the next Update rather than inside the
    /// calling code.
    /// </summary>
    private void ShowCommonErrorMessage()
    {
        MessageBoxProc = () =>
        {
            try
            {
                MessageBoxManager.ShowMessageBox("Opps...", "Thanks for trying to support us.", "But something went wrong (no internet connection?)", "Please try again later.");
            }
            catch (Exception)
            {
            }
        };
    }

    /// <summary>
    /// Retrieve the specified virtual currency balance.
    /// </summary>
    /// <param name="name">
    /// Virtual currency name.
    /// </param>
    public int GetCurrencyBalance(string name)
    {
        // The cast drops any fractional part of Unibiller's balance, so 12.9 becomes 12.
        return (int)Unibiller.GetCurrencyBalance(name);
    }

    public void CreditBalance(string name, int amount)
    {
        Unibiller.CreditBalance(name, amount);
    }

    public void DebitBalance(string name, int amount)
    {
        Unibiller.DebitBalance(name, amount);
    }

    /// <summary>
    /// Reading SharedInstance forces the find-or-create step; the bool reports whether that
    /// produced an instance.
    /// </summary>
    public static bool LoadIntoScene()
    {
        if (SharedInstance == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Triggers the same find-or-create step from a coroutine. It yields once or twice, each a
    /// frame when run by StartCoroutine.
    /// </summary>
    public static IEnumerator LoadIntoSceneCoro()
    {
        if (SharedInstance == null)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Runs the pending action at most once per frame on Unity's main loop, then clears it.
    /// </summary>
    private void Update()
    {
        if (MessageBoxProc != null)
        {
            MessageBoxProc();
            MessageBoxProc = null;
        }
    }
}
