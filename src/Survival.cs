using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

/// <summary>
/// A survival run: match after match against ever stronger rivals until the first defeat. Round
/// counts the wins in a row.
/// </summary>
[DataClass("HSSURVIVAL", 0, 0)]
public class Survival : DataContainer
{
	[Data("Active")]
	public bool Active;

	[Data("Round", 0, 0)]
	public int Round;

	public Team PlayerTeam;

	public Survival()
	{
	}

	public Survival(Team playerTeam)
	{
		this.PlayerTeam = playerTeam;
		this.Active = true;
	}

	[Data("playerID")]
	protected string PlayerTeamID
	{
		get { return this.PlayerTeam != null ? this.PlayerTeam.ID : string.Empty; }
		set { this.PlayerTeam = Team.GetTeamByID(value); }
	}

	/// <summary>
	/// The user's team against a new rival each round: the weakest at round 0, then ever stronger
	/// ones, the strongest once all have been met.
	/// </summary>
	public Match GetNewMatch()
	{
		List<Team> rivals = Constants.teams
			.Where(t => t.IsValid && !t.Equals(this.PlayerTeam))
			.OrderBy(t => t.Quality)
			.ToList();

		Match match = new Match();
		match.Local = this.PlayerTeam;
		match.Visitor = rivals[System.Math.Min(this.Round, rivals.Count - 1)];
		return match;
	}
}
