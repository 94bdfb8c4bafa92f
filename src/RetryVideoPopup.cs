/*
 * Logic for the video reward popup. On show it credits the reward described by the configuration,
 * then waits for accept or cancel, and each of them goes Back. Parameters are read by position:
 * [0] is the reward as a numeric string, [1] is true for gold and false for money, and [2] says
 * whether another video may be offered. On hide, accepting requests another video when [2] allows
 * it, and both paths reset the ad manager's requestInProgress flag.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class RetryVideoPopup : WindowLogic
{
    #region private fields

    private bool accepted;

    #endregion

    #region private methods

    private void AddPrize()
    {
        var wvc = this.Window.WindowViewConfigurator.Configuration;

        // int.Parse throws on a non-numeric string; a reward of 0 returns before any currency or
        // analytics call.
        int reward = int.Parse(wvc.parameters[0] as string);

        if (reward == 0)
        {
            return;
        }

        if ((bool) wvc.parameters[1])
        {
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, reward);
            // The analytics source is the WindowId of the window current when this runs.
            Singleton<SingletonAnalyticsManager>.Instance.ResourceVideoWatched(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, reward, Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString());
        }
        else
        {
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money , reward);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceVideoWatched(SingletonAnalyticsManager.resourceCurrency.mainCurrency, reward, Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString());
        }
    }

    #endregion

    #region public methods

    public void AcceptQuestion()
    {
        this.accepted = true;
        Singleton<WindowManager>.Instance.Back(true);
    }

    public void CancelQuestion()
    {
        this.accepted = false;
        Singleton<WindowManager>.Instance.Back(true);
    }

    public void ButtonYesPressed()
    {
        // accepted is cleared first so that a later hide does not repeat the request.
        this.accepted = false;
        Singleton<SingletonVideoAdsManager>.Instance.requestInProgress = false;

        if ((bool)this.Window.WindowViewConfigurator.Configuration.parameters[2])
        {
            // The zone follows the window current at hide time: PlayerConfiguration maps to
            // Skills, and any other window maps to Shop.
            var zone = Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.PlayerConfiguration
                ? VideoRequestZone.Skills
                : VideoRequestZone.Shop;
            
            Debug.Log("[RETRYVIDEO] - Retrying video from: " + zone);

            Singleton<SingletonVideoAdsManager>.Instance.RequestVideo(zone);
            
            Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched(zone.ToString()) ;
        }
    }

    public void ButtonNoPressed()
    {
        this.accepted = false;
        Singleton<SingletonVideoAdsManager>.Instance.requestInProgress = false;
    }

    #endregion

    #region WindowLogic methods

    protected override void WindowShown(Window window)
    {
        this.AddPrize();
    }

    /// <summary>
    /// A hide without AcceptQuestion, such as a back press, takes the No path, because accepted
    /// defaults to false and each path clears it.
    /// </summary>
    protected override void WindowHidden(Window window)
    {
        if (this.accepted)
        {
            this.ButtonYesPressed();
        }
        else
        {
            this.ButtonNoPressed();
        }
    }

    #endregion
}
