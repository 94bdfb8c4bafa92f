/*
 * Drives the player screens: choosing players and kits, buying skills, kits, power-ups and
 * competitions, editing the custom player, and choosing a team while a league is in progress. Each
 * test boots the game in a Play, clicks its way from Main, and checks the slot on the Blackboard
 * and the text Play reports on screen. Purchases are tried first with too few gems, which opens
 * the shop popup and changes nothing, then with enough. One test reopens its data folder in a
 * second Play to see what a restart keeps.
 */
using System.Reflection;
using ElmeNex.Core.Utils;
using Xunit;

public class PlayerTests
{
	static HeadSoccerSlot Slot
	{
		get { return Singleton<Blackboard>.Instance.slot; }
	}

	[Fact]
	public void PlayersAndKitsAreChosenAndALockedKitIsBoughtWithGems()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1", "click Friendly", "wait 1", "click Continue", "wait 1");
			// The first team's default player is CESK 32. Two NextPlayer clicks reach ADRI 1.
			Assert.Contains("Name: CESK 32", play.Screen);
			play.Do("click NextPlayer", "click NextPlayer");
			Assert.Contains("Name: ADRI 1", play.Screen);
			// OpponentKit2 sets EnemyClothes to 1 while the user's Clothes stays 0, so kits are
			// counted from 0.
			play.Do("click PreviousPlayer", "click OpponentKit2");
			Assert.Equal(0, Slot.Clothes);
			Assert.Equal(1, Slot.EnemyClothes);
			play.Do("click NextOpponentPlayer");
			Assert.Contains("Name: DANI 10", play.Screen);
			// GABO 10 must not appear beside the opponent's DANI 10.
			Assert.DoesNotContain("GABO 10", play.Screen);

			// The third kit is locked. Buying it with only 10 gems opens the shop and leaves both
			// the lock and the gems as they were.
			play.Do("click PlayerKit3", "click BuyPlayerKit", "wait 1");
			Assert.Contains("Text: Unlock the third kit", play.Screen);
			play.Do("click Buy", "wait 1");
			Assert.False(Slot.ThirdEquipmentUnlocked);
			Assert.Equal(10, Slot.Gold);
			Assert.Equal(WindowId.ShopPopup, Singleton<WindowManager>.Instance.CurrentPopup.WindowId);

