// Stands in for Prime31.GoogleIAB (Google Play billing): answers unpaid; only a test's own call makes a purchase succeed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Owned purchases live in a static list, and each call answers GoogleIABManager after a delay
	/// through PluginRunner.
	/// </summary>
	public static class GoogleIAB
	{
		private const int NotPaidResponse = 6;
		private const float StoreDelay = 0.5f;

		private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
		private static int paidPurchasesForTest;
		private static int orders;

		/// <summary>
		/// For tests only: the next purchase is paid and succeeds. Nothing in the game or the host calls this.
		/// </summary>
		public static void TestPayNextPurchase()
		{
			paidPurchasesForTest++;
		}

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB: init");
			PluginRunner.Later(StoreDelay, GoogleIABManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			// Every SKU gets a fixed price here, while the real plugin returns Play Store prices.
			List<GoogleSkuInfo> skuInfos = skus.Select(sku => new GoogleSkuInfo(sku, "$0.99", "USD")).ToList();
			List<GooglePurchase> purchases = owned.Where(purchase => skus.Contains(purchase.productId)).ToList();
			PluginRunner.Later(StoreDelay, () => GoogleIABManager.QueryInventorySucceeded(purchases, skuInfos));
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			Debug.Log("GoogleIAB: purchase " + sku);
			if (paidPurchasesForTest > 0)
			{
				paidPurchasesForTest--;
				GooglePurchase purchase = new GooglePurchase(sku, "GPA.TEST-" + ++orders, developerPayload);
				owned.Add(purchase);
				PluginRunner.Later(StoreDelay, () => GoogleIABManager.PurchaseSucceeded(purchase));
			}
			else
			{
				PluginRunner.Later(StoreDelay, () => GoogleIABManager.PurchaseFailed("not paid", NotPaidResponse));
			}
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = owned.FirstOrDefault(p => p.productId == sku);
			if (purchase != null)
			{
				owned.Remove(purchase);
				PluginRunner.Later(StoreDelay, () => GoogleIABManager.ConsumePurchaseSucceeded(purchase));
			}
			else
			{
				PluginRunner.Later(StoreDelay, () => GoogleIABManager.ConsumePurchaseFailed(sku + " is not owned"));
			}
		}
	}
}
