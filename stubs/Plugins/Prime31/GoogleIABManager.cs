// Stands in for Prime31.GoogleIABManager: the billing events that GoogleIAB raises.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		/// <summary>
		/// No raiser exists here for billingNotSupportedEvent, queryInventoryFailedEvent or
		/// purchaseCompleteAwaitingVerificationEvent, so they never fire; Prime31's billing service
		/// can raise all of them.
		/// </summary>
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		internal static void PurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void PurchaseFailed(string message, int response)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(message, response);
		}

		internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}

		internal static void ConsumePurchaseFailed(string message)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(message);
		}
	}
}
