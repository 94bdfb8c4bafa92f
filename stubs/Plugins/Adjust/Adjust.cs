// Stands in for Adjust (attribution service): prints each event, one line an event.
using UnityEngine;

public static class Adjust
{
	public static void trackEvent(string eventToken)
	{
		Debug.Log("Adjust: trackEvent " + eventToken);
	}

	public static void trackRevenue(double cents, string eventToken)
	{
		Debug.Log("Adjust: trackRevenue " + eventToken + " " + cents + " cents");
	}
}
