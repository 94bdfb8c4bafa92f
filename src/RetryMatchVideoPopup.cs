/*
 * Runs the popup that offers a match retry for a watched video or for 2 gems. On show it starts
 * the spinner with the server's video request timeout and subscribes to ad-state changes and
 * window-hide events, and WindowPreHide removes both handlers. Ad states lead to three outcomes.
 * Success shows the thank-you view and closes after three seconds. A user cancel shows the aborted
 * view and also closes after three seconds. A not-loaded or error state waits in errorInQueue
 * until an InfoPopup is hidden. When this popup hides, WindowHidden restarts the match if success
 * was recorded and otherwise sets the game state to Over.
 */
using System;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;


public class RetryMatchVideoPopup : WindowLogic
{

    #region exposed fields

    [SerializeField]
    private SpinnerController spinnerController;

    #endregion
	
    #region private fields

    /// <summary>
    /// Set once a video is watched or gems are paid; WindowHidden reads and clears it to choose
    /// between restarting the match and ending the game.
    /// </summary>
    private bool videoWatchedOrPayMade;
    
    /// <summary>
    /// Set by a NotLoaded or Error ad state, so the unable-to-present view is deferred until an
    /// InfoPopup has been hidden; UnableToPresentVideo clears it.
    /// </summary>
    private bool errorInQueue;

    #endregion

    #region private methods
    
    protected override void WindowShown(Window window)
    {
        this.spinnerController.StartSpinner(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);

        // Each subscription here is matched by a removal in WindowPreHide; without it, showing the
        // popup again would attach a second handler.
        Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged += this.VideoAdsStateChanged;
        Singleton<WindowManager>.Instance.OnWindowHidden += this.OnWindowHide;
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        // The ad manager singleton is checked for validity before unsubscribing; the WindowManager
        // is used without that check.
        if (Singleton<SingletonVideoAdsManager>.IsInstanceValid)
        {
            Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged -= this.VideoAdsStateChanged;
        }

        Singleton<WindowManager>.Instance.OnWindowHidden -= this.OnWindowHide;
    }

    private void OnWindowHide(Window window)
    {
        // Only the hide of an InfoPopup while an ad error is queued brings up the
        // unable-to-present view; every other hide is ignored.
        if (window.WindowId == WindowId.InfoPopup && this.errorInQueue)
        {
            this.UnableToPresentVideo();
        }
    }

    private void VideoAdsStateChanged(SingletonVideoAdsState state)
    {
        Debugger.LogDebug("[ADSTATE] - " + state);
        
        switch (state)
        {
                // Both failure states only queue the error; OnWindowHide acts on it later.
                case SingletonVideoAdsState.NotLoaded:
                case SingletonVideoAdsState.Error:
                    this.errorInQueue = true;
                    break;
                case SingletonVideoAdsState.CancelledByUser:
                    this.DidAbortVideo();
                    break;
                // Reaching the daily limit takes the same path as a watched video, so the retry is
                // granted.
                case SingletonVideoAdsState.Watched:
                case SingletonVideoAdsState.ReachedLimitsPerDay:
                    this.VideoWatchedOrPaymentMade();
                    break;
                default:
                    break;
        }
    }

    
    #endregion

    #region public methods

    public void WatchVideo()
    {
        // The request's outcome arrives later through VideoAdsStateChanged; the spinner is hidden
        // as soon as the request is made.
        Singleton<SingletonVideoAdsManager>.Instance.RequestVideo(VideoRequestZone.Match);
        
        Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("RetryMatch") ;
        this.spinnerController.gameObject.SetActive(false);
    }

    public void WasteGemsToRetry()
    {
        // The retry costs a fixed 2 gems, checked against the slot's Gold; with enough, they are
        // spent and the retry is granted at once.
        if (Singleton<Blackboard>.Instance.slot.Gold >= 2)
        {
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, 2);
            Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, 2F);
            this.VideoWatchedOrPaymentMade();
        }
        else
        {
            // The shortfall uses the currency manager's Gold: holding 1 gem gives gemsRequired 1.
            // FindIAP picks a gold pack for that amount, and its total units and price fill the
            // GEMSOFFERED and PRICE placeholders of the suggestion shown in a YesOrNoPopup.
            int gemsRequired = 2 - Singleton<SingletonCurrencyManager>.Instance.Gold;
            Singleton<SingletonInAppManager>.Instance.SuggestedIAP =
                Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, gemsRequired);
            IAPCurrency iapInfo =
                Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance
                    .SuggestedIAP) as IAPCurrency;
            string suggestedText = Localization.Get("GEMSIAPOFFERED");
            suggestedText = suggestedText.Replace("GEMSNEEDED", gemsRequired.ToString());
            suggestedText = suggestedText.Replace("GEMSOFFERED", iapInfo.TotalUnits.ToString());
            suggestedText = suggestedText.Replace("PRICE", iapInfo.Price.ToString());
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,
                new WindowViewConfiguration(WindowContext.SuggestGemsPurchase,
                    new List<object>
                        {Localization.Get("NOTENOUGHGEMS"), suggestedText, Localization.Get("Buy"),
                            Localization.Get("Cancel")}));
        }
    }

    public void VideoWatchedOrPaymentMade()
    {
        // The cast expects RetryMatchVideoPopupViewConfigurator on this window; any other
        // configurator type gives null.
        var myconfig = this.Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
        myconfig.SetVideoWatchedOrPaymentCompletedView();

        Singleton<SingletonVideoAdsManager>.Instance.requestInProgress = false;
        
        this.videoWatchedOrPayMade = true;

        // Invoke calls Close by name after 3 seconds, so the thank-you text stays visible before
        // Back; the flag set above makes WindowHidden restart the match.
        Invoke("Close", 3.0f);
    }

    public void DidAbortVideo()
    {
        var myconfig = this.Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
        myconfig.SetVideoAbortedView();

        // No success flag is set here, so closing after the aborted message leads WindowHidden to
        // end the game.
        Invoke("Close", 3.0f);
    }

    public void UnableToPresentVideo()
    {
        // Clearing the flag first stops a later InfoPopup hide from showing this view again.
        errorInQueue = false;
        var myconfig = this.Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
        myconfig.SetUnableToPresentVideoView();

        // The spinner is shown again and restarted with the same timeout used on show.
        this.spinnerController.gameObject.SetActive(true);
        this.spinnerController.StartSpinner(Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
    }

    public void VideoTimeOut()
    {
        // Closing here without the success flag ends the game in WindowHidden.
        this.Close();
    }

    private void Close()
    {
        Singleton<WindowManager>.Instance.Back(true);
    }

    #endregion

    #region WindowLogic methods

    protected override void WindowHidden(Window window)
    {
        if (this.videoWatchedOrPayMade)
        {
            // The flag is cleared before restarting so that a later hide of this popup does not
            // restart the match a second time.
            this.videoWatchedOrPayMade = false;
            Singleton<GameManager>.Instance.RestartMatch();
        }
        else
        {
            Singleton<GameManager>.Instance.gameState = GameManager.Game.Over;
        }
    }

    #endregion
}
