/*
 * Drives the shop window. Before each show it refreshes every purchase tile and free-reward entry,
 * then opens the Gold tab. Gem packs are bought through the in-app manager, and its bought,
 * cancelled and failed events are handled here while the component is enabled. Coin packs are paid
 * for in gems on the spot, and a shortfall leads to a suggested gem pack in a YesOrNoPopup. The
 * Free tab grants a one-time social reward and a video reward. A watched shop video is recorded,
 * the Free tab is refreshed, and RetryVideoPopup opens with a reward of 1 gold.
 */
using System;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : WindowLogic
{
	#region fields

	public Animator ShopAnimator;
	/// <summary>
	/// Tile i, counted from 0, shows IAPType Gems{i+1}, so the list order must follow the enum
	/// names.
	/// </summary>
	public List<IAPViewConfigurator> goldIAP = new List<IAPViewConfigurator>();
	/// <summary>
	/// Tile i, counted from 0, shows IAPType Coins{i+1}.
	/// </summary>
	public List<IAPViewConfigurator> coinsIAP = new List<IAPViewConfigurator>();
	/// <summary>
	/// Index 0 is the social entry and index 1 is the shop video entry; UpdateFreeTab needs at
	/// least two elements.
	/// </summary>
	public List<ShopFreeElementConfigurator> FreeElementConfigurators = new List<ShopFreeElementConfigurator>();

	#endregion

	#region window logic

	protected override void WindowPreShow(Window window, bool forward)
	{
		this.UpdateShopView();
		
		this.SelectTab("Gold");
	}

	private void OnEnable()
	{
		// These handlers live while the component is enabled; OnDisable removes them, checking
		// first that each singleton is still valid.
		Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged += this.VideoAdsStateChanged;
		
		Singleton<SingletonInAppManager>.Instance.OnGemsBought += OnGemsBought;
		Singleton<SingletonInAppManager>.Instance.OnPurchaseCancelled += OnPurchaseCancelled;
		Singleton<SingletonInAppManager>.Instance.OnPurchaseFailed += OnPurchaseFailed;
	}

	private void OnDisable()
	{
        if (Singleton<SingletonVideoAdsManager>.IsInstanceValid)
		{
	        Singleton<SingletonVideoAdsManager>.Instance.SingletonManagerStateChanged -= this.VideoAdsStateChanged;
		}
        
        if (Singleton<SingletonInAppManager>.IsInstanceValid)
        {
	        Singleton<SingletonInAppManager>.Instance.OnGemsBought -= OnGemsBought;
	        Singleton<SingletonInAppManager>.Instance.OnPurchaseCancelled -= OnPurchaseCancelled;
	        Singleton<SingletonInAppManager>.Instance.OnPurchaseFailed -= OnPurchaseFailed;
	        Singleton<SingletonInAppManager>.Instance.OnPurchasesInfoReceived -= this.UpdateShopView;
        }
	}
	
	private void UpdateShopView()
	{
		for (var i = 0; i < goldIAP.Count; i++)
		{
			var iapController = goldIAP[i];
			// Enum.Parse ignores case; for i = 0 it looks up "Gems1", and a name with no enum
			// value throws, so there must be no more tiles than defined packs.
			var iapType = (IAPType) System.Enum.Parse(typeof(IAPType), "Gems" + (i + 1), true);
			var iapInfo = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(iapType) as IAPCurrency;
			// Free units become a "+N" subtitle, which IAPViewConfigurator blanks when N is 0.
			iapController.ConfigureView(iapInfo.Units.ToString(), "+" + iapInfo.UnitsFree, iapInfo.Price);
		}

		for (var i = 0; i < coinsIAP.Count; i++)
		{
			var iapController = coinsIAP[i];
			var iapType = (IAPType) System.Enum.Parse(typeof(IAPType), "Coins" + (i + 1), true);
			var iapInfo = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(iapType) as IAPCurrency;
			// Coin tiles keep their title (null). They show the total coins with thousands
			// separators for the blackboard's culture, for example 12500 as "+12,500" in an
			// English culture, and their price in gems.
			iapController.ConfigureView(null, "+" + iapInfo.TotalUnits.ToString("N0",System.Globalization.CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture())), iapInfo.GemsPrice.ToString());
		}

		this.UpdateFreeTab();
	}

	
	#endregion

	#region public methods

	public void SelectTab(string tab)
	{
		// The tab string names the Animator state; Coins, Gold and Free also send their analytics
		// event, while any other name only plays the state.
		this.ShopAnimator.Play(tab);

		if (tab == "Coins")
		{
			Singleton<SingletonAnalyticsManager>.Instance.DesignMainShopSelected();
		}

		if (tab == "Gold")
		{
			Singleton<SingletonAnalyticsManager>.Instance.DesignPremiumShopSelected();
		}

		if (tab == "Free")
		{
			Singleton<SingletonAnalyticsManager>.Instance.DesignFreeShopSelected();
		}
	}
	public void PurchaseGems(int number)
	{
		// number 3 selects IAPType Gems3; the result comes back through the in-app manager events
		// handled below.
		var iapType = (IAPType) System.Enum.Parse(typeof(IAPType), "Gems" + number, true);
		Singleton<SingletonInAppManager>.Instance.Purchase(iapType);
	}

	public void PurchaseCoins(int number)
	{
		var iapType = (IAPType) System.Enum.Parse(typeof(IAPType), "Coins" + number, true);
		var iapInfo = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(iapType) as IAPCurrency;

		// An affordable pack swaps GemsPrice gold for TotalUnits money at once; for example, a
		// price of 10 against 25 gold leaves 15.
		if (iapInfo.GemsPrice <= Singleton<Blackboard>.Instance.slot.Gold)
        {
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, iapInfo.GemsPrice);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, iapInfo.TotalUnits);
            Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
            Singleton<SingletonAnalyticsManager>.Instance.ResourceExcangeGoldForCash(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, iapInfo.GemsPrice, "Shop");
            Singleton<SingletonAnalyticsManager>.Instance.ResourceGetCoins(SingletonAnalyticsManager.resourceCurrency.mainCurrency, iapInfo.TotalUnits, iapInfo.ProductID);
        }
        else
        {
            // For example, a price of 10 with 4 gems gives gemsRequired 6, which FindIAP uses to
            // pick the suggested pack.
            var gemsRequired = iapInfo.GemsPrice - Singleton<SingletonCurrencyManager>.Instance.Gold;
            Singleton<SingletonInAppManager>.Instance.SuggestedIAP =
                Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, gemsRequired);
            IAPCurrency suggestedInfo =
                Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance
                    .SuggestedIAP) as IAPCurrency;

            string suggestedText = Localization.Get("GEMSIAPOFFERED");
            suggestedText = suggestedText.Replace("GEMSNEEDED", gemsRequired.ToString());
            suggestedText = suggestedText.Replace("GEMSOFFERED", suggestedInfo.TotalUnits.ToString());
            suggestedText = suggestedText.Replace("PRICE", suggestedInfo.Price.ToString());

            Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,
                new WindowViewConfiguration(WindowContext.SuggestGemsPurchase,
                    new List<object>
                        {Localization.Get("NOTENOUGHGEMS"), suggestedText, Localization.Get("Buy"),
                            Localization.Get("Cancel")}));
        }
	}

	public void OpenRatePage()
	{
		Application.OpenURL(Singleton<Blackboard>.Instance.config.serverDataSave.googlePlayStoreRateURL);
	}
    
	public void OpenFacebookPage()
	{
		float timer = Time.timeSinceLevelLoad;

		string facebooklikeapp =
			Singleton<Blackboard>.Instance.config.serverDataSave.facebookLikeApp;
		string facebookLikeURL =
			Singleton<Blackboard>.Instance.config.serverDataSave.facebookLikeURL;
		facebooklikeapp = Singleton<Blackboard>.Instance.config.serverDataSave.facebookAndroidLikeApp;
		Debug.Log("facebook - facebooklikeapp: " + facebooklikeapp);
		Application.OpenURL(facebooklikeapp);

        // The web page opens too only when this check finds no more than one second elapsed since
        // timer was read.
        if (Time.timeSinceLevelLoad - timer <= 1f)
        {
            Debug.Log("facebook - facebookLikeURL: " + facebookLikeURL);
            Application.OpenURL(facebookLikeURL);
        }

		// FacebookDone is set and the reward granted whichever URL opened, so UpdateFreeTab marks
		// entry 0 completed.
		Singleton<Blackboard>.Instance.slot.FacebookDone = true;
		
		GetFreeReward(Constants.shopFreeList[1]);
	}

	public void GetFreeReward(Dictionary<string, int> free)
	{
		if (free != null)
		{
			// currency 0 adds money, 1 adds gold, and any other value adds nothing; both keys must
			// exist or the dictionary indexer throws. A null free does nothing at all.
			if (free["currency"] == 0)
			{
				Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add,
					Currency.Money,
					free["units"]);
                Singleton<SingletonAnalyticsManager>.Instance.ResourceSocial(SingletonAnalyticsManager.resourceCurrency.mainCurrency, free["units"], "Facebook_Like");
			}
			else if (free["currency"] == 1)
			{
				Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add,
					Currency.Gold,
					free["units"]);
			}

			this.UpdateFreeTab();
		}

	}
	
	public void WatchVideo()
	{
		// At the shop limit no request is made, and the limit state goes to the handler, which
		// takes no action on it.
		if (Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUserInShop())
		{
			Singleton<SingletonVideoAdsManager>.Instance.RequestVideo(VideoRequestZone.Shop);
			Singleton<SingletonAnalyticsManager>.Instance.DesignAdVideoWatched("Shop");
		}
		else
		{
			this.VideoAdsStateChanged(SingletonVideoAdsState.ReachedLimitsPerDay);
		}
	}
    
    private void VideoAdsStateChanged(SingletonVideoAdsState state)
    {
		switch (state)
	    {
		    case SingletonVideoAdsState.Watched:
				// The watch is saved before UpdateFreeTab so that IsAvailableByUserInShop sees it.
				// The reward popup then gets reward "1", true for gold, and whether another video
				// remains for its No button.
				Singleton<SingletonVideoAdsManager>.Instance.SaveVideoWatched();
				this.UpdateFreeTab();
				Singleton<WindowManager>.Instance.NavigateTo(WindowId.RetryVideoPopup,
					new WindowViewConfiguration(WindowContext.VideoRewardShop,
						new List<object>
							{"1", true, Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUser()}));
			    break;
		    case SingletonVideoAdsState.ReachedLimitsPerDay:
			    break;
		    default:
			    break;
	    }
    }
    

    private void OnGemsBought(IAPCurrency iapInfo)
    {
        // Any exception while building the thank-you popup is logged instead of being thrown back
        // into the in-app manager's event.
        try
        {
            EarnedCoinsPlayingSound();
            int addedCurrency = iapInfo.TotalUnits;
            // XX in THANKS_GEMS is replaced by the pack's total units.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup,
                new WindowViewConfiguration(WindowContext.PurchaseResult,
                    new List<object>
                    {
                        Localization.Get("THANKS_GEMS").Replace("XX", addedCurrency.ToString()),
                        Localization.Get("OK")
                    }));
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    private void OnPurchaseFailed(IAPInfo iapinfo)
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup,
            new WindowViewConfiguration(WindowContext.PurchaseResult,
                new List<object> {Localization.Get("TRANSACTIONFAILED"), Localization.Get("OK")}));
    }
    
    private void OnPurchaseCancelled(IAPInfo iapinfo)
    {
        // On cancel only GuiPurchasing is reset, and no popup is shown.
        Singleton<SingletonInAppManager>.Instance.GuiPurchasing = false;
    }
	
    private void EarnedCoinsPlayingSound()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Gems");
        Singleton<Blackboard>.Instance.UpdatePlayerInformation();
        this.UpdateFreeTab();
    }

    private void UpdateFreeTab()
    {
		this.FreeElementConfigurators[0].SetAsCompleted(Singleton<Blackboard>.Instance.slot.FacebookDone);
        // The video entry shows as completed once the shop no longer offers the user a video.
        this.FreeElementConfigurators[1].SetAsCompleted(!Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUserInShop());

    }

    void OnApplicationPause(bool isPaused)
    {
        // Resuming from pause refreshes the Free tab, because availability is read fresh from the
        // singletons.
        if (!isPaused)
        {
            this.UpdateFreeTab();
        }
    }
    #endregion
}
