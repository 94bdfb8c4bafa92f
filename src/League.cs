using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Utils;

/// <summary>
/// A round-robin league: every stage each team plays once. A standard league plays home and away,
/// a cup group once. Only the fixtures are saved; the table is worked out from the stages played.
/// </summary>
[DataClass("HSLEAGUE", 0, 0)]
public class League : DataContainer
{
	[Data("Active")]
	public bool Active;

	/// <summary>
	/// The stage to play next; it equals Stages.Count once the league is over.
	/// </summary>
	[Data("CurrentStage", 0, 0)]
	public int CurrentStage;

	[Data("PlayerNumber", 0, 0)]
	public int PlayerNumber;

	public Team PlayerTeam;

	[Child("Stages")]
	public List<MatchList> Stages;

	public League()
	{
		this.Stages = new List<MatchList>();
	}

	public League(TypeLeague type, int numTeams, Team playerTeam)
		: this(type, Singleton<Blackboard>.Instance.competitionManager.GetLeagueTeams(numTeams, playerTeam), playerTeam)
	{
		this.PlayerNumber = Singleton<Blackboard>.Instance.userPlayerSelectedID;
	}

	public League(TypeLeague type, List<Team> teams, Team playerTeam) : this()
	{
		this.PlayerTeam = playerTeam;
		this.CreateStages(new List<Team>(teams), type == TypeLeague.Standard);
	}

	[Data("playerID")]
	protected string PlayerTeamID
	{
		get { return this.PlayerTeam != null ? this.PlayerTeam.ID : string.Empty; }
		set { this.PlayerTeam = Team.GetTeamByID(value); }
	}

	/// <summary>
	/// Points by team ID: 3 a win, 1 a draw.
	/// </summary>
	public Dictionary<string, int> Clasification
	{
		get
		{
			Dictionary<string, int> points = new Dictionary<string, int>();
			foreach (KeyValuePair<string, Dictionary<string, int>> row in this.teamDataInTheCurrentLeague)
			{
				points.Add(row.Key, 3 * row.Value["Won"] + row.Value["Draw"]);
			}
			return points;
		}
	}

	/// <summary>
	/// Won, Draw, Lost, Favor (goals scored) and Against by team ID, over the stages played.
	/// </summary>
	public Dictionary<string, Dictionary<string, int>> teamDataInTheCurrentLeague
	{
		get
		{
			Dictionary<string, Dictionary<string, int>> data = new Dictionary<string, Dictionary<string, int>>();
			foreach (Team team in this.Teams())
			{
				data.Add(team.ID, new Dictionary<string, int> { { "Won", 0 }, { "Draw", 0 }, { "Lost", 0 }, { "Favor", 0 }, { "Against", 0 } });
			}
			for (int stage = 0; stage < this.CurrentStage && stage < this.Stages.Count; stage++)
			{
				foreach (Match match in this.Stages[stage])
				{
					AddResult(data[match.Local.ID], match.ScoreLocal, match.ScoreVisitor);
					AddResult(data[match.Visitor.ID], match.ScoreVisitor, match.ScoreLocal);
				}
			}
			return data;
		}
	}

	public MatchList GetStage(int stage)
	{
		return this.Stages[stage];
	}

	/// <summary>
	/// The teams by points, then goal difference, then goals scored.
	/// </summary>
	public List<Team> GetClasificationOrder()
	{
		Dictionary<string, Dictionary<string, int>> data = this.teamDataInTheCurrentLeague;
		Dictionary<string, int> points = this.Clasification;
		return this.Teams()
			.OrderByDescending(t => points[t.ID])
			.ThenByDescending(t => data[t.ID]["Favor"] - data[t.ID]["Against"])
			.ThenByDescending(t => data[t.ID]["Favor"])
			.ToList();
	}

	/// <summary>
	/// The user's match of the current stage, with the user's team as Local; null when the league is
	/// over or the user's team is not in it.
	/// </summary>
	public Match GetNextMatchForUser()
	{
		if (this.CurrentStage >= this.Stages.Count)
			return null;

		foreach (Match match in this.Stages[this.CurrentStage])
		{
			if (match.ContainsTeam(this.PlayerTeam))
			{
				if (match.Visitor.Equals(this.PlayerTeam))
					SwapSides(match);
				return match;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays the current stage: the user's match takes the score of playerMatch, the rest are
	/// simulated. Returns false when there was no stage left to play.
	/// </summary>
	public bool Simulate(Match playerMatch = null)
	{
		if (this.CurrentStage >= this.Stages.Count)
			return false;

		foreach (Match match in this.Stages[this.CurrentStage])
		{
			if (playerMatch != null && match.ContainsTeam(this.PlayerTeam))
			{
				bool sameSides = match.Local.Equals(playerMatch.Local);
				match.ScoreLocal = sameSides ? playerMatch.ScoreLocal : playerMatch.ScoreVisitor;
				match.ScoreVisitor = sameSides ? playerMatch.ScoreVisitor : playerMatch.ScoreLocal;
			}
			else
			{
				match.Simulate(true);
			}
		}
		this.CurrentStage++;
		return true;
	}

	/// <summary>
	/// Every team is in the first stage, so the team list is read from it.
	/// </summary>
	private List<Team> Teams()
	{
		List<Team> teams = new List<Team>();
		if (this.Stages.Count == 0)
			return teams;
		foreach (Match match in this.Stages[0])
		{
			teams.Add(match.Local);
			teams.Add(match.Visitor);
		}
		return teams;
	}

	/// <summary>
	/// The circle method: the first team stays, the others turn one place each stage. The return
	/// legs repeat the first ones with the sides swapped.
	/// </summary>
	private void CreateStages(List<Team> teams, bool homeAndAway)
	{
		int stages = teams.Count - 1;
		for (int stage = 0; stage < stages; stage++)
		{
			MatchList matches = new MatchList(teams.Count / 2);
			for (int i = 0; i < teams.Count / 2; i++)
			{
				Match match = new Match();
				bool turn = i == 0 && stage % 2 == 1;
				match.Local = turn ? teams[teams.Count - 1 - i] : teams[i];
				match.Visitor = turn ? teams[i] : teams[teams.Count - 1 - i];
				matches.Add(match);
			}
			this.Stages.Add(matches);

			Team last = teams[teams.Count - 1];
			teams.RemoveAt(teams.Count - 1);
			teams.Insert(1, last);
		}

		if (!homeAndAway)
			return;

		for (int stage = 0; stage < stages; stage++)
		{
			MatchList matches = new MatchList(teams.Count / 2);
			foreach (Match first in this.Stages[stage])
			{
				matches.Add(new Match { Local = first.Visitor, Visitor = first.Local });
			}
			this.Stages.Add(matches);
		}
	}

	private static void AddResult(Dictionary<string, int> row, int scored, int conceded)
	{
		row["Favor"] += scored;
		row["Against"] += conceded;
		if (scored > conceded)
			row["Won"]++;
		else if (scored < conceded)
			row["Lost"]++;
		else
			row["Draw"]++;
	}

	private static void SwapSides(Match match)
	{
		Team local = match.Local;
		match.Local = match.Visitor;
		match.Visitor = local;
		int score = match.ScoreLocal;
		match.ScoreLocal = match.ScoreVisitor;
		match.ScoreVisitor = score;
	}
}
