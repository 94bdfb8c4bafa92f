using ElmeNex.Core.Utils;
using Xunit;

public class FriendlyTests
{
	/// <summary>At level 1 a friendly pays Awards-Match-Friendly[0] = 100 times 1, 0.5 or 0 by result, plus the goals tier reached (1 goal 10); MatchTests covers a win.</summary>
	[Theory]
	[InlineData(1u, 1u, "DRAW", 60)]
	[InlineData(0u, 2u, "YOU LOSE", 0)]
	public void TheScoreMenuPaysTheAwardOfTheResult(uint user, uint cpu, string result, int coins)
	{
		using (var play = new Play())
		{
			play.Do("wait 10");
			Blackboard blackboard = Singleton<Blackboard>.Instance;
			int money = blackboard.slot.Money;
			blackboard.gameMode = Blackboard.GameMode.Friendly;
			blackboard.FinalScores(user, cpu);
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ScoreMenu);
			play.Do("wait 1");

			Assert.Contains("Result: " + result, play.Screen);
			Assert.Contains("TotalReward: " + coins, play.Screen);
			Assert.Equal(money + coins, blackboard.slot.Money);
		}
	}
}
