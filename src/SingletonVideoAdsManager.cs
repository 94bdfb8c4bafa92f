/*
 * Drives rewarded video ads through the Fyber SDK and reports results to screens through events.
 * RequestVideo records the requesting zone and blocks overlapping requests. It then either starts
 * an ad cached by OnAdAvailable or calls LoadVideo, which shows a loading popup, requests a video
 * and starts the Update-driven timeout. Failures pass through VideoNotAvailable or
 * VideoNotFecthed. Finished ads map their result message to Watched, CancelledByUser or Error.
 * Daily view limits for shop and skills are kept as date strings and counters in the Blackboard
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using FyberPlugin;
using Facebook.Unity;
using DebugTools;

public class SingletonVideoAdsManager : PersistentSingleton<SingletonVideoAdsManager>
{
    /// <summary>
    /// Listeners receive the outcome as a SingletonVideoAdsState. The daily-reward event is a
    /// separate channel, raised only by VideoNotFecthed and by the DailyReward branch of
    /// VideoSkipped; a watched daily-reward video is reported on the main event.
    /// </summary>
    public delegate void SingletonVideoAdsManagerDelegate(SingletonVideoAdsState state);
    public event SingletonVideoAdsManagerDelegate SingletonManagerStateChanged;
    public event SingletonVideoAdsManagerDelegate SingletonManagerStateChangedInDailyReward;

    public int currentTriesForThisMatchTournament;
    public int currentTriesForThisMatchLeague;
    public int currentTriesForThisMatchSurvival;

    public delegate void SingletonVideoAdsCampaingsDeletgate();
    public event SingletonVideoAdsCampaingsDeletgate SingletonVideoAdsCampaingsReady;

    public bool WillReceiveVideosInEditor = true;

    /// <summary>
    /// Records which screen made the current request. Outcome handlers set it back to None, and the
    /// failure handlers use it to choose which events and popup to produce.
    /// </summary>
    VideoRequestZone requestZone;
    bool campaignsAvailable;

    /// <summary>
    /// Setting true fires SingletonVideoAdsCampaingsReady. Setting false, as
    /// ResetLoadingVideoVariables does, raises nothing.
    /// </summary>
    private bool CampaignsAvailable
    {
        get
        {
            return campaignsAvailable;
        }
        set
        {
            campaignsAvailable = value;
            if (campaignsAvailable)
            {
                if (SingletonVideoAdsCampaingsReady != null)
                {
                    SingletonVideoAdsCampaingsReady();
                }
                else
                {
                    Debugger.LogDebug("<color=green>There are no listeners to this event</>", LogColor.green);
                }
            }
        }
    }

    public bool isWatchingVideo = false;
    public bool videoWatchedInRewards;

    protected SingletonVideoAdsManager() { }
    bool startedVideoManager = false;
    public int facebookPrize = 0;
    /// <summary>
    /// Only logged by RequestVideo. ManageVideoAdTimeout reads its limit from the Blackboard server
    /// config instead.
    /// </summary>
    public float waitingVideoTimeout;
    /// <summary>
    /// requestVideoStarted enables the timer in Update, timeWaitingVideo accumulates seconds, and
    /// timeoutReached makes CanShowVideo refuse a cached ad after the wait ran out.
    /// </summary>
    private bool requestVideoStarted;
    private float timeWaitingVideo;
    private bool timeoutReached;

    public bool GetCampaignsAvailable()
    {
        return CampaignsAvailable;
    }

    private void Awake()
    {
        InitializeAds();
    }

    /// <summary>
    /// startedVideoManager makes repeat calls do nothing, so calling this after Awake is harmless.
    /// The SDK helper object is parented under this object so the two share a lifetime, and the SDK
    /// is started once.
    /// </summary>
    public void InitializeAds()
    {
        if (!startedVideoManager)
        {
            Debugger.LogInfo("VideoAdsManager - InitializeAds", LogColor.green);
            startedVideoManager = true;

            GameObject gameObject = new GameObject("FyberGameObject");
            gameObject.AddComponent<FyberGameObject>();
            gameObject.transform.localPosition = Vector3.one;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.parent = this.gameObject.transform;
            Fyber.With("YOUR_FYBER_APP_ID").WithSecurityToken("YOUR_FYBER_SECURITY_TOKEN").Start();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// The gate checked by RequestVideo. It is cleared by the outcome handlers, by the SDK
    /// exception handler and by IsAvailableByUserInShop. OnAdAvailable clears it only when it
    /// closes the loading popup.
    /// </summary>
    public bool requestInProgress = false;
    /// <summary>
    /// Holds a fetched ad until it starts. ShowVideo, OnAdStarted and VideoNotAvailable clear it,
    /// and CanShowVideo checks whether it is set.
    /// </summary>
    Ad rewardedVideoAd;
    void OnAdAvailable(Ad ad)
    {
        // Only rewarded-video responses are cached; other formats are ignored.
        if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            rewardedVideoAd = ad;
            Debugger.LogDebug("[FYBER] - Received ad: " + rewardedVideoAd + ". Request done from: " + requestZone, LogColor.green);
            switch (requestZone)
            {
                case VideoRequestZone.None:
                    Debugger.LogWarning("[FYBER] - Received response. Can show video with the requestZone set to None.", LogColor.green);
                    break;
                default:
                    // if we have an info popup showed, we close it in order to display the brandengage video player
                    if (Singleton<WindowManager>.Instance.CurrentPopup.WindowId == WindowId.InfoPopup)
                    {
                        Singleton<WindowManager>.Instance.Back(true);
                        // The gate is released here only when a loading popup was open and has
                        // been closed.
                        requestInProgress = false;
                    }
                    break;
            }
        }
    }
    void OnAdNotAvailable(AdFormat adFormat)
    {
        // A no-fill and a request failure both end in VideoNotAvailable, which drops any cached ad
        // and releases the request.
        if (adFormat == AdFormat.REWARDED_VIDEO)
        {
            Debugger.LogDebug("[FYBER] - OnAdNotAvailable: " + adFormat, LogColor.green);
            VideoNotAvailable();
        }
    }
    void OnRequestFail(RequestError error)
    {
        Debugger.LogDebug("[FYBER] - OnRequestError: " + error.Description, LogColor.green);
        VideoNotAvailable();
    }
    void OnAdStarted(Ad ad)
    {
        switch (ad.AdFormat)
        {
            case AdFormat.REWARDED_VIDEO:
                // Dropping the reference when playback starts keeps CanShowVideo from offering the
                // same ad again.
                rewardedVideoAd = null;
                break;
        }
    }

    void OnAdFinished(AdResult result)
    {
        if (result.AdFormat == AdFormat.REWARDED_VIDEO)
        {
            // Menu music is restarted for every zone except Match; ShowVideo stopped the music
            // when the ad began.
            if (requestZone != VideoRequestZone.Match)
            {
                Singleton<SoundManager>.Instance.playMusic("Music_Menu");
            }
            Debugger.LogDebug("[FYBER] - Result received with message: " + result.Message, LogColor.green);
            // Any other message raises no event and leaves requestInProgress set. requestZone is
            // reset either way.
            if (result.Message.Equals("ERROR"))
            {
                VideoError();
            }
            else if (result.Message.Equals("CLOSE_FINISHED"))
            {
                SendWatchedVideoWithDelay();
            }
            else if (result.Message.Equals("CLOSE_ABORTED"))
            {
                VideoSkipped();
            }
            requestZone = VideoRequestZone.None;
        }
    }
    /// <summary>
    /// For None and Match, Error is raised directly. For DailyReward and the other zones,
    /// VideoNotFecthed raises it along with the retry popup, so each failure produces one Error on
    /// the main event.
    /// </summary>
    void VideoNotAvailable()
    {
        rewardedVideoAd = null;
        // The other zones get their Error event from VideoNotFecthed.
        if (SingletonManagerStateChanged != null && (requestZone == VideoRequestZone.None || requestZone == VideoRequestZone.Match))
        {
            SingletonManagerStateChanged(SingletonVideoAdsState.Error);
        }
        switch (requestZone)
        {
            case VideoRequestZone.None:
                break;
            case VideoRequestZone.DailyReward:
                VideoNotFecthed();
                break;
            case VideoRequestZone.Match:
                break;
            default:
                VideoNotFecthed();
                break;
        }
        // The order matters: the switch above reads requestZone before it is cleared here.
        ResetLoadingVideoVariables();
        requestZone = VideoRequestZone.None;
        requestInProgress = false;

    }

    #region Fyber
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable ties the SDK callbacks to this component
        // being active and prevents duplicate handlers after re-enabling.
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.AdFinished += OnAdFinished;
        FyberCallback.RequestFail += OnRequestFail;
    }
    void OnDisable()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
        FyberCallback.AdNotAvailable -= OnAdNotAvailable;
        FyberCallback.AdFinished -= OnAdFinished;
        FyberCallback.RequestFail -= OnRequestFail;
    }
    public void RequestVideo(VideoRequestZone zone)
    {
        // A second request while one is open returns silently, without raising any event.
        if (requestInProgress)
        {
            Debugger.LogDebug("[SINGLETONVIDEOADS] - A request was already made and it hasn't finished", LogColor.green);
            return;
        }
        else
        {
            requestInProgress = true;
        }
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Requesting video with the timeout set to: " + waitingVideoTimeout, LogColor.green);
        requestZone = zone;
        Debugger.LogDebug("<color=green>[SINGLETONVIDEOADS] - Requesting video from: " + requestZone + "</color>", LogColor.green);
        switch (requestZone)
        {
            // With zone None, the zone is stored and a warning logged, but nothing is loaded and
            // requestInProgress stays true.
            case VideoRequestZone.None:
                Debugger.LogWarning("[SINGLETONVIDEOADS] - Requesting video with requestZone set to None.", LogColor.green);
                break;
            case VideoRequestZone.Skills:
            case VideoRequestZone.Shop:
            case VideoRequestZone.DailyReward:
            case VideoRequestZone.Match:
            case VideoRequestZone.Score:
                ManageVideoRequest();
                break;
        }
    }
    /// <summary>
    /// Makes the same decision as ManageVideoRequest, with a zone-specific log line.
    /// </summary>
    void ManageVideoRequestFromMatch()
    {
        if (CanShowVideo())
        {
            Debugger.LogDebug("[SINGLETONVIDEOADS] - Showing cached video from: " + requestZone, LogColor.green);
            ShowVideo();
        }
        else
        {
            LoadVideo();
        }
    }
    /// <summary>
    /// Makes the same decision as ManageVideoRequest.
    /// </summary>
    void ManageVideoRequestFromSkillsOrShop()
    {
        if (CanShowVideo())
        {
            Debugger.LogDebug("[SINGLETONVIDEOADS] - Showing cached video...", LogColor.green);
            ShowVideo();
        }
        else
        {
            LoadVideo();
        }
    }
    void LoadVideo()
    {
        // Resets the timer state first so a stale timeout from an earlier request cannot block
        // this one. The loading popup is shown for every zone except None.
        ResetLoadingVideoVariables();
        switch (requestZone)
        {
            case VideoRequestZone.None:
                break;
            default:
                ShowLoadingVideoMessage();
                break;
        }
        // NotifyUserOnCompletion(false) asks the SDK not to show its own completion notice. The
        // result arrives through the FyberCallback handlers.
        RewardedVideoRequester requester = RewardedVideoRequester.Create().NotifyUserOnCompletion(false);
        requester.Request();
        requestVideoStarted = true;
    }
    /// <summary>
    /// Also sets CampaignsAvailable to false, which raises no event.
    /// </summary>
    void ResetLoadingVideoVariables()
    {
        requestVideoStarted = false;
        timeWaitingVideo = 0;
        timeoutReached = false;
        CampaignsAvailable = false;
        timeoutReached = false;
    }
    void Update()
    {
        ManageVideoAdTimeout();
    }
    void ManageVideoAdTimeout()
    {
        // Counts frame time only while a load is pending. For example, with a configured limit of
        // 10 and frames of about 0.016 s, roughly 625 frames pass before timeoutReached is set.
        // Reaching the limit only flips flags: no event is raised and requestInProgress is not
        // released.
        if (requestVideoStarted)
        {
            timeWaitingVideo += Time.deltaTime;
            if (timeWaitingVideo >= Blackboard.Instance.config.serverDataSave.VideoRequestTimeout)
            {
                Debugger.LogDebug("[SINGLETONVIDEOADS] - Timeout reached at: " + timeWaitingVideo + " seconds.", LogColor.green);
                timeoutReached = true;
                timeWaitingVideo = 0;
                requestVideoStarted = false;
                timeoutReached = true;
            }
        }
    }
    void ShowLoadingVideoMessage()
    {
        // Opens the InfoPopup in the RequestingVideoPopup context with localized text. The
        // ad-available handlers later close it with Back if it is still the current popup.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.RequestingVideoPopup, new List<object>() { Localization.Get("LOADINGVIDEO") }));
    }
    #endregion


    #region Brand Engage Platform
    /// <summary>
    /// Clears the timer and the request gate without raising any event or resetting requestZone.
    /// </summary>
    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Received exception with message: " + message, LogColor.green);
        ResetLoadingVideoVariables();
        requestInProgress = false;
    }
    public void OnSPBrandEngageResponseReceived(bool offersAvailable)
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Received response. Available offers: " + offersAvailable + ". Request done from: " + requestZone, LogColor.green);
        // Through the property setter, a true value fires the campaigns-ready event. For any zone
        // except None, a true value also closes the loading popup if it is current.
        CampaignsAvailable = offersAvailable;
        switch (requestZone)
        {
            case VideoRequestZone.None:
                Debugger.LogWarning("[SINGLETONVIDEOADS] - Received response. Can show video with the requestZone set to None.", LogColor.green);
                break;
            default:
                // if we have an info popup showed, we close it in order to display the brandengage video player
                if (CampaignsAvailable && Singleton<WindowManager>.Instance.CurrentPopup.WindowId == WindowId.InfoPopup)
                {
                    Singleton<WindowManager>.Instance.Back(true);
                }
                break;
        }
    }
    /// <summary>
    /// Mirrors VideoNotAvailable, except that it keeps rewardedVideoAd and resets the timer before
    /// raising events.
    /// </summary>
    public void OnSPBrandEngageErrorReceived(string message)
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Error : " + message, LogColor.green);
        ResetLoadingVideoVariables();
        // The other zones get their Error event from VideoNotFecthed.
        if (SingletonManagerStateChanged != null && (requestZone == VideoRequestZone.None || requestZone == VideoRequestZone.Match))
        {
            SingletonManagerStateChanged(SingletonVideoAdsState.Error);
        }
        switch (requestZone)
        {
            case VideoRequestZone.None:
                break;
            case VideoRequestZone.DailyReward:
                VideoNotFecthed();
                break;
            case VideoRequestZone.Match:
                break;
            default:
                VideoNotFecthed();
                break;
        }
        requestZone = VideoRequestZone.None;
        requestInProgress = false;
    }
    /// <summary>
    /// Uses the same message mapping as OnAdFinished, without the format check or the music
    /// restart.
    /// </summary>
    public void OnMBEResultReceived(string message)
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Result received with message: " + message, LogColor.green);

        if (message.Equals("ERROR"))
        {
            VideoError();
        }
        else if (message.Equals("CLOSE_FINISHED"))
        {
            SendWatchedVideoWithDelay();
        }
        else if (message.Equals("CLOSE_ABORTED"))
        {
            VideoSkipped();
        }
        requestZone = VideoRequestZone.None;
    }
    #endregion


    public void ShowVideo()
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - Showing video from: " + requestZone, LogColor.green);
        // Resetting first means a pending timeout cannot trip after playback begins. With no
        // cached ad, this only resets state: nothing plays, no event is raised, and
        // requestInProgress stays set.
        ResetLoadingVideoVariables();
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.Start();
            Singleton<SoundManager>.Instance.stopMusic();
            rewardedVideoAd = null;
        }
    }

    public bool CanShowVideo()
    {
        // Requires a cached ad and no expired timeout. For example, a cached ad with
        // timeoutReached false returns true, and the same ad after a timeout returns false.
        // CampaignsAvailable is not consulted.
        bool canShowVideo = !timeoutReached && rewardedVideoAd != null;
        bool noRewardedVideoAd = rewardedVideoAd == null;
        Debugger.LogDebug("[SINGLETONVIDEOADS] - CanShowVideo status: (timeoutReached, rewardedVideoAd != null) - (" + timeoutReached + ", " + !noRewardedVideoAd +
            "). Returning: " + canShowVideo, LogColor.green);
        return canShowVideo;
    }

    public bool IsAvailableByUser()
    {
        string date = Singleton<Blackboard>.Instance.slot.ShopVideoDate;
        int numberVideos = Singleton<Blackboard>.Instance.slot.ShopVideo;
        // With no stored date, the method allows a video without looking at the count.
        if (date == null)
        {
            return true;
        }

        System.DateTime currentDate = System.DateTime.Now;

        System.DateTime previousDate = System.DateTime.Now;
        // If parsing fails, TryParseExact sets previousDate to DateTime.MinValue, so days is large
        // and the count resets.
        System.DateTime.TryParseExact(date, "MM/dd/yyyy", null, System.Globalization.DateTimeStyles.None, out previousDate);

        bool resetDate = false;
        // The stored date parses as midnight. For example, stored yesterday and now 10:00 today
        // gives 1 day 10 hours, so Days is 1 and ShopVideo is zeroed. Stored today gives Days 0,
        // and the result is whether the count is below videosPerDay. The zeroed count is not saved
        // here, and the date is not updated.
        int days = (currentDate - previousDate).Days;
        if (days > 0)
        {
            resetDate = true;
            Singleton<Blackboard>.Instance.slot.ShopVideo = 0;
            numberVideos = 0;
        }
        return resetDate || numberVideos < Singleton<Blackboard>.Instance.config.serverDataSave.videosPerDay;
    }

    public void SaveVideoWatched()
    {
        // Stamps today and adds one view, then saves so the limit survives a restart.
        // IsAvailableByUser and IsAvailableByUserInShop read these same two slot fields.
        string date = System.DateTime.Now.ToString("MM/dd/yyyy");
        Singleton<Blackboard>.Instance.slot.ShopVideoDate = date;
        Singleton<Blackboard>.Instance.slot.ShopVideo += 1;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("ShopVideoWatched");
        Singleton<Blackboard>.Instance.Save();
    }
    #region MethodsInSkills

    /// <summary>
    /// On the first call of a new day, the skills counter resets and is saved at once. The check is
    /// at most 5, so a stored count of 5 still returns true and only 6 or more returns false.
    /// </summary>
    public bool IsAvailableByUserInSkills()
    {
        string date = System.DateTime.Now.ToString("MM/dd/yyyy");

        if (!date.Equals(Singleton<Blackboard>.Instance.slot.ShopVideoDateSkills))
        {
            Singleton<Blackboard>.Instance.slot.ShopVideoDateSkills = date;
            Singleton<Blackboard>.Instance.slot.ShopVideoSkills = 0;
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("ShopVideoSkillsNone");
            Singleton<Blackboard>.Instance.Save();
        }

        return Singleton<Blackboard>.Instance.slot.ShopVideoSkills <= 5;
    }

    /// <summary>
    /// watchVideoInSkills calls this before the ad starts, so the count grows even if the ad is
    /// later skipped.
    /// </summary>
    public void VideoWatchedInSkills()
    {
        Singleton<Blackboard>.Instance.slot.ShopVideoSkills += 1;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("VideoWatchedInSkills");
        Singleton<Blackboard>.Instance.Save();
    }


    #endregion

    /// <summary>
    /// Invoke by name delays the attempt by half a second. The strings must match the method names
    /// exactly; after a rename, the call is silently skipped.
    /// </summary>
    public void reTryVideoinShop(bool valueInShop)
    {
        if (valueInShop)
        {
            Invoke("watchVideoInShop", 0.5f);
        }
        else
        {
            Invoke("watchVideoInSkills", 0.5f);
        }
    }

    /// <summary>
    /// On success, only analytics are recorded; the shop counter is not touched here. On failure,
    /// the reason depends on the daily limit: ReachedLimitsPerDay when exhausted, otherwise Error.
    /// The limit check also clears requestInProgress.
    /// </summary>
    void watchVideoInShop()
    {
        if (CanShowVideo())
        {
            ShowVideo();
            Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("Shop");
        }
        else
        {
            Debugger.LogDebug("Can't watchVideoInShop", LogColor.green);
            if (SingletonManagerStateChanged != null)
            {
                if (!this.IsAvailableByUserInShop())
                {
                    SingletonManagerStateChanged(SingletonVideoAdsState.ReachedLimitsPerDay);
                }
                else
                {
                    SingletonManagerStateChanged(SingletonVideoAdsState.Error);
                }
            }
        }
    }

    void watchVideoInSkills()
    {
        if (CanShowVideo())
        {
            VideoWatchedInSkills();
            ShowVideo();
            Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("Skills");
        }
        else
        {
            Debugger.LogDebug("Can't watchVideoInSkills", LogColor.green);
            if (SingletonManagerStateChanged != null)
            {
                SingletonManagerStateChanged(SingletonVideoAdsState.Error);
            }
        }
    }

    #region Facebook Log
    /// <summary>
    /// A non-empty raw result grants 1 gold, records it as free premium currency, refreshes player
    /// info and plays a sound. An error, or an empty result, grants nothing.
    /// </summary>
    public void LevelUpCallback(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debugger.LogDebug("Error " + result.Error, LogColor.green);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debugger.LogDebug("Success " + result.RawResult, LogColor.green);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, 1);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, 1f, "Facebook_Share_LevelUp");
            Singleton<Blackboard>.Instance.UpdatePlayerInformation();
            Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
        }
    }
    /// <summary>
    /// Uses the same success check as LevelUpCallback but grants nothing.
    /// </summary>
    public void FacebookSharingWithoutPrice(IGraphResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debugger.LogDebug("Error " + result.Error, LogColor.green);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debugger.LogDebug("Success " + result.RawResult, LogColor.green);
            Singleton<Blackboard>.Instance.UpdatePlayerInformation();
        }
    }
    #endregion

    #region InShop Methods
    /// <summary>
    /// Resets and saves the count when the stored date is not today. For example, with videosPerDay
    /// 3, a count of 2 returns true and 3 returns false. Clearing requestInProgress here also
    /// reopens RequestVideo while a load is pending.
    /// </summary>
    public bool IsAvailableByUserInShop() // just consulted in shop
    {
        string date = System.DateTime.Now.ToString("MM/dd/yyyy");
        if (!date.Equals(Singleton<Blackboard>.Instance.slot.ShopVideoDate))
        {
            Singleton<Blackboard>.Instance.slot.ShopVideoDate = date;
            Singleton<Blackboard>.Instance.slot.ShopVideo = 0;
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("ShopVideoNone");
            Singleton<Blackboard>.Instance.Save();
        }

        requestInProgress = false;
        return Singleton<Blackboard>.Instance.slot.ShopVideo < Singleton<Blackboard>.Instance.config.serverDataSave.videosPerDay;
    }
    #endregion

    /// <summary>
    /// When the information popup hides, a cached ad is started if CanShowVideo allows it.
    /// Otherwise, a timed-out wait clears its flag so a later ad is not refused.
    /// </summary>
    public void DidHideInformationMessageHandler()
    {
        if (CanShowVideo())
        {
            ShowVideo();
        }
        else if (timeoutReached)
        {
            timeoutReached = false;
        }
    }
    void ManageVideoRequest()
    {
        if (CanShowVideo())
        {
            ShowVideo();
        }
        else
        {
            LoadVideo();
        }
    }
    /// <summary>
    /// Treats a timeout as a failed fetch, producing the retry popup and the Error events from
    /// VideoNotFecthed.
    /// </summary>
    public void VideoTimeoutReached()
    {
        VideoNotFecthed();
    }
    void VideoNotFecthed()
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - VideoNotFecthed", LogColor.green);
        // Reconfigures the open InfoPopup in place into the try-again message rather than opening
        // a new popup.
        Singleton<WindowManager>.Instance.Reconfigure(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.RequestingVideoTimeout, new List<object>() { Localization.Get("TRYAGAINLATER"), Localization.Get("OK") }));
        if (SingletonManagerStateChanged != null)
        {
            Debugger.LogDebug("[SINGLETONVIDEOADS] - VideoNotFecthed StateChanged", LogColor.green);
            SingletonManagerStateChanged(SingletonVideoAdsState.Error);
        }
        // Raised for every failure routed here, whatever the zone, so daily-reward listeners also
        // hear about shop, skills and score failures.
        if (SingletonManagerStateChangedInDailyReward != null)
        {
            Debugger.LogDebug("[SINGLETONVIDEOADS] - VideoNotFecthed StateChanged DailyReward", LogColor.green);
            SingletonManagerStateChangedInDailyReward(SingletonVideoAdsState.Error);
        }
        requestInProgress = false;

    }
    void VideoError()
    {
        if (SingletonManagerStateChanged != null)
        {
            SingletonManagerStateChanged(SingletonVideoAdsState.Error);
        }
        requestInProgress = false;

    }
    void VideoSkipped()
    {
        Debugger.LogDebug("[SINGLETONVIDEOADS] - VideoSkipped");
        // DailyReward reports only on the daily-reward channel. Skills, Shop, Score and Match
        // report on the main event. Other zones raise nothing, and the request is released in
        // every case.
        switch (requestZone)
        {
            case VideoRequestZone.Skills:
            case VideoRequestZone.Shop:
            case VideoRequestZone.Score:
                if (SingletonManagerStateChanged != null)
                {
                    SingletonManagerStateChanged(SingletonVideoAdsState.CancelledByUser);
                }
                break;

            case VideoRequestZone.DailyReward:
                if (SingletonManagerStateChangedInDailyReward != null)
                {
                    Debugger.LogDebug("[SINGLETONVIDEOADS] - ShowTryAgainLaterMessage StateChanged", LogColor.green);
                    SingletonManagerStateChangedInDailyReward(SingletonVideoAdsState.CancelledByUser);
                }
                break;

            case VideoRequestZone.Match:
                if (SingletonManagerStateChanged != null)
                {
                    Debugger.LogDebug("[SINGLETONVIDEOADS] - ShowTryAgainLaterMessage StateChanged", LogColor.green);
                    SingletonManagerStateChanged(SingletonVideoAdsState.CancelledByUser);
                }
                break;
        }

        requestInProgress = false;
    }
    void SendWatchedVideoWithDelay()
    {
        // No delay is applied: Watched is raised immediately on the main event, for every zone
        // including DailyReward.
        if (SingletonManagerStateChanged != null)
        {
            SingletonManagerStateChanged(SingletonVideoAdsState.Watched);
        }
        requestInProgress = false;
    }
}
