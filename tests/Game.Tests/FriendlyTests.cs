using ElmeNex.Core.Utils;
using System.Text.RegularExpressions;
using Xunit;

public class FriendlyTests
{
	/// <summary>The friendly from the start: both teams chosen, the match left to the end of its clock, the score menu's coins in the slot and in the save.</summary>
	[Fact]
	public void AFriendlyFromTheStartPaysItsCoinsAndSavesThem()
	{
		string folder;
		int money;
		using (var play = new Play())
		{
			folder = play.DataFolder;
			play.Do("wait 8", "click Friendly", "click NextTeam", "click NextOpponent");
			Assert.Contains("Name: AUSTRIA", play.Screen);
			Assert.Contains("Name: BELGIUM", play.Screen);
			play.Do("click Continue", "click Play", "wait 2.1");
			HeadSoccerSlot slot = Singleton<Blackboard>.Instance.slot;
			int gold = slot.Gold;
			money = slot.Money;
			play.Do("click Play", "wait 70");

			Assert.Contains("== ScoreMenu ==", play.Output);
			var total = Regex.Match(play.Screen, "TotalReward: (\\d+)");
			Assert.True(total.Success);
			money += int.Parse(total.Groups[1].Value);
			Assert.Equal(money, slot.Money);
			Assert.Equal(gold, slot.Gold);
			play.Do("wait 4");
		}
		using (var play = new Play(folder))
		{
			play.Do("wait 8");
			Assert.Equal(money, Singleton<Blackboard>.Instance.slot.Money);
		}
	}

	/// <summary>At level 1 a friendly pays Awards-Match-Friendly[0] = 100 times 1, 0.5 or 0 by result, plus the goals tier reached (1 goal 10, 3 goals 40).</summary>
	[Theory]
	[InlineData(3u, 1u, "YOU WIN", 140)]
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
