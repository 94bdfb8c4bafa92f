using System.Collections.Generic;

/// <summary>
/// Sends the game's attribution events to Adjust by their event tokens.
/// </summary>
public static class AdjustEventsHelper
{
	public enum AdjustEvent
	{
		CompletedLevel1
	}

	private const string PurchaseToken = "iapbuy";

	private static readonly Dictionary<AdjustEvent, string> checkpointTokens = new Dictionary<AdjustEvent, string>
	{
		{ AdjustEvent.CompletedLevel1, "lvl1ok" }
	};

	/// <summary>
	/// Purchases already reported, so an order consumed twice is counted once.
	/// </summary>
	private static readonly HashSet<string> sentPurchases = new HashSet<string>();

	public static void SendCheckpointEvent(AdjustEvent e)
	{
		Adjust.trackEvent(checkpointTokens[e]);
	}

	public static void SendPurchaseEvent(string productId, string orderId)
	{
		if (sentPurchases.Add(productId + ":" + orderId))
			Adjust.trackEvent(PurchaseToken);
	}
}
