/*
 * Cycles the player's or the opponent's team choice through the teams the current game mode
 * allows, and writes the result back to the Blackboard. Start moves a disallowed stored choice
 * onto the first allowed team, and Action steps forward or back with wraparound. The stored values
 * are positions in Constants.teams, not in the filtered list.
 */
using System;
using ElmeNex.Core.Utils;
using System.Linq;
using System.Collections.Generic;

public class InputSelectTeam : GUIInput {

	public bool opponent;
	public bool next;

	void Start () {
		CorrectSelection (FilterSelector ());
	}

	public override void Action() {
		TeamSelector (FilterSelector ());
	}

	/// <summary>
	/// Survival uses the same rule as Friendly; any other mode throws, so each mode in use needs a
	/// case here.
	/// </summary>
	static private Func<Team,bool> FilterSelector() {
		Func<Team,bool> filter = (team) => team.IsValid;
		switch(Singleton<Blackboard>.Instance.gameMode) {
		case Blackboard.GameMode.Friendly:
			filter = (team) => team.IsValid && team.FriendlySelectable;
			break;
		case Blackboard.GameMode.Survival:
			filter = (team) => team.IsValid && team.FriendlySelectable;
			break;
		case Blackboard.GameMode.League:
			filter = (team) => team.IsValid && team.LeagueSelectable;
			break;
		case Blackboard.GameMode.Tournament:
			filter = (team) => team.IsValid && team.CupSelectable;
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		return filter;
	}

	void TeamSelector (Func<Team,bool> predicate) {
		int teamIndex = opponent ? Singleton<Blackboard>.Instance.IndexOpponent : Singleton<Blackboard>.Instance.IndexTeam;
		int sublistIndex;
		List<Team> allTeams = Constants.teams.ToList ();
		List<Team> allowedTeams = Constants.teams.Where (predicate).ToList();
		// A current team that the filter rejects counts as position 0, so with three allowed teams
		// next picks position 1 and previous picks position 2.
		if (allowedTeams.Contains (allTeams [teamIndex]))
			sublistIndex = allowedTeams.IndexOf (allTeams [teamIndex]);
		else
			sublistIndex = 0;

		if (next) {
			sublistIndex++;
			if (sublistIndex >= allowedTeams.Count)
				sublistIndex = 0;
		} else {
			sublistIndex--;
			if (sublistIndex < 0)
				sublistIndex = allowedTeams.Count - 1;
		}
		// Convert the filtered position back to its index in the full team list, which is the form
		// the Blackboard stores.
		teamIndex = allTeams.IndexOf (allowedTeams [sublistIndex]);

		if (opponent)
			Singleton<Blackboard>.Instance.IndexOpponent = teamIndex;
		else
			Singleton<Blackboard>.Instance.IndexTeam = teamIndex;
	}

	void CorrectSelection(Func<Team,bool> predicate) {
		int teamIndex = opponent ? Singleton<Blackboard>.Instance.IndexOpponent : Singleton<Blackboard>.Instance.IndexTeam;

		List<Team> allTeams = Constants.teams.ToList ();
		List<Team> allowedTeams = Constants.teams.Where (predicate).ToList ();

		int sublistIndex;
		if (allowedTeams.Contains (allTeams [teamIndex]))
			sublistIndex = allowedTeams.IndexOf (allTeams [teamIndex]);
		else
			sublistIndex = 0;

		// If no team passes the filter, this lookup at position 0 throws.
		teamIndex = allTeams.IndexOf (allowedTeams[sublistIndex]);

		if (opponent)
			Singleton<Blackboard>.Instance.IndexOpponent = teamIndex;
		else
			Singleton<Blackboard>.Instance.IndexTeam = teamIndex;
	}
}
