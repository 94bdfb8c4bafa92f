// Stands in for GAdsLibManager (the native interstitial ads bridge): shows nothing, and after a moment reports the ad shown and closed.
using UnityEngine;

public static class GAdsLibManager
{
	private const float NativeDelay = 0.5f;
	private const float ShowTime = 1f;

	public static void LoadAds(string gameObjectName)
	{
		Debug.Log("GAdsLib: LoadAds");
		Reply(NativeDelay, gameObjectName, "OnStartFromSDK");
	}

	public static void CacheInterstitial(string gameObjectName)
	{
		Debug.Log("GAdsLib: CacheInterstitial");
		Reply(NativeDelay, gameObjectName, "OnInterstitialCached");
	}

	public static void ShowCachedInterstitial(string gameObjectName)
	{
		Debug.Log("GAdsLib: ShowCachedInterstitial");
		Reply(0f, gameObjectName, "OnInterstitialDisplayed");
		Reply(ShowTime, gameObjectName, "OnInterstitialDismissed");
	}

	private static void Reply(float seconds, string gameObjectName, string methodName)
	{
		PluginRunner.Later(seconds, () => PluginRunner.SendNativeMessage(gameObjectName, methodName, string.Empty));
	}
}
