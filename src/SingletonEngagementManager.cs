/*
 * Connects the game to the Helpshift support SDK and the Everyplay recording service. Awake resets
 * the table of shared videos and subscribes to Everyplay events. Init must run before the
 * Helpshift calls, because it caches the SDK instance they use. The recording methods do nothing
 * unless the user has Everyplay enabled. A shared upload moves from UploadDidStart through
 * UploadDidProgress to UploadDidCompleteDelegate, which rewards it only if the tracked id finished
 * near full progress and was not rewarded before. Rewards are capped at five per local calendar
 * day in the Blackboard user data.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DebugTools;
using ElmeNex.Core.Utils;

public class SingletonEngagementManager : PersistentSingleton<SingletonEngagementManager> {

    /// <summary>
    /// !!! HELPSHIFT TAG CONSTANTS
    /// </summary>
    private const string HS_TIER_0 = "tier_0";
    private const string HS_TIER_1 = "tier_1";
    private const string HS_TIER_2 = "tier_2";
    private const string HS_TIER_3 = "tier_3";
    private const string HS_TIER_4 = "tier_4";
    private const string HS_TIER_5 = "tier_5";
    private const string HS_TIER_6 = "tier_6";
    private const string HS_TAG_PAYINGUSER = "paying user";
    private const string HS_TAG_NONPAYINGUSER = "non paying user";
    private const string HS_TAG_LEVEL_BASE = "level_";
    private const string HS_TAG_UNLOCKED_LEAGUES_BASE = "unlockedleagues_";
    private const string HS_TAG_UNLOCKED_TOURNAMENTS_BASE = "unlockedtournaments_";
    private const string HS_CD_USER_LEVEL_KEY = "User Level";
    private const string HS_CD_CASH_KEY = "Cash";
    private const string HS_CD_GOLD_KEY = "Gold";
    private const string HS_CD_SHOP_VIDEO_KEY = "Shop video limit reached";
    private const string HS_CD_SECOND_KITS_KEY = "Second kits unlocked";
    private const string HS_CD_THIRD_KITS_KEY = "Third kits unlocked";
    private const string HS_CD_REMOVE_ADS_KEY = "Remove ads bought";
    private const string HS_CD_DOUBLE_COINS_KEY = "Double coins bought";
    private const string HS_CD_UNLOCKED_LEAGUES_KEY = "Unlocked leagues";
    private const string HS_CD_UNLOCKED_TOURNAMENTS_KEY = "Unlocked tournaments";
    private const string HS_CD_MONEY_SPENT = "Money spent";
    
    public event Action OnEveryplayThumbnailLoaded;
    /// <summary>
    /// Raised once for each rewarded upload; when nothing subscribes, the reward popup is shown
    /// directly instead.
    /// </summary>
    public event Action OnEveryplayVideoUpLoaded;
    public event Action OnEveryplayVideoUpLoadError;

    public const string LastDailyRewardAchievedKey = "LastDailyRewardAchieved";
    public const string LastDailyRewardDateKey = "LastDailyRewardDate";
    public string lastDailyRewardDateString = "01-01-1970";

    private Helpshift.HelpshiftSdk helpshift;
    public bool thumbnailProcessStart;
    public string videoThumbnailPath;
    public Texture2D videoThumbnail;

    /// <summary>
    /// Id of the upload being tracked; -1 means none, and ResetSharingProccessVariables restores it
    /// to -1.
    /// </summary>
    private int sharingVideoId = -1;
    private bool uploading;
    private float uploadProgress;
    /// <summary>
    /// Progress an upload must reach to count as complete, so 0.996 counts and 0.99 does not.
    /// </summary>
    private float UPLOAD_COMPLETION = 0.995f;

    /// <summary>
    /// Maps uploaded video ids to whether their reward was given. It is static but rebuilt in every
    /// Awake, so it only holds ids seen since the last instance woke.
    /// </summary>
    private static Dictionary<int, bool> sharedVideosState;

    private bool helpShiftInitialized;

    /// <summary>
    /// Listeners are attached here rather than in Init, so upload events are handled even before
    /// Init runs.
    /// </summary>
    private void Awake() {
        sharedVideosState = new Dictionary<int, bool>();

        InitListeners();
    }

    public void OnReadyForRecording(bool isReady) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Everyplay service is ready: " + isReady);
    }

    protected override void OnDestroy() {
        DestroyListeners();
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.ReadyForRecording -= EveryplayIsReadyEventListener;

        base.OnDestroy();
    }

    /// <summary>
    /// Must be called before HelpshiftShowFAQs, OnDeviceTokenReceived or updateMetaData, which all
    /// use the cached SDK instance.
    /// </summary>
    public void Init() {
        CacheAndInitHelpshift();
    }

    private void CacheAndInitHelpshift() {
        // Cache the Helpshift singleton
        helpshift = Helpshift.HelpshiftSdk.getInstance();

        // Start a new Helpshift session
        helpshift.install();
        // HelpshiftShowFAQs checks this flag and does nothing until Init has run.
        helpShiftInitialized = true;

        Debugger.LogDebug("[SINGLETONENGAGEMENT] - Helpshift Initialized");
    }

    public void HelpshiftShowFAQs() {
        if (helpShiftInitialized) {
            helpshift.showFAQs();
            Debugger.LogDebug("[SINGLETONENGAGEMENT] - Showing FAQ");
        }
    }

    /// <summary>
    /// Uses the instance cached by Init, so it has to run after Init.
    /// </summary>
    public void OnDeviceTokenReceived(string deviceToken) {
        // This explicit call to register the device token with Helpshift is required only if the developer
        // wants to use the various Helpshift push notifications.
        helpshift.registerDeviceToken(deviceToken);
        Debugger.LogDebug("[HELPSHIFT] - Registered device token from the Unity side");
    }


    // implementation of the Helpshift delegate methods

    public void didReceiveInAppNotificationCount(string count) {
        Debugger.LogDebug("Notification async count : " + count);
    }
    
    public void helpshiftSessionBegan() {
        Singleton<SingletonAnalyticsManager>.Instance.DesignOHelpShiftOpen();
    }

    public void helpshiftSessionEnded() {
        Singleton<SingletonAnalyticsManager>.Instance.DesignHelpShiftClose();
    }


    /// <summary>
    /// !!! LOADS HELPSHIFT METADATA TAGS AND CD
    /// </summary>
    public void updateMetaData() {
        // Gathers five tags and the custom data fields from the save slot and the purchase,
        // currency and ad managers, then sends them to Helpshift in one call.
        Dictionary<string, object> metadata = new Dictionary<string, object>();
        string isPayingUser = HS_TAG_PAYINGUSER;
        if (!Singleton<SingletonInAppManager>.Instance.HasPaidForInApps()) {
            isPayingUser = HS_TAG_NONPAYINGUSER;
        }
        string levelEvent = HS_TAG_LEVEL_BASE + Singleton<Blackboard>.Instance.slot.UserLevel.ToString();
        // Counts leagues whose locked flag is false; this count is used both in a tag and as its
        // own custom field, as is the tournament count below.
        string unlockedLeague = (from league in Singleton<Blackboard>.Instance.slot.Leagues
                                 where (!league.locked)
                                 select league).Count().ToString();

        string unlockedTournaments = (from tournament in Singleton<Blackboard>.Instance.slot.Tournaments
                                      where (!tournament.locked)
                                      select tournament).Count().ToString();

        string unlockedLeagueString = HS_TAG_UNLOCKED_LEAGUES_BASE + unlockedLeague;
        string unlockedTournamentsString = HS_TAG_UNLOCKED_TOURNAMENTS_BASE + unlockedTournaments;
        string tierString = string.Empty;

        // Spend tiers from moneySpent: 0 is tier_0, below 3 tier_1, below 5 tier_2, below 10
        // tier_3, below 20 tier_4, below 50 tier_5, else tier_6. So 4 gives tier_2 and 50 gives
        // tier_6.
        if (Singleton<SingletonInAppManager>.Instance.moneySpent == 0) {
            tierString = HS_TIER_0;
        }
        else if (Singleton<SingletonInAppManager>.Instance.moneySpent < 3) {
            tierString = HS_TIER_1;
        }
        else if (Singleton<SingletonInAppManager>.Instance.moneySpent < 5) {
            tierString = HS_TIER_2;
        }
        else if (Singleton<SingletonInAppManager>.Instance.moneySpent < 10) {
            tierString = HS_TIER_3;
        }
        else if (Singleton<SingletonInAppManager>.Instance.moneySpent < 20) {
            tierString = HS_TIER_4;
        }
        else if (Singleton<SingletonInAppManager>.Instance.moneySpent < 50) {
            tierString = HS_TIER_5;
        }
        else {
            tierString = HS_TIER_6;
        }

        // The "hs-tags" entry carries all five tag strings as one array; the other entries are
        // custom data under the HS_CD keys.
        metadata.Add("hs-tags", new string[] { isPayingUser, levelEvent, unlockedLeagueString, unlockedTournamentsString, tierString});
        metadata.Add(HS_CD_USER_LEVEL_KEY, (Singleton<Blackboard>.Instance.slot.UserLevel));
        metadata.Add(HS_CD_CASH_KEY, Singleton<SingletonCurrencyManager>.Instance.Money.ToString());
        metadata.Add(HS_CD_GOLD_KEY, Singleton<SingletonCurrencyManager>.Instance.Gold.ToString());
        // Reads "Yes" when the shop video is not available to the user, matching the "limit
        // reached" wording of the key.
        metadata.Add(HS_CD_SHOP_VIDEO_KEY, Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUserInShop() ? "No" : "Yes");
        metadata.Add(HS_CD_SECOND_KITS_KEY, Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked ? "Yes" : "No" );
        metadata.Add(HS_CD_THIRD_KITS_KEY, Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked ? "Yes" : "No" );
        metadata.Add(HS_CD_REMOVE_ADS_KEY, Singleton<Blackboard>.Instance.slot.NoAds);
        metadata.Add(HS_CD_DOUBLE_COINS_KEY, Singleton<Blackboard>.Instance.slot.DoubleCoins);
        metadata.Add(HS_CD_UNLOCKED_LEAGUES_KEY, unlockedLeague);
        metadata.Add(HS_CD_UNLOCKED_TOURNAMENTS_KEY, unlockedTournaments);
        metadata.Add(HS_CD_MONEY_SPENT, Singleton<SingletonInAppManager>.Instance.moneySpent);

        helpshift.updateMetaData(metadata);
    }

    /***************************************/
    // Implementation of EVERYPLAY features
    /**************************************/
    /// <summary>
    /// Logs whether the Everyplay service is ready.
    /// </summary>
    public void EveryplayIsReadyEventListener(bool isReady) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Everyplay service is ready: " + isReady);
    }

    /// <summary>
    /// Checks if the game can record on Everyplay service and performs the action
    /// </summary>
    public void EveryplayStartRecording() {
        // Returns at once when the user has turned Everyplay off; the stop, pause and resume
        // methods begin with the same check.
        if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            return;
        }

        if (Everyplay.IsRecordingSupported()) {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Did start recording...");
            Everyplay.StartRecording();
        }
        else {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Everyplay does not support recording the game");
        }
    }

    public void EveryplayStopRecording() {
        if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            return;
        }

        // Stopping is tried only while recording; the thumbnail path is logged only when it has
        // been set.
        if (Everyplay.IsRecording()) {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Did stop recording...");
            Everyplay.StopRecording();
            if (!string.IsNullOrEmpty(videoThumbnailPath)) {
                Debugger.LogDebug("[ENGAGEMENT MANAGER] - Video thumbnail path is not null nor empty: " + videoThumbnailPath);
            }
        }
    }

    public void EveryplayPauseRecording() {
        if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            return;
        }

        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Trying to pause with Everyplay enabled...");
        if (Everyplay.IsRecording()) {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Did pause recording...");
            Everyplay.PauseRecording();
        }
    }

    public void EveryplayResumeRecording() {
        if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            return;
        }

        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Trying to resume with Everyplay disabled...");
        // Acts only on a paused recording, so a call while recording or stopped does nothing.
        if (Everyplay.IsPaused()) {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Did resume recording...");
            Everyplay.ResumeRecording();
        }
    }

    /// <summary>
    /// Checks the enabled flag before the wait, and EveryplayResumeRecording checks it again
    /// afterward, so turning Everyplay off during the delay cancels the resume.
    /// </summary>
    public IEnumerator EveryplayResumeRecordingWithDelay(float delay) {
        if (Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            yield return new WaitForSeconds(delay);

            EveryplayResumeRecording();
        }
        else {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Trying to resume with Everyplay disabled...");
        }
    }

    public void EveryplayCreateThumbnail() {
        if (Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - Setting the texture...");

			// Builds a screen-sized RGB24 texture without mipmaps for Everyplay to fill when
			// TakeThumbnail runs. Each call allocates a new texture, and DestroyEveryplayThumbnail
			// releases the current one.
			videoThumbnail = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			Everyplay.SetThumbnailTargetTexture(videoThumbnail);
			Everyplay.TakeThumbnail();
        }
    }

    public void DestroyEveryplayThumbnail() {
        // Destroys the texture immediately rather than at the end of the frame, and clears the
        // field so the released texture is not used again.
        DestroyImmediate(videoThumbnail);
        videoThumbnail = null;
    }

    public void EveryplayShareVideo(int userLevel, uint userScore, uint cpuScore) {
        if (Singleton<Blackboard>.Instance.user.EveryplayEnabled && Everyplay.IsRecordingSupported()) {
            Debugger.LogVerbose("Running with Everyplay enabled.");

            // The result goes into the video metadata: scores of 3 to 1 give Winner, 2 to 2 give
            // Draw and 1 to 3 give Loser.
            string result = "Loser";
            if (userScore > cpuScore) {
                result = "Winner";
            } else if (userScore == cpuScore) {
                result = "Draw";
            }

            Everyplay.SetMetadata("matchResult", result);
            Everyplay.SetMetadata("userLevel", userLevel);

            Debugger.LogVerbose("Showing Everyplay modal...");

            Everyplay.ShowSharingModal();

        } else {
            Debugger.LogVerbose("Won't share Everyplay. Is it supported? " + Everyplay.IsRecordingSupported());
        }
    }

    public void WasClosed() {
        // Logs only while an upload is flagged and its progress is exactly 1.
        if (uploading && uploadProgress == 1) {
            Debugger.LogError("[ENGAGEMENT MANAGER] - Closed after uploading successfully.");
        }
    }

    public void UploadDidStart(int videoId) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Upload did start...");
        // Starts tracking this id: later progress and completion events count only when they carry
        // the same id.
        uploading = true;
        sharingVideoId = videoId;
    }

    public void UploadDidProgress(int videoId, float progress) {
        if (videoId == sharingVideoId) {
            uploadProgress = progress;
        }
    }

    public void UploadDidCompleteDelegate(int videoId) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Upload completed of the video with ID: " + videoId);

        // Registers the id first so that SetSharedVideoAsRewarded can mark it later. A video that
        // completes below the threshold stays registered as unrewarded.
        RegisterSharedVideo(videoId);
        UploadCompleteProccess(videoId);
    }

    private void RegisterSharedVideo(int videoID) {
        if (!sharedVideosState.ContainsKey(videoID)) {
            sharedVideosState.Add(videoID, false);
        }
    }

    private void UploadCompleteProccess(int videoId) {
        if (!VideoHasSuccessfullyUploaded(videoId)) {
            return;
        }

        ManageUploadCompleted(videoId);
    }

    private bool VideoHasSuccessfullyUploaded(int videoID) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - uploading:" + uploading + ", sharingVideoId == videoId:" + (sharingVideoId == videoID) + ",uploadProgress:" + uploadProgress);
        // Both conditions must hold. A completion for id 7 while tracking id 7 at 0.998 passes,
        // while id 8, or id 7 at 0.9, fails.
        return sharingVideoId == videoID && uploadProgress >= UPLOAD_COMPLETION;
    }

    private void ManageUploadCompleted(int videoID) {
        // Tracking is reset before the broadcast, so a repeated completion event for the same id
        // fails VideoHasSuccessfullyUploaded. The video is also marked rewarded, so it is skipped
        // even if it is tracked again.
        if (!IsRewardGiven(videoID)) {
            ResetSharingProccessVariables();
            UploadCompletionBroadcast();
            SetSharedVideoAsRewarded(videoID);
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - ManageUploadCompleted successfuly completed");
        } else {
            Debugger.LogDebug("[ENGAGEMENT MANAGER] - ManageUploadCompleted - Do nothing because the reward is already given");
        }
    }

    private bool IsRewardGiven(int videoID) {
        // Ids that were never registered count as not rewarded.
        if (sharedVideosState.ContainsKey(videoID)) {
            return sharedVideosState[videoID];
        }

        return false;
    }

    private void ResetSharingProccessVariables() {
        uploading = false;
        uploadProgress = 0;
        sharingVideoId = -1;
    }

    private void UploadCompletionBroadcast() {
        // Subscribers take over the reward handling; without any, the popup is shown here with now
        // set to false.
        if (OnEveryplayVideoUpLoaded != null) {
            OnEveryplayVideoUpLoaded();
        }
        else {
            RewardTheUser(false);
        }
    }

    private void SetSharedVideoAsRewarded(int videoID) {
        if (sharedVideosState.ContainsKey(videoID)) {
            sharedVideosState[videoID] = true;
        }
    }

    /// <summary>
    /// Shows the reward popup in both cases, with the message and a "1" or "0" flag chosen by
    /// availability, but records a reward only when one is available. The now argument is only
    /// logged.
    /// </summary>
    public void RewardTheUser(bool now) {
        Debugger.LogDebug("[ENGAGEMENT MANAGER] - Entered Reward the user. Now?:" + now);

        bool isRewardAvailable = IsRewardAvailable();
		
        // Six entries in a fixed order: the "EVERYPLAY" string, the localized message, the
        // availability flag, the sprite path, the sound path and true.
        List<object> viewParameters = new List<object>(5);
        viewParameters.Add("EVERYPLAY");
        viewParameters.Add((isRewardAvailable ? Localization.Get("HEREISYOURCOINS") : Localization.Get("EVERYPLAYNOMOREVIDEOS")));
        viewParameters.Add((isRewardAvailable ? "1" : "0"));
        viewParameters.Add("Sprites/Gem3");
        viewParameters.Add("Sounds/FX_Menu_Button_Gems");
        viewParameters.Add(true);

        WindowViewConfiguration configuration = new WindowViewConfiguration(WindowContext.None, viewParameters);
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.DefaultRewardPopup, configuration);

        if (isRewardAvailable) {
            // Goes through the singleton instance, which increments the daily count, stamps
            // today's date and saves.
            Singleton<SingletonEngagementManager>.Instance.EveryplaySaveTheRewardObtained();
        }
    }

    /// <summary>
    /// Has side effects: the first call on a new local day resets the shared count to 0 and saves.
    /// Dates are compared as "MM/dd/yyyy" strings from local time. A count of 0 to 4 returns true
    /// and 5 or more returns false, which allows five rewards a day.
    /// </summary>
    public bool IsRewardAvailable() {
        string today = DateTime.Now.ToString("MM/dd/yyyy");
        // First load
        if (!today.Equals(Singleton<Blackboard>.Instance.user.EveryplayDate)) {
            Singleton<Blackboard>.Instance.user.EveryplayDate = today;
            Singleton<Blackboard>.Instance.user.EveryplayVideosShared = 0;
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("EveryplayRewardAvailable");
            Singleton<Blackboard>.Instance.Save();
        }

        return (Singleton<Blackboard>.Instance.user.EveryplayVideosShared < 5);
    }

    public void EveryplaySaveTheRewardObtained() {
        // Rewrites today's date along with the increment, so the count stays tied to the day it
        // was earned.
        string today = DateTime.Now.ToString("MM/dd/yyyy");

        Singleton<Blackboard>.Instance.user.EveryplayDate = today;
        Singleton<Blackboard>.Instance.user.EveryplayVideosShared++;

        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("EveryplayRewardObtained");

        Singleton<Blackboard>.Instance.Save();
    }

    private void InitListeners() {
        // Two handlers on ReadyForRecording both log readiness; DestroyListeners removes the same
        // set of handlers.
        Everyplay.ReadyForRecording += OnReadyForRecording;
        Everyplay.ReadyForRecording += EveryplayIsReadyEventListener;

        Everyplay.UploadDidStart += UploadDidStart;
        Everyplay.UploadDidProgress += UploadDidProgress;
        Everyplay.UploadDidComplete += UploadDidCompleteDelegate;
        Everyplay.WasClosed += WasClosed;
    }

    private void DestroyListeners() {
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.ReadyForRecording -= EveryplayIsReadyEventListener;

        Everyplay.UploadDidStart -= UploadDidStart;
        Everyplay.UploadDidProgress -= UploadDidProgress;
        Everyplay.UploadDidComplete -= UploadDidCompleteDelegate;
        Everyplay.WasClosed -= WasClosed;
    }
}
