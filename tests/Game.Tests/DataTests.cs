/*
 * Checks the static game data in Constants and the language files against what the modes index
 * into. It also checks that loading the server file keeps the served config when that file is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void ConstantsHoldWhatTheModesIndex()
	{
		Team[] valid = Constants.teams.Where(team => team.IsValid).ToArray();
		Assert.True(valid.Count(team => team.CupSelectable) >= 32);
		Assert.All(valid, team => Assert.Contains("Tex/Stadium/" + team.Stadium, Constants.stadiums));
		// Contains is used rather than equality, so no other team's ID may even hold this one as a
		// part.
		Assert.All(valid, team => Assert.Single(Constants.teams, other => other.ID.Contains(team.ID)));
		Assert.All(valid, team => Assert.NotEmpty(Constants.playersDictionary[team.ID]));
		Assert.All(Constants.playersDictionary.Keys, id => Assert.NotNull(Team.GetTeamByID(id)));
		// The start shows the Blackboard's default players of the first two teams.
		Assert.Contains(Constants.playersDictionary[Constants.teams[0].ID], player => player.Number == 32);
		Assert.Contains(Constants.playersDictionary[Constants.teams[1].ID], player => player.Number == 10);
		Assert.True(Constants.powerUpsDictionary.Count >= 14);
		// Each power-up's id is its list position written in two digits, so the tenth one is 09.
		Assert.All(Constants.powerUpsDictionary, powerUp => Assert.Equal(Constants.powerUpsDictionary.IndexOf(powerUp).ToString("D2"), powerUp["id"]));
		Assert.Equal(0, Constants.userLevelsList[0]);
		// Sorting and removing duplicates must leave the list unchanged, so the level thresholds
		// rise strictly.
		Assert.Equal(Constants.userLevelsList.OrderBy(points => points).Distinct(), Constants.userLevelsList);
		Assert.All(new[] { Constants.awardsFriendlyList, Constants.awardsLeagueList, Constants.awardsTournamentList, Constants.dailyRewardList }, Assert.NotEmpty);
	}

	[Fact]
	public void EveryLanguageFileHoldsEveryKey()
	{
		// Keys are sorted so that each file may list them in any order.
		Func<string, IEnumerable<string>> keys = language => JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>(language).text).Keys.OrderBy(key => key);
		Assert.All(Constants.knownLanguages, language => Assert.Equal(keys("English"), keys(language)));
	}

	[Fact]
	public void LoadServerFileTakesTheServedVersionsAndKeepsTheCachedConfigWhenTheFileIsMissing()
	{
		using (Play play = new Play())
		{
			play.Do("wait 10");
			ServerDataSave served = Blackboard.Instance.config.serverDataSave;
			Assert.Equal(new[] { 1, 30 }, new[] { served.versionNumber, served.localizationVersion });
			// Points the server URL at a file: URI in the data folder that does not exist.
			Blackboard.Instance.serverURL = new Uri(System.IO.Path.Combine(play.DataFolder, "Missing.txt")).AbsoluteUri;
			Blackboard.Instance.StartCoroutine(Blackboard.Instance.LoadServerFile());
			play.Do("wait 1");
			// The same instance as before: the failed load replaced nothing.
			Assert.Same(served, Blackboard.Instance.config.serverDataSave);
		}
	}
}
