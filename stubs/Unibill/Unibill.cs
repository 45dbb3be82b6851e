// Stand-in for the Unibill billing plug-in (no store here): it initialises from the inventory in
// Resources/unibillInventory.json, keeps the virtual-currency balances locally (PlayerPrefs), and answers
// every real-money purchase unpaid with onPurchaseFailed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

    public enum PurchaseType { Consumable, NonConsumable, Subscription }

    public class PurchasableItem
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("description")] public string description { get; set; }
        [JsonProperty("purchaseType")] public PurchaseType PurchaseType { get; set; }
    }

    public static class Unibiller
    {
        class Inventory
        {
            public List<PurchasableItem> items = new List<PurchasableItem>();
        }

        static Inventory inventory;

        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<Unibill2.PurchaseFailedEvent> onPurchaseFailed;
        public static event Action<PurchasableItem> onPurchaseComplete;

        public static bool Initialised { get { return inventory != null; } }
        public static string[] Errors { get; private set; } = new string[0];

        /// <summary>Reads the inventory; onBillerReady follows on the next frame.</summary>
        public static void Initialise(object listener)
        {
            var asset = Resources.Load("unibillInventory.json") as TextAsset;
            UnibillState state;
            try
            {
                inventory = JsonConvert.DeserializeObject<Inventory>(asset.text);
                state = UnibillState.SUCCESS;
            }
            catch (Exception e)
            {
                Errors = new[] { "Inventory unreadable: " + e.Message };
                state = UnibillState.CRITICAL_ERROR;
            }
            UnityEngine.Player.Schedule(0f, () => onBillerReady?.Invoke(state));
        }

        public static PurchasableItem GetPurchasableItemById(string id)
        {
            return inventory?.items.FirstOrDefault(i => i.Id == id);
        }

        /// <summary>
        /// Nothing in this stub records a purchase, so this stays 0 unless PlayerPrefs already hold
        /// the key, where Unibill counts completed purchases.
        /// </summary>
        public static int GetPurchaseCount(string id) { return PlayerPrefs.GetInt("unibill-purchases-" + id); }

        /// <summary>No store here: the purchase is not paid.</summary>
        public static void initiatePurchase(PurchasableItem item, string payload = "")
        {
            UnityEngine.Player.Schedule(0f, () =>
                onPurchaseFailed?.Invoke(new Unibill2.PurchaseFailedEvent(item, Unibill2.PurchaseFailureReason.BillingUnavailable)));
        }

        public static void clearTransactions()
        {
            foreach (var item in inventory?.items ?? new List<PurchasableItem>())
                PlayerPrefs.DeleteKey("unibill-purchases-" + item.Id);
            PlayerPrefs.Save();
        }

        public static decimal GetCurrencyBalance(string currency)
        {
            return decimal.Parse(PlayerPrefs.GetString("unibill-balance-" + currency, "0"), CultureInfo.InvariantCulture);
        }

        public static void CreditBalance(string currency, decimal amount) { SetBalance(currency, GetCurrencyBalance(currency) + amount); }

        public static bool DebitBalance(string currency, decimal amount)
        {
            var balance = GetCurrencyBalance(currency);
            if (balance < amount)
                return false;
            SetBalance(currency, balance - amount);
            return true;
        }

        static void SetBalance(string currency, decimal amount)
        {
            PlayerPrefs.SetString("unibill-balance-" + currency, amount.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }

        internal static void Reset() { inventory = null; }
    }
}

namespace Unibill2
{
    using Unibill;

    public enum PurchaseFailureReason { UserCancelled, PreviousPurchaseNotAcknowledged, PurchaseFailed, ItemUnavailable, BillingUnavailable, Unknown, SignatureInvalid }

    public class PurchaseFailedEvent
    {
        public PurchaseFailedEvent(PurchasableItem item, PurchaseFailureReason reason)
        {
            PurchasedItem = item;
            Reason = reason;
        }

        public PurchasableItem PurchasedItem { get; }
        public PurchaseFailureReason Reason { get; }
    }
}
