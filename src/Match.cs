using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using UnityEngine;

/// <summary>
/// One fixture of a competition. Teams are saved as their IDs; a negative score means the match is
/// not played yet.
/// </summary>
[DataClass("HSMATCH", 0, 0)]
public class Match : DataContainer
{
	private const float BaseGoals = 2.5f;

	public Team Local;
	public Team Visitor;

	[Data("ScoreLocal", 0, -1)]
	public int ScoreLocal = -1;

	[Data("ScoreVisitor", 0, -1)]
	public int ScoreVisitor = -1;

	[Data("localID")]
	protected string LocalID
	{
		get { return this.Local != null ? this.Local.ID : string.Empty; }
		set { this.Local = Team.GetTeamByID(value); }
	}

	[Data("visitorID")]
	protected string VisitorID
	{
		get { return this.Visitor != null ? this.Visitor.ID : string.Empty; }
		set { this.Visitor = Team.GetTeamByID(value); }
	}

	/// <summary>
	/// The ID of the team with more goals; empty for a draw or a match not played.
	/// </summary>
	public string Winner
	{
		get
		{
			if (this.ScoreLocal > this.ScoreVisitor)
				return this.Local.ID;
			if (this.ScoreVisitor > this.ScoreLocal)
				return this.Visitor.ID;
			return string.Empty;
		}
	}

	public bool ContainsTeam(Team team)
	{
		return team.Equals(this.Local) || team.Equals(this.Visitor);
	}

	/// <summary>
	/// Plays the match out by the teams' quality. Without allowDraw (knock-out) a tie is settled by
	/// a golden goal.
	/// </summary>
	public void Simulate(bool allowDraw = false)
	{
		float edge = this.Local.Quality - this.Visitor.Quality;
		this.ScoreLocal = Goals(BaseGoals + 2f * edge);
		this.ScoreVisitor = Goals(BaseGoals - 2f * edge);

		if (!allowDraw && this.ScoreLocal == this.ScoreVisitor)
		{
			float total = this.Local.Quality + this.Visitor.Quality;
			if (Random.value * total < this.Local.Quality || total <= 0f)
				this.ScoreLocal++;
			else
				this.ScoreVisitor++;
		}
	}

	public override string ToString()
	{
		return string.Format("{0} {1} - {2} {3}", this.LocalID, this.ScoreLocal, this.ScoreVisitor, this.VisitorID);
	}

	/// <summary>
	/// A Poisson draw of goals around the expected number.
	/// </summary>
	private static int Goals(float expected)
	{
		double limit = System.Math.Exp(-System.Math.Clamp(expected, 0.3f, 5f));
		double p = Random.value;
		int goals = 0;
		while (p > limit)
		{
			p *= Random.value;
			goals++;
		}
		return goals;
	}
}
