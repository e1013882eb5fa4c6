using OnePF;
using System;
using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// The in-app purchase of the full version, through OpenIAB. A purchase or a restore that succeeds is
	/// recorded (what VersionManager.IsUnlocked reads) and actionOnUnlock is called.
	/// </summary>
	public class StoreManager : MonoBehaviour
	{
		public const string FULL_VERSION_SKU = "plusoumoins.fullversion";
		public static Action actionOnUnlock;

		public static void BuyFullVersion()
		{
			Listen();
			OpenIAB.purchaseProduct(FULL_VERSION_SKU);
		}

		public static void RestorePurchase()
		{
			Listen();
			OpenIAB.restoreTransactions();
		}

		public static void GetInAppPrice()
		{
			OpenIAB.queryInventory(new string[] { FULL_VERSION_SKU });
		}

		private static void Listen()
		{
			OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
			OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
			OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
			OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		}

		private static void OnPurchaseSucceeded(Purchase purchase)
		{
			OnTransactionRestored(purchase.Sku);
		}

		private static void OnTransactionRestored(string sku)
		{
			if (sku.Equals(FULL_VERSION_SKU))
			{
				PlayerPrefs.SetInt(PlayerPrefsConst.PLAYER_PREFS_INAPP_STATUS, 1);
				PlayerPrefs.Save();
				if (actionOnUnlock != null)
				{
					actionOnUnlock();
				}
			}
		}
	}
}
