/*
 * Checks the shop, free rewards, daily reward, settings, shares, ads and analytics by driving the
 * game from Main. A gem pack goes through GoogleIAB and fails unless TestPayNextPurchase was
 * called before it. Coin packs, retries and unlocks are paid in gems from the slot. Several tests
 * set slot dates and counters directly, then call the managers to see how the limits are judged,
 * and search Play.Printed's log for calls to outside services.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ElmeNex.Core.Utils;
using FyberPlugin;
using Prime31;
using Xunit;

public class ShopTests
{
	// From the start to Main, the first day's reward taken.
	static readonly string[] ToMain = { "wait 10", "click GetIt", "wait 1" };

	static HeadSoccerSlot Slot
	{
		get { return Singleton<Blackboard>.Instance.slot; }
	}

	[Fact]
	public void GemsAskTheBillingServiceAndCoinsCostGems()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			play.Do("click Shop", "wait 1");
			int gems = Slot.Gold, coins = Slot.Money;
			play.Do("click BuyGems1", "wait 1");
			Assert.Contains("Description: Transaction failed", play.Screen);
			Assert.Equal(gems, Slot.Gold);

			play.Do("click OK", "wait 1", "click BuyCoins1", "wait 1");
			// Coin pack 0 is paid from gems: gold drops by its price and money rises by its units.
			Assert.Equal(gems - Constants.shopCoinsList[0]["price"], Slot.Gold);
			Assert.Equal(coins + Constants.shopCoinsList[0]["units"], Slot.Money);

			// Gems are read again, since the coin purchase spent some.
			gems = Slot.Gold;
			GoogleIAB.TestPayNextPurchase();
			play.Do("click BuyGems1", "wait 1");
			Assert.Contains("Thanks! You got " + Constants.shopGemsList[0]["units"] + " gems.", play.Screen);
			Assert.Equal(gems + Constants.shopGemsList[0]["units"], Slot.Gold);
		}
	}

	[Fact]
	public void TooFewGemsOfferTheSmallestGemPackThatCovers()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			play.Do("click Shop", "wait 1");
			int gems = Slot.Gold, coins = Slot.Money;
			play.Do("click BuyCoins2", "wait 1");
			// Nothing is spent or gained. The suggested pack is kept on SingletonInAppManager.
			Assert.Equal(gems, Slot.Gold);
			Assert.Equal(coins, Slot.Money);
			// 25 gems asked, 10 owned: 15 more, which the 20-gem pack covers.
			Assert.Equal(IAPType.Gems1, Singleton<SingletonInAppManager>.Instance.SuggestedIAP);
			Assert.Contains("You need 15 gems. Get 20 gems", play.Screen);
		}
	}

	[Fact]
	public void FreeTabPaysTheLikeOnceAndTheVideoWithinTheDailyLimit()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			play.Do("click Shop", "wait 1", "click FreeTab");
			int gems = Slot.Gold;
			// LikeUs prints the server config's facebookLikeURL and pays the units of
			// shopFreeList[1] once, after which its button is gone.
			string output = play.Printed("click LikeUs", "wait 1");
			Assert.Contains(Singleton<Blackboard>.Instance.config.serverDataSave.facebookLikeURL, output);
			Assert.Equal(gems + Constants.shopFreeList[1]["units"], Slot.Gold);
			Assert.DoesNotContain("[LikeUs]", play.Screen);

			// One watched video pays one gem and counts in ShopVideo.
			play.Do("click WatchVideo", "wait 3");
			Assert.Equal(gems + Constants.shopFreeList[1]["units"] + 1, Slot.Gold);
			Assert.Equal(1, Slot.ShopVideo);
			Assert.Contains("[Yes]", play.Screen);

			Slot.ShopVideo = Singleton<Blackboard>.Instance.config.serverDataSave.videosPerDay;
			// A day-first device keeps the limit on the month/day/year date it stored today.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("en-GB");
			// The culture is restored in finally so that later code sees the previous one.
			try
			{
				Slot.ShopVideoDate = DateTime.Now.ToString("MM/dd/yyyy");
				Assert.False(Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUser());
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
			// In the shop reopened at the limit, WatchVideo is hidden.
			play.Do("click No", "wait 1", "click Close", "wait 1", "click Shop", "wait 1");
			Assert.DoesNotContain("[WatchVideo]", play.Screen);
			// A stored date of yesterday starts a new day: the video is available again and the
			// count goes back to 0.
			Slot.ShopVideoDate = DateTime.Now.AddDays(-1).ToString("MM/dd/yyyy");
			Assert.True(Singleton<SingletonVideoAdsManager>.Instance.IsAvailableByUserInShop());
			Assert.Equal(0, Slot.ShopVideo);
		}
	}

	[Fact]
	public void DailyRewardDoubledByVideoThenNextDayInTheCycle()
	{
		using (var play = new Play())
		{
			play.Do("wait 10");
			Assert.Contains("Current: Today", play.Screen);
			Assert.Equal(0, Slot.LastDailyRewardAchieved);
			int reward = Constants.dailyRewardList[0], coins = Slot.Money;
			// DoubleIt pays the day's coins twice, and the reward list itself is left unchanged.
			play.Do("click DoubleIt", "wait 3", "click GetIt", "wait 1");
			Assert.Equal(coins + 2 * reward, Slot.Money);
			Assert.Equal(reward, Constants.dailyRewardList[0]);

			// The last day taken yesterday: the cycle starts again at the first day, doubled by an ad the library already holds.
			Slot.LastDailyRewardDateString = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
			// Count - 1 is the last day of the cycle.
			Slot.LastDailyRewardAchieved = Constants.dailyRewardList.Count - 1;
			coins = Slot.Money;
			// Both calls come before the waits so that DoubleIt finds the ad ready and the
			// connection known.
			RewardedVideoRequester.Create().Request();
			Singleton<InternetManager>.Instance.CheckInternetConnectionAsync();
			play.Do("wait 3", "click DoubleIt", "wait 3", "click GetIt", "wait 1");
			Assert.Equal(0, Slot.LastDailyRewardAchieved);
			Assert.Equal(coins + 2 * reward, Slot.Money);
		}
	}

	[Fact]
	public void DailyRewardCountsDays()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			Blackboard blackboard = Singleton<Blackboard>.Instance;
			DateTime now = DateTime.Now;
			Slot.LastDailyRewardAchieved = 2;
			// The reward was already taken today in ToMain, so ManageDailyReward returns false.
			Assert.False(blackboard.ManageDailyReward(now));
			Slot.LastDailyRewardDateString = now.AddDays(-1).ToString("dd-MM-yyyy");
			// Yesterday's date gives true, moves the stored date to today and leaves the day index
			// at 2.
			Assert.True(blackboard.ManageDailyReward(now));
			Assert.Equal(2, Slot.LastDailyRewardAchieved);
			Assert.Equal(now.ToString("dd-MM-yyyy"), Slot.LastDailyRewardDateString);
			// Three days ago breaks the run, and the index goes to -1, one before the first day.
			Slot.LastDailyRewardDateString = now.AddDays(-3).ToString("dd-MM-yyyy");
			Assert.True(blackboard.ManageDailyReward(now));
			Assert.Equal(-1, Slot.LastDailyRewardAchieved);
		}
	}

	[Fact]
	public void SettingsAreKeptAndTheLanguageChangesTheTexts()
	{
		string folder;
		using (var play = new Play())
		{
			folder = play.DataFolder;
			play.Do(ToMain);
			// Each of the four toggles starts on, so one click turns it off.
			play.Do("click Settings", "wait 1", "click Sound", "click Music", "click Alerts", "click Recording",
				"click Language", "wait 1", "click French", "wait 1");
			Assert.Contains("Title: Réglages", play.Screen);
			Assert.Contains("Label: FRANÇAIS", play.Screen);
			play.Do("click Back", "wait 2");
			Assert.Contains("LevelName: Débutant", play.Screen);
		}
		// A new Play on the same folder shows what the settings saved.
		using (var play = new Play(folder))
		{
			play.Do("wait 10");
			HeadSoccerUser user = Singleton<Blackboard>.Instance.user;
			Assert.False(user.SoundsEnabled || user.MusicEnabled || user.AlertsEnabled || user.EveryplayEnabled);
			// Music off also leaves the SoundManager muted after the load.
			Assert.True(Singleton<SoundManager>.Instance.muteMusic);
			Assert.Equal("French", user.Language);
			Assert.Contains("LevelName: Débutant", play.Screen);
		}
	}

	[Fact]
	public void RewardedVideosPayTheSkillsAndScoreZones()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			int coins = Slot.Money;
			play.Do("click Friendly", "wait 1", "click Continue", "wait 1", "click Play", "wait 1", "click Video", "wait 3");
			// The first video pays the first friendly award, and Yes on the offer after it pays
			// the same again.
			int reward = (int)Constants.awardsFriendlyList[0];
			Assert.Equal(coins + reward, Slot.Money);
			play.Do("click Yes", "wait 3");
			Assert.Equal(coins + 2 * reward, Slot.Money);

			Blackboard blackboard = Singleton<Blackboard>.Instance;
			// FinalScores(3, 1) sets a 3-1 result before the score menu opens. Its X2Video then
			// pays 140 coins.
			blackboard.FinalScores(3, 1);
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu);
			play.Do("wait 1");
			coins = Slot.Money;
			play.Do("click X2Video", "wait 3");
			Assert.Equal(coins + 140, Slot.Money);
			// Its exit clip hides the button: one video a match.
			Assert.DoesNotContain("[X2Video]", play.Screen);
		}
	}

	[Fact]
	public void SharesPostThroughFacebookAndEveryplayPaysWithinItsLimit()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			Blackboard blackboard = Singleton<Blackboard>.Instance;
			SingletonEngagementManager engagement = Singleton<SingletonEngagementManager>.Instance;
			blackboard.gameMode = Blackboard.GameMode.Friendly;
			blackboard.FinalScores(3, 1);
			// A recording is started and stopped so that there is a video to share.
			engagement.EveryplayStartRecording();
			engagement.EveryplayStopRecording();
			// A level reached since the last save: the score menu opens the level-up popup, whose share posts too.
			Slot.UserLevel = 2;
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu);
			play.Do("wait 1");
			int gems = Slot.Gold;
			string printed = play.Printed("click Share", "wait 1", "click OK", "wait 1", "click Facebook", "wait 1");
			// Two Facebook photo posts, one from the level-up popup and one from the score menu,
			// together pay one gem.
			Assert.Equal(2, printed.Split("FB: POST me/photos sent").Length - 1);
			Assert.Equal(gems + 1, Slot.Gold);

			play.Do("click ShareVideo", "wait 3");
			Assert.Contains("Title: EVERYPLAY", play.Screen);
			play.Do("click Accept", "wait 1");
			Assert.Equal(gems + 2, Slot.Gold);
			Assert.Equal(1, blackboard.user.EveryplayVideosShared);
			// At five shared videos the reward is no longer available.
			blackboard.user.EveryplayVideosShared = 5;
			Assert.False(engagement.IsRewardAvailable());
		}
	}

	[Fact]
	public void SplashInterstitialIsShownAndClosedAndAnalyticsPrinted()
	{
		using (var play = new Play())
		{
			string printed = play.Printed(ToMain);
			Assert.True(Singleton<AdsManager>.Instance.Initialized);
			Assert.Contains("Interstitial displayed", printed);
			Assert.Contains("Interstitial dismissed", printed);
			Assert.Contains("GameAnalytics: NewDesignEvent Start_app", printed);
			Assert.Contains("GameAnalytics: NewResourceEvent Source 100 mainCurrency Reward:Daily00", printed);
		}
	}

	/// <summary>Each new user is put at random in test mode A or B.</summary>
	[Fact]
	public void NewUsersAreSplitBetweenTheTwoTestModes()
	{
		var modes = new HashSet<int>();
		// Stops as soon as both modes have been seen, after at most 20 fresh starts.
		for (int i = 0; i < 20 && modes.Count < 2; i++)
		{
			using (var play = new Play())
			{
				play.Do("wait 3");
				modes.Add(Singleton<Blackboard>.Instance.user.TestABMode);
			}
		}
		Assert.Equal(new HashSet<int> { 0, 1 }, modes);
	}

	/// <summary>An ads start that the library does not answer in time tells its listeners of the timeout.</summary>
	[Fact]
	public void AdsStartNotAnsweredInTimeReportsTheTimeout()
	{
		using (var play = new Play())
		{
			float reported = 0;
			Singleton<AdsManager>.Instance.OnInitTimeoutReached += time => reported = time;
			// A 0.25 s timeout with a 1 s wait after it: the handler receives the timeout value it
			// was given.
			Singleton<AdsManager>.Instance.Init(0.25f);
			play.Do("wait 1");
			Assert.Equal(0.25f, reported);
		}
	}

	[Fact]
	public void RestoringPurchasesReleasesTheInputWhenItsPopupCloses()
	{
		using (var play = new Play())
		{
			play.Do(ToMain);
			// RestorePurchases is then called directly on the settings window's logic. Its popup
			// has no OK button.
			play.Do("click Settings", "wait 1");
			((SettingsGeneral)Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic).RestorePurchases();
			play.Do("wait 1");
			Assert.Contains("Description: Restoring purchases...", play.Screen);
			Assert.DoesNotContain("[OK]", play.Screen);
			// Back closes that popup. The Sound click afterwards must take effect, which shows the
			// input was released.
			Singleton<WindowManager>.Instance.Back();
			play.Do("wait 1", "click Sound");
			Assert.False(Singleton<Blackboard>.Instance.user.SoundsEnabled);
		}
	}
}
