/*
 * Forwards a dismiss to AdsManagerSimulator, which destroys the simulated canvas.
 */
using UnityEngine;

public class InterstitialSimulator : MonoBehaviour
{
    public void DismissInterstitial()
    {
        AdsManagerSimulator.Instance.DismissInterstitial();
    }
}
