/*
 * Checks what a lost Survival match offers: a video or two gems to play again, and the retry popup
 * closing by itself once its spinner times out. Lost brings each test to that popup, and the tests
 * read the live match through the GameManager singleton.
 */
using ElmeNex.Core.Utils;
using Xunit;

public class MediaTests
{
	static GameManager Match
	{
		get { return Singleton<GameManager>.Instance; }
	}

	static HeadSoccerSlot Slot
	{
		get { return Singleton<Blackboard>.Instance.slot; }
	}

	/// <summary>From the start, a Survival round that the CPU leads when the clock runs out: the retry popup is up.</summary>
	static Play Lost()
	{
		// Lost returns the Play undisposed. Callers own it and put it in a using block.
		Play play = new Play();
		play.Do("wait 10", "click GetIt", "wait 1", "click Survival", "wait 1", "click Next", "wait 1", "click Play", "wait 3", "click Play", "wait 4");
		Play.HoldCPU();
		play.Do("wait 4");
		Match.ScoreGoal(GameManager.Players.CPU);
		Match.timeLeft = 1;
		play.Do("wait 5");
		Assert.Contains("[Video]", play.Screen);
		return play;
	}

	[Fact]
	public void TheVideoAfterALossPlaysTheMatchAgain()
	{
		using (Play play = Lost())
		{
			play.Do("click Video", "wait 5");
			Assert.Equal(GameManager.Game.Running, Match.gameState);
			Assert.Contains("RightScore: 0", play.Screen);
			// More than 55 seconds left shows the clock was reset, not just resumed from the 1
			// second left.
			Assert.True(Match.timeLeft > 55);
		}
	}

	[Fact]
	public void TwoGemsPlayAgainAndTooFewOfferGemsWhoseFailedPurchaseFreesTheNext()
	{
		using (Play play = Lost())
		{
			Slot.Gold = 1;
			play.Do("click Pay", "wait 1");
			// One gem owned against the two asked, so the popup offers the one that is missing.
			Assert.Contains("You need 1 gems", play.Screen);
			play.Do("click Yes", "wait 1");
			Assert.Equal(1, Slot.Gold);
			Assert.False(Singleton<SingletonInAppManager>.Instance.GuiPurchasing);

			Slot.Gold = 2;
			play.Do("click Pay", "wait 4");
			Assert.Equal(0, Slot.Gold);
			Assert.Equal(GameManager.Game.Running, Match.gameState);
			Assert.Contains("RightScore: 0", play.Screen);
		}
	}

	[Fact]
	public void TheRetryPopupClosesWhenItsSpinnerEndsAndTheLossStands()
	{
		using (Play play = Lost())
		{
			// One second before VideoRequestTimeout the popup is still up. Two more seconds take
			// the wait past the timeout.
			play.Do("wait " + (Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout - 1));
			Assert.Contains("[Video]", play.Screen);
			play.Do("wait 2");
			Assert.DoesNotContain("[Video]", play.Screen);
			Assert.Equal(GameManager.Game.Over, Match.gameState);
			// The CPU's single goal stands.
			Assert.Equal(1u, Match.cpuScore);
		}
	}
}
