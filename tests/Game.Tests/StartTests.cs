/*
 * Runs the game without a display through Play sessions that take text commands such as "wait" and
 * "click", then checks the printed output, the screen text and singleton state. Each test disposes
 * its session at the end of its using block, and the save test passes the first session's data
 * folder to a second one.
 */
using ElmeNex.Core.Utils;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsSplashThenMainWithLevelCoinsGemsAndModes()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10");
			// The splash header must be printed before the Main header.
			Assert.True(play.Output.IndexOf("== Splash ==") < play.Output.IndexOf("== Main"));
			Assert.Equal(AdsManager.States.Idle, Singleton<AdsManager>.Instance.AdsManagerState);
			Assert.Equal("English", Localization.language);
			foreach (string shown in new[] { "Level: 1", "LevelName: Newbie", "Coins: 500", "Gems: 10", "[Friendly]", "[Survival]", "[League]", "[Tournament]", "[TeamChallenge]", "[Editor]", "[Settings]", "[Shop]" })
			{
				Assert.Contains(shown, play.Screen);
			}
		}
	}

	/// <summary>The daily reward popup over Main takes the touches until it is claimed.</summary>
	[Fact]
	public void ModeButtonSetsTheModeAndOpensItsFirstWindow()
	{
		using (Play play = new Play())
		{
			// The click reaches no Survival button because the daily reward popup still covers
			// Main.
			Assert.Contains("nothing to Button named Survival", play.Do("wait 10", "click Survival", "wait 1"));
			Assert.Equal(WindowId.DailyRewardPopup, Singleton<WindowManager>.Instance.CurrentPopup.WindowId);
			// Claiming the reward closes the popup, so the second Survival click gets through.
			play.Do("click GetIt", "wait 1", "click Survival", "wait 1");
			Assert.Equal(Blackboard.GameMode.Survival, Blackboard.Instance.gameMode);
			Assert.Equal(WindowId.TeamAndPlayerSelection, Singleton<WindowManager>.Instance.CurrentWindow.WindowId);
		}
	}

	[Fact]
	public void LoaderSceneGoesOnToTheMenuScene()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10");
			SceneManager.LoadScene("Loader Scene");
			play.Do("wait 1");
			Assert.Equal("Menu Scene", SceneManager.GetActiveScene().name);
		}
	}

	/// <summary>A second start reads the first one's save: its coins, and a no-ads user's splash and match that ask for no interstitial.</summary>
	[Fact]
	public void SecondStartLoadsTheSaveOfTheFirst()
	{
		string folder;
		using (Play first = new Play())
		{
			first.Do("wait 10");
			Blackboard.Instance.slot.Money = 1234;
			Blackboard.Instance.slot.NoAds = true;
			Blackboard.Instance.Save();
			// The folder outlives the disposed first session so that the second can load its save.
			folder = first.DataFolder;
		}
		using (Play second = new Play(folder))
		{
			second.Do("wait 10");
			Assert.Contains("Coins: 1,234", second.Screen);
			// With NoAds saved, ads stay NotInitialized rather than reaching Idle as on a fresh
			// start.
			Assert.Equal(AdsManager.States.NotInitialized, Singleton<AdsManager>.Instance.AdsManagerState);
			second.Do("click GetIt", "wait 1", "click Friendly", "wait 2", "click Continue", "wait 2", "click Play", "wait 3", "click Play", "wait 5");
			// Setting one second left ends the match during the following eight-second wait, where
			// an interstitial request would print.
			Singleton<GameManager>.Instance.timeLeft = 1;
			Assert.DoesNotContain("AdsLib not initialized", second.Printed("wait 8"));
		}
	}
}