			// 20 gems cover it. After the shop is closed, Buy unlocks the kit, spends all 20 and
			// leaves no popup open.
			Slot.Gold = 20;
			play.Do("click Close", "wait 1", "click Buy", "wait 1");
			Assert.True(Slot.ThirdEquipmentUnlocked);
			Assert.Equal(0, Slot.Gold);
			Assert.Null(Singleton<WindowManager>.Instance.CurrentPopup);
		}
	}

	[Fact]
	public void SkillsBoughtWithCoinsRaiseTheLevelAndTheLevelUpPaysAndUnlocks()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1");
			// With 500 coins, the four skills at their first price take 400, leaving 100, which is
			// short of Power.
			Slot.Money = 500;
			play.Do("click Friendly", "wait 1", "click Continue", "wait 1", "click Play", "wait 1");
			// Each skill shows its Improving text 1.2 s after the click. The further 1.5 s wait
			// comes before the next click.
			foreach (string skill in new[] { "Speed", "Kick", "Jump", "Dash" })
			{
				play.Do("click " + skill, "wait 1.2");
				Assert.Contains("Text: Improving your " + skill.ToUpper(), play.Screen);
				play.Do("wait 1.5");
			}
			Assert.Equal(100, Slot.Money);
			Assert.Contains("Price: 175", play.Screen);

			play.Do("click Power", "wait 1.2");
			Assert.Contains("Coins: 20", play.Screen);
			Assert.Contains("Gems: 1", play.Screen);
			// The Power popup offers the missing coins for a gem. After Exchange and the purchase,
			// the level-up to 2 has paid coins and gems and unlocked the second league and cup.
			play.Do("click Exchange", "wait 0.5", "click Power", "wait 2.7");
			Assert.Equal(1, Slot.PowerLevel);
			Assert.Equal(180, Slot.Money);
			Assert.Equal(2, Slot.UserLevel);
			Assert.Contains("LevelName: Amateur", play.Screen);
			Assert.Equal(14, Slot.Gold);
			Assert.False(Slot.Leagues[1].locked);
			Assert.False(Slot.Tournaments[1].locked);
		}
	}

	[Fact]
	public void TheLastSkillLevelIsTheMaximumAndTheLevelTableEnds()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1");
			// Every skill is set one below the last price index and the user level to the table's
			// length, so one more Speed purchase reaches the top.
			Slot.SpeedLevel = Slot.KickLevel = Slot.JumpLevel = Slot.DashLevel = Slot.PowerLevel = Constants.skillPricesList.Count - 1;
			Slot.UserLevel = Slot.LastLevel = Constants.userLevelsList.Count;
			Slot.Money = 5000;
			play.Do("click Friendly", "wait 1", "click Continue", "wait 1", "click Play", "wait 1", "click Speed", "wait 3");
			// SpeedLevel ends at skillPricesList.Count, one past the last index. That purchase
			// costs the last entry's speed price.
			Assert.Equal(Constants.skillPricesList.Count, Slot.SpeedLevel);
			Assert.Equal(5000 - Constants.skillPricesList[Constants.skillPricesList.Count - 1]["speed"], Slot.Money);
			// At the maximum, the Speed button is gone and SpeedMax stands in its place.
			Assert.Null(GameHost.Find("Speed", typeof(UnityEngine.UI.Button)));
			Assert.NotNull(GameHost.Find("SpeedMax", typeof(UnityEngine.Transform)));
			// UserLevel stays at the table's length and no level-up popup opens.
			Assert.Equal(Constants.userLevelsList.Count, Slot.UserLevel);
			Assert.Null(Singleton<WindowManager>.Instance.CurrentPopup);
		}
	}

	/// <summary>
	/// Starts a match from the pre-match screen and reads PlayerController's private
	/// selectedPowerUp field through reflection. That gives the name of the power-up the player
	/// actually carries in the match.
	/// </summary>
	static string MatchPowerUp(Play play)
	{
		play.Do("click Play", "wait 3", "click Play", "wait 4");
		PlayerController player = (PlayerController)UnityEngine.Object.FindObjectOfType(typeof(PlayerController));
		return (string)typeof(PlayerController).GetField("selectedPowerUp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
	}

	/// <summary>The list's elements are Ice first, the default MediumHeadFire last: one Buy or Select is shown for each that is not selected.</summary>
	[Fact]
	public void ALockedPowerUpIsBoughtWithGemsTheChosenOneIsUsedAndARestartSelectsTheDefault()
	{
		string folder;
		using (var play = new Play())
		{
			folder = play.DataFolder;
			play.Do("wait 8", "click GetIt", "wait 1", "click Friendly", "wait 1", "click Continue", "wait 1", "click ChoosePowerUp", "wait 1");
			Assert.Contains("Name: ICE WALL", play.Screen);
			Assert.Contains("Name: PYRO BLAST", play.Screen);
			// Buy#1 is Ice's button. With 10 gems it opens the shop, and Ice stays locked in
			// PowerupsLocked[0].
			play.Do("click Buy#1", "wait 1");
			Assert.True(Slot.PowerupsLocked[0]);
			Assert.Equal(10, Slot.Gold);
			Assert.Equal(WindowId.ShopPopup, Singleton<WindowManager>.Instance.CurrentPopup.WindowId);

			// 30 gems buy Ice, which becomes the selected entry at once. MediumHeadFire is then
			// the only unselected power-up that is not locked, so Select#1 is its button; after
			// that, Select#1 is Ice's again.
			Slot.Gold = 30;
			play.Do("click Close", "wait 1", "click Buy#1", "wait 1");
			Assert.False(Slot.PowerupsLocked[0]);
			Assert.Equal(0, Slot.Gold);
			Assert.Equal("Ice", Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"]);
			play.Do("click Select#1", "wait 1");
			Assert.Equal("MediumHeadFire", Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"]);
			play.Do("click Select#1", "wait 1", "click Close", "wait 4");
			// Index 0 is Ice, and the match uses it.
			Assert.Equal(0, Slot.SelectedPowerup);
			Assert.Equal("Ice", MatchPowerUp(play));
		}
		// A second Play on the same folder acts as a restart. The selection comes back as 13,
		// MediumHeadFire, not Ice.
		using (var play = new Play(folder))
		{
			play.Do("wait 8", "click GetIt", "wait 1", "click Friendly", "wait 1", "click Continue", "wait 1");
			Assert.Equal(13, Slot.SelectedPowerup);
			Assert.Equal("MediumHeadFire", MatchPowerUp(play));
		}
	}

	/// <summary>A save from before the last power-ups were added shows them locked, and one of them is bought all the same.</summary>
	[Fact]
	public void APowerUpMissingFromTheSaveIsBoughtWithGems()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1", "click Friendly", "wait 1", "click Continue", "wait 1");
			// Clearing PowerupsLocked leaves no entry for any power-up. Buy#1 must still work and
			// record index 0 as unlocked.
			Slot.PowerupsLocked.Clear();
			Slot.Gold = 30;
			play.Do("click ChoosePowerUp", "wait 1", "click Buy#1", "wait 1");
			Assert.False(Slot.PowerupsLocked[0]);
			Assert.Equal(0, Slot.Gold);
		}
	}

	[Fact]
	public void TheEditedPlayerIsSavedAndLeadsHisTeam()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1");
			// MAL is set before editing so the saved player joins that team's squad.
			Slot.CustomPlayer.TeamId = "MAL";
			play.Do("click Editor", "wait 1", "click Skin", "click M_HeadN_1", "click Head", "click M_HeadR_1",
				"click Hair", "click Hair_Rap_1_HR", "click Eyes", "click Eyes_2_Normal_N", "click Nose", "click Nose_3",
				"click Mouth", "click Mouth_Normal_2", "click Beard", "click Beard_1_HR", "type Name bob", "click Save", "wait 1");
			PlayerObject custom = Slot.CustomPlayer;
			Assert.Equal("Main", Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString());
			// The typed name bob is stored as BOB.
			Assert.Equal(new[] { "BOB", "M", "M_HeadR_1", "Hair_Rap_1_HR", "Eyes_2_Normal_N", "Nose_3", "Mouth_Normal_2", "Beard_1_HR" },
				new[] { custom.NickName, custom.SkinColor, custom.Head, custom.Hair, custom.Eyes, custom.Nose, custom.Mouth, custom.Beard });

			// A second edit replaces the player rather than adding one: the squad's first player
			// is now TOM, and only one player carries CustomPlayerID.
			play.Do("click Editor", "wait 1", "type Name tom", "click Save", "wait 1");
			Assert.Equal("TOM", Constants.playersDictionary["MAL"][0].NickName);
			Assert.Single(Constants.playersDictionary["MAL"], player => player.Number == Constants.CustomPlayerID);
			// That entry is removed from MAL's squad and the team index set to 0 before the
			// challenge runs. Printed gives the output of the steps it runs, which is checked for
			// the exception name.
			Constants.playersDictionary["MAL"].RemoveAt(0);
			Slot.PlayerTeamIndex = 0;
			Assert.DoesNotContain("KeyNotFoundException", play.Printed("click TeamChallenge", "wait 1", "click OK", "wait 1", "click Austria", "wait 1"));
			Assert.Contains("Name: TOM", play.Screen);
		}
	}

	/// <summary>A league in progress keeps its team when another is chosen: the players go on in its squad, and a player no longer in it is replaced and reported.</summary>
	[Fact]
	public void TheTeamOfALeagueInProgressStaysAndItsPlayersAreChosen()
	{
		using (var play = new Play())
		{
			play.Do("wait 8", "click GetIt", "wait 1", "click League", "wait 1", "click Competition(Clone)#1", "wait 1",
				"click NextPlayer", "click Next", "wait 1", "click Back", "wait 1", "click NextTeam", "wait 1", "click NextPlayer");
			// After NextTeam and NextPlayer, the team shown stays ALBANIA and the player is CESK
			// 32, whose number the league stores.
			Assert.Contains("TeamName: ALBANIA", play.Screen);
			Assert.Contains("PlayerName: CESK 32", play.Screen);
			Assert.Equal(32, Slot.CurrentLeague.PlayerNumber);

			// 99 names no player in the squad, so the next NextTeam replaces it and opens an
			// InfoPopup to report the change.
			Slot.CurrentLeague.PlayerNumber = 99;
			play.Do("click NextTeam", "wait 1");
			Assert.NotEqual(99, Slot.CurrentLeague.PlayerNumber);
			Assert.Equal(WindowId.InfoPopup, Singleton<WindowManager>.Instance.CurrentPopup.WindowId);
		}
	}

	[Fact]
	public void ALockedCompetitionIsUnlockedForTheGemsOfTheLevelsItIsAhead()
	{
		using (var play = new Play())
		{
			// At user level 1, the third league is two levels ahead and costs 20 gems, more than
			// the 10 owned. Buy therefore opens the shop and the league stays locked.
			play.Do("wait 8", "click GetIt", "wait 1", "click League", "wait 1", "click Competition(Clone)#3", "wait 1");
			Assert.Contains("Price: 20", play.Screen);
			play.Do("click Buy", "wait 1");
			Assert.Equal(WindowId.ShopPopup, Singleton<WindowManager>.Instance.CurrentPopup.WindowId);
			Assert.True(Slot.Leagues[2].locked);
			Assert.Equal(10, Slot.Gold);

			// The two Close clicks shut the shop and the unlock popup. The second league is one
			// level ahead and costs the 10 gems owned.
			play.Do("click Close", "click Close", "wait 1", "click Competition(Clone)#2", "wait 1");
			Assert.Contains("Message: Unlock League 2 now?", play.Screen);
			play.Do("click Buy", "wait 1");
			Assert.False(Slot.Leagues[1].locked);
			Assert.Equal(0, Slot.Gold);
			// Splitting on the label gives one more piece than there are occurrences, so seven
			// LOCKED labels remain.
			Assert.Equal(7, play.Screen.Split("Lock: LOCKED").Length - 1);
		}
	}
}
