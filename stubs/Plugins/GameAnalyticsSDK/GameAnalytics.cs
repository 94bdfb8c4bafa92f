// Stands in for GameAnalyticsSDK.GameAnalytics (analytics service): prints each event with its values, one line an event.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Print("NewDesignEvent " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Print("NewDesignEvent " + eventName + " " + eventValue);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
			Print("NewProgressionEvent " + progressionStatus + " " + progression01 + ":" + progression02 + ":" + progression03);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			Print("NewProgressionEvent " + progressionStatus + " " + progression01 + ":" + progression02 + ":" + progression03 + " score " + score);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Print("NewResourceEvent " + flowType + " " + amount + " " + currency + " " + itemType + ":" + itemId);
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Print("NewBusinessEventGooglePlay " + amount + " " + currency + " " + itemType + ":" + itemId + " cart " + cartType);
		}

		public static void SetCustomDimension01(string customDimension)
		{
			Print("SetCustomDimension01 " + customDimension);
		}

		private static void Print(string line)
		{
			// Events only reach the Unity log; the GameAnalytics SDK queues them and sends them to
			// its servers.
			Debug.Log("GameAnalytics: " + line);
		}
	}
}
