// Stand-in for OpenIAB (OnePF), the in-app billing plug-in. It answers as a store where the product
// was never bought: a purchase fails and a restore finds nothing (error "code: 42"). Only a test's own
// call to TestMarkBought makes the product bought. As with the plug-in, the answer comes on a later
// frame, through the OpenIABEventManager object of the scene.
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
        internal static string s_restoreError;

        /// <summary>For tests only: the store's account now owns the product.</summary>
        public static void TestMarkBought(string sku)
        {
            s_bought.Add(sku);
        }

        /// <summary>For tests only: the store's next restore fails with this error.</summary>
        public static void TestFailRestore(string error)
        {
            s_restoreError = error;
        }

        public static void purchaseProduct(string sku)
        {
            Engine.Print("[store] purchase " + sku);
            if (s_bought.Contains(sku))
            {
                Purchase purchase = new Purchase();
                purchase.Sku = sku;
                OpenIABEventManager.Answer(delegate { OpenIABEventManager.RaisePurchaseSucceeded(purchase); });
            }
            else
            {
                OpenIABEventManager.Answer(delegate { OpenIABEventManager.RaisePurchaseFailed("Purchase failed: payment declined (response code: 6)"); });
            }
        }

        public static void restoreTransactions()
        {
            Engine.Print("[store] restore");
            string error = s_restoreError != null ? s_restoreError : (s_bought.Count == 0 ? NotBoughtError : null);
            s_restoreError = null;
            if (error != null)
            {
                OpenIABEventManager.Answer(delegate { OpenIABEventManager.RaiseRestoreFailed(error); });
                return;
            }
            foreach (string sku in s_bought)
            {
                OpenIABEventManager.Answer(delegate { OpenIABEventManager.RaiseTransactionRestored(sku); });
            }
        }

        public static void queryInventory(string[] skus)
        {
            Engine.Print("[store] price query " + string.Join(",", skus));
        }
    }
}

/// <summary>The plug-in's object in the scene: it raises the store's answers on the next frame.</summary>
public class OpenIABEventManager : MonoBehaviour
{
    public static event Action<OnePF.Purchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action<string> restoreFailedEvent;

    private static List<Action> s_answers = new List<Action>();

    internal static void Answer(Action answer)
    {
        s_answers.Add(answer);
    }

    void Update()
    {
        List<Action> answers = s_answers;
        s_answers = new List<Action>();
        foreach (Action answer in answers)
        {
            answer();
        }
    }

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

    /// <summary>A new run of the game on a fresh store account: no subscriber, nothing bought, no answer due.</summary>
    public static void Reset()
    {
        OnePF.OpenIAB.s_bought.Clear();
        OnePF.OpenIAB.s_restoreError = null;
        s_answers = new List<Action>();
        purchaseSucceededEvent = null;
        purchaseFailedEvent = null;
        transactionRestoredEvent = null;
        restoreFailedEvent = null;
    }
}
