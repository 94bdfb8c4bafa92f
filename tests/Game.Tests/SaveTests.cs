/*
 * Checks saving and loading of the slot. One Play sets coins, gems, skills and a league with a
 * played match, then saves through GameApp; a second Play on the same folder must load all of
 * them. With no save, or with its .dat files overwritten, a new game must fall back to the slot's
 * defaults.
 */
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using Xunit;

public class SaveTests
{
	/// <summary>Saves, through GameApp, a slot with coins, gems, skills and a league in progress; answers the save folder.</summary>
	private static string SaveASlot(out Dictionary<string, int> table)
	{
		using (Play play = new Play())
		{
			play.Do("wait 10");
			HeadSoccerSlot slot = Blackboard.Instance.slot;
			slot.Money = 777;
			slot.Gold = 33;
			slot.SpeedLevel = 3;
			slot.PowerLevel = 2;
			// Creates a league with 4 and the first team. The user's first match is won 2-1, and
			// SimulateLeague must return true for it.
			Blackboard.Instance.competitionManager.CreateLeague(4, Constants.teams[0]);
			Match match = slot.CurrentLeague.GetNextMatchForUser();
			match.ScoreLocal = 2;
			match.ScoreVisitor = 1;
			Assert.True(Blackboard.Instance.competitionManager.SimulateLeague(match));
			// The table is kept to compare after loading. The 2-1 win gives the first team 3
			// points.
			table = slot.CurrentLeague.Clasification;
			Singleton<GameApp>.Instance.RequestSaveGame();
			// The folder is returned and the Play is disposed as the using block ends.
			return play.DataFolder;
		}
	}

	[Fact]
	public void SlotSavedThroughGameAppIsLoadedByANewGameApp()
	{
		Dictionary<string, int> table;
		using (Play play = new Play(SaveASlot(out table)))
		{
			play.Do("wait 1");
			HeadSoccerSlot slot = Blackboard.Instance.slot;
			Assert.Equal(new[] { 777, 33, 3, 2 }, new[] { slot.Money, slot.Gold, slot.SpeedLevel, slot.PowerLevel });
			Assert.True(slot.CurrentLeague.Active);
			Assert.Equal(1, slot.CurrentLeague.CurrentStage);
			Assert.Equal(Constants.teams[0].ID, slot.CurrentLeague.PlayerTeam.ID);
			Assert.Equal(3, slot.CurrentLeague.Clasification[Constants.teams[0].ID]);
			Assert.Equal(table, slot.CurrentLeague.Clasification);
		}
	}

	/// <summary>No save, or a damaged one: the game starts anew with the slot's own defaults.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WithoutAReadableSaveTheSlotHasItsDefaults(bool damaged)
	{
		string folder = null;
		if (damaged)
		{
			Dictionary<string, int> table;
			folder = SaveASlot(out table);
			foreach (string file in Directory.GetFiles(folder, "*.dat"))
			{
				// Every .dat file is overwritten with text that is not a save.
				File.WriteAllText(file, "damaged");
			}
		}
		using (Play play = new Play(folder))
		{
			play.Do("wait 1");
			HeadSoccerSlot slot = Blackboard.Instance.slot;
			// The defaults are 500 coins, 10 gems, level 1 and speed 0, the same values the other
			// tests start from.
			Assert.Equal(new[] { 500, 10, 1, 0 }, new[] { slot.Money, slot.Gold, slot.UserLevel, slot.SpeedLevel });
			Assert.False(slot.CurrentLeague != null && slot.CurrentLeague.Active);
			Assert.NotEmpty(slot.Leagues);
		}
	}
}
