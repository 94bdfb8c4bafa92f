using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// On a popup that offers the suggested gems (the match retries): the purchase is made over it, so
/// it releases the purchase flag when the purchase ends, as the shop and the score menu do.
/// </summary>
public class PurchaseFlagRelease : MonoBehaviour
{
	void OnEnable()
	{
		Singleton<SingletonInAppManager>.Instance.OnAnyItemBought += this.PurchaseEnded;
		Singleton<SingletonInAppManager>.Instance.OnPurchaseFailed += this.PurchaseEnded;
		Singleton<SingletonInAppManager>.Instance.OnPurchaseCancelled += this.PurchaseEnded;
	}

	void OnDisable()
	{
		// The manager may already be destroyed during teardown.
		if (Singleton<SingletonInAppManager>.IsInstanceValid)
		{
			Singleton<SingletonInAppManager>.Instance.OnAnyItemBought -= this.PurchaseEnded;
			Singleton<SingletonInAppManager>.Instance.OnPurchaseFailed -= this.PurchaseEnded;
			Singleton<SingletonInAppManager>.Instance.OnPurchaseCancelled -= this.PurchaseEnded;
		}
	}

	void PurchaseEnded()
	{
		Singleton<SingletonInAppManager>.Instance.GuiPurchasing = false;
	}

	void PurchaseEnded(IAPInfo iapInfo)
	{
		this.PurchaseEnded();
	}
}
