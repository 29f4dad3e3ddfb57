// Stand-in for Prime31's Google Play billing: nothing is paid, so purchases fail unless a test approved them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
        public override string ToString() { return "<GooglePurchase> productId: " + productId; }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public override string ToString() { return "<GoogleSkuInfo> productId: " + productId; }
    }

    public static class GoogleIABManager
    {
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        static GoogleIABManager()
        {
            Host.OnReset += () =>
            {
                queryInventorySucceededEvent = null;
                purchaseSucceededEvent = null;
                purchaseFailedEvent = null;
            };
        }

        internal static void Inventory(List<GooglePurchase> owned, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(owned, skus); }
        internal static void Bought(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void Failed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
    }

    public static class GoogleIAB
    {
        static readonly HashSet<string> approved = new HashSet<string>();
        static readonly HashSet<string> owned = new HashSet<string>();

        static GoogleIAB()
        {
            Host.OnReset += () => { approved.Clear(); owned.Clear(); };
        }

        public static void ApprovePurchase(string sku) { approved.Add(sku); }
        public static void GrantOwned(string sku) { owned.Add(sku); }

        /// <summary>
        /// The public key is ignored and no setup result is reported, unlike Prime31's init, which
        /// connects to Google Play billing.
        /// </summary>
        public static void init(string publicKey)
        {
            Debug.Log("GoogleIAB stand-in: init");
        }

        /// <summary>
        /// Results arrive through the event before this call returns; Prime31 reports them later,
        /// once Google Play answers.
        /// </summary>
        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>();
            var infos = new List<GoogleSkuInfo>();
            foreach (var sku in skus)
            {
                if (!owned.Contains(sku))
                    continue;
                purchases.Add(new GooglePurchase { productId = sku });
                infos.Add(new GoogleSkuInfo { productId = sku });
            }
            GoogleIABManager.Inventory(purchases, infos);
        }

        public static void purchaseProduct(string sku)
        {
            if (!approved.Remove(sku))
            {
                Debug.Log("GoogleIAB stand-in: " + sku + " not paid");
                GoogleIABManager.Failed("purchase of " + sku + " was not paid", 1);
                return;
            }
            owned.Add(sku);
            GoogleIABManager.Bought(new GooglePurchase { productId = sku });
        }

        /// <summary>
        /// Consuming only forgets ownership and raises no event, while Prime31 reports the outcome
        /// of a consume.
        /// </summary>
        public static void consumeProduct(string sku)
        {
            Debug.Log("GoogleIAB stand-in: consume " + sku);
            owned.Remove(sku);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            if (obj is IEnumerable list && !(obj is string))
                foreach (var item in list)
                    Debug.Log(item);
            else
                Debug.Log(obj);
        }
    }
}
