/*
 * Plays the ad library's role by answering with AdsManager's own callbacks. Init and
 * CacheInterstitial report start or cached after random waits of 1 to 3 seconds. ShowInterstitial
 * and DismissInterstitial create or destroy a prefab canvas and report immediately.
 */
using System.Collections;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdsManagerSimulator : PersistentSingleton<AdsManagerSimulator>
{
    private const float initMinTime = 1.0f;
    private const float initMaxTime = 3.0f;

    private const float cacheMinTime = 1.0f;
    private const float cacheMaxtime = 3.0f;

    public GameObject interstitial;

    internal void Init()
    {
        StartCoroutine(SimulateInit());
    }

    private IEnumerator SimulateInit()
    {
        // The float overload of Random.Range can return any value from 1 to 3 seconds, both ends
        // included.
        yield return new WaitForSeconds(Random.Range(initMinTime, initMaxTime));

        AdsManager.Instance.OnStartFromSDK(string.Empty);
    }

    internal void CacheInterstitial()
    {
        StartCoroutine(SimulateCache());
    }

    private IEnumerator SimulateCache()
    {
        yield return new WaitForSeconds(Random.Range(cacheMinTime, cacheMaxtime));

        AdsManager.Instance.OnInterstitialCached(string.Empty);
    }

    internal void ShowInterstitial()
    {
        SimulateShowInterstitial();
        // Displayed is reported even when a canvas already existed and no new one was created.
        AdsManager.Instance.OnInterstitialDisplayed(string.Empty);
    }

    internal void DismissInterstitial()
    {
        SimulateDismissInterstitial();
        AdsManager.Instance.OnInterstitialDismissed(string.Empty);
    }

    private void SimulateShowInterstitial()
    {
        if (interstitial == null)
        {
            // Loads the CanvasInterstitial prefab from Resources; the instance stays in
            // interstitial until dismissed.
            interstitial = Instantiate(Resources.Load<GameObject>("CanvasInterstitial"));
        }
        else
        {
            Debugger.LogError("There are already a interstitial.");
        }
    }

    private void SimulateDismissInterstitial()
    {
        if(interstitial != null)
        {
            Destroy(interstitial);
            interstitial = null;
        }
        else
        {
            Debugger.LogError("There is no interstitial to dismiss.");
        }
    }
}
