// Stand-in for OpenIAB (OnePF), the in-app billing plug-in. It answers as a store where the product
// was never bought: a purchase fails and a restore finds nothing (error "code: 42"). Only a test's own
// call to TestMarkBought makes the product bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public class Purchase
    {
        public string Sku;
    }

    public static class OpenIAB
    {
        public const string NotBoughtError = "Restore failed: no purchase of this product (response code: 42)";
        internal static readonly HashSet<string> s_bought = new HashSet<string>();

        /// <summary>For tests only: the store's account now owns the product.</summary>
        public static void TestMarkBought(string sku)
        {
            s_bought.Add(sku);
        }

        public static void purchaseProduct(string sku)
        {
            Engine.Print("[store] purchase " + sku);
            if (s_bought.Contains(sku))
            {
                Purchase purchase = new Purchase();
                purchase.Sku = sku;
                OpenIABEventManager.RaisePurchaseSucceeded(purchase);
            }
            else
            {
                OpenIABEventManager.RaisePurchaseFailed("Purchase failed: payment declined (response code: 6)");
            }
        }

        public static void restoreTransactions()
        {
            Engine.Print("[store] restore");
            if (s_bought.Count == 0)
            {
                OpenIABEventManager.RaiseRestoreFailed(NotBoughtError);
                return;
            }
            foreach (string sku in new List<string>(s_bought))
            {
                OpenIABEventManager.RaiseTransactionRestored(sku);
            }
        }

        public static void queryInventory(string[] skus)
        {
            Engine.Print("[store] price query " + string.Join(",", skus));
        }
    }
}

public class OpenIABEventManager
{
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action<string> restoreFailedEvent;

    internal static void RaisePurchaseSucceeded(OnePF.Purchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error);
    }

    internal static void RaiseTransactionRestored(string sku)
    {
        if (transactionRestoredEvent != null) transactionRestoredEvent(sku);
    }

    internal static void RaiseRestoreFailed(string error)
    {
        if (restoreFailedEvent != null) restoreFailedEvent(error);
    }

    /// <summary>A new run of the game on a fresh store account: no subscriber, nothing bought.</summary>
    public static void Reset()
    {
        OnePF.OpenIAB.s_bought.Clear();
        purchaseSucceededEvent = null;
        purchaseFailedEvent = null;
        transactionRestoredEvent = null;
        restoreFailedEvent = null;
    }
}
