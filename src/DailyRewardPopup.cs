/*
 * Shows the daily reward popup and pays the reward for the current day from
 * Constants.dailyRewardList, as Gold when the entry is under 50 and as Money otherwise. The reward
 * is doubled if a rewarded video was watched first. While the popup is enabled it listens to the
 * video ads manager, and state changes from that manager drive the buttons and the x2 badge. The
 * manager's videoWatchedInRewards flag is the shared state: VideoAdsStateChanged sets it on
 * Watched, AddMoney reads it and then clears it, and UpdateGUI hides the video button while it is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;

public class DailyRewardPopup : WindowLogic
{
	public Button getItButton;
	public Button videoButton;
	public Text videoText;
	public Animator[] x2BadgesAnimators;

	/// <summary>
	/// Zero-based index into Constants.dailyRewardList and x2BadgesAnimators, set by
	/// DailyRewardPopupViewConfigurator before use; -1 means no day assigned yet.
	/// </summary>
	public int currentDay=-1;

	void OnEnable()
	{
		
		Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged+=VideoAdsStateChanged;
		Singleton<SingletonVideoAdsManager>.Instance.SingletonVideoAdsCampaingsReady+=UpdateGUI;
	}

	/// <summary>
	/// On resume the GUI is refreshed because UpdateGUI depends on CanShowVideo, which is read
	/// again here.
	/// </summary>
	void OnApplicationPause(bool isPaused){
		if(!isPaused){
			UpdateGUI();
		}
	}
	void OnDisable()
	{
		// Unsubscribes only while the singleton instance is still valid, so teardown does not
		// reach a manager that is no longer available.
		if(Singleton<SingletonVideoAdsManager>.IsInstanceValid){
			Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged-=VideoAdsStateChanged;
			Singleton<SingletonVideoAdsManager>.Instance.SingletonVideoAdsCampaingsReady-=UpdateGUI;
		}
	}

	#region Loading rewards animations
	void Start(){
		UpdateGUI();
		EnableGetItButtonWithDelay();
	}
	#endregion

	#region Helper Functions
	void AddMoney()
	{
		// Example: an entry of 20 with a watched video pays 40 Gold and is logged as "Daily03"
		// when currentDay is 3, because the day index is formatted with two digits.
		int reward=Constants.dailyRewardList[currentDay];
		if(Constants.dailyRewardList[currentDay]<50){
			if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards){
				reward*=2;
			}
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add,Currency.Gold,reward);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency,reward,"Daily"+currentDay.ToString("00"));
		}else{
			if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards){
				reward*=2;
			}
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add,Currency.Money,reward);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(SingletonAnalyticsManager.resourceCurrency.mainCurrency,reward,"Daily"+currentDay.ToString("00"));
		}
		// The flag is cleared after paying so that a later reward is not doubled by the same
		// video.
		if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards){
			Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards=false;
		}

	}

	void PlayTheButtonSound()
	{
		Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
	}
	#endregion

	public void EnableGetItButtonWithDelay()
	{
		getItButton.interactable=false;
		// Invoked by method name, so renaming EnableGetItButton silently stops the button from
		// being re-enabled after the two seconds.
		Invoke("EnableGetItButton",2f);

	}

	void EnableGetItButton()
	{
		getItButton.interactable=true;
	}

	public void AcceptDailyReward()
	{
		// Accepting is ignored while a video request is pending, so the reward cannot be paid
		// before the video result sets the doubling flag.
		if(Singleton<SingletonVideoAdsManager>.Instance.requestInProgress){
			return;
		}
		// Both buttons are disabled before paying so that a second tap cannot grant the reward
		// twice before Back closes the window.
		getItButton.interactable=false;
		videoButton.interactable=false;

		PlayTheButtonSound();
		AddMoney();

		Singleton<WindowManager>.Instance.Back(true);
	}

	public void DoubleRewardByVideo()
	{
		// The outcome of the request comes back through VideoAdsStateChanged, which restores the
		// inputs.
		DisableInput();

		Singleton<SingletonVideoAdsManager>.Instance.RequestVideo(VideoRequestZone.DailyReward);

		Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("Reward");

	}

	void DisableInput(){
		getItButton.interactable=false;
		videoText.text=Localization.Get("LOADINGVIDEO");
		videoButton.interactable=false;
	}

	void EnableInput(){
		getItButton.interactable=true;
	}

	/// <summary>
	/// NotLoaded, CancelledByUser and Error restore the video button so the player can retry.
	/// Watched marks the reward for doubling and plays the x2 badge of the current day. Every state
	/// then re-enables the get-it button and refreshes the GUI.
	/// </summary>
	void VideoAdsStateChanged(SingletonVideoAdsState state){
		switch (state)
		{
		case SingletonVideoAdsState.NotLoaded:
		case SingletonVideoAdsState.CancelledByUser:
		case SingletonVideoAdsState.Error:
			videoText.text=Localization.Get("DOUBLE_REWARD");
			videoButton.interactable=true;
			break;
		case SingletonVideoAdsState.Watched:
			Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards=true;
			x2BadgesAnimators[currentDay].SetTrigger("ShowX2");
			break;
		default:
			break;
		}

		EnableInput();

		UpdateGUI();
	}

	void UpdateGUI(){
		if(!Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards){
			// When no video can be shown, the get-it button is enabled at once instead of waiting
			// for the two-second delay started in Start.
			if(!Singleton<SingletonVideoAdsManager>.Instance.CanShowVideo()){
				EnableGetItButton();
			}
			videoButton.gameObject.SetActive(true);
			videoText.gameObject.SetActive(true);
		}else{
			// After a watched video the video button and its text are hidden, and the get-it
			// button is enabled to collect the doubled reward.
			videoButton.gameObject.SetActive(false);
			videoText.gameObject.SetActive(false);
			EnableGetItButton();
		}
	}
}
