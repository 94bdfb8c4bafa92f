using ElmeNex.Core.Utils;
using System;
using System.Linq;

/// <summary>
/// Team.
/// </summary>
public class Team
{
	public string ID;
	public string Name;
	public float WeightForLeague;
	public float WeightForTournament;
	public float Quality;
	public int MaxEquipation;
	public string Powerup;
	public string Stadium;
	public string StadiumNickname;
	public bool IsValid;
	public bool FriendlySelectable;
	public bool CupSelectable;
	public bool LeagueSelectable;
	public float Rating;

	/// <summary>
	/// Two teams are equal when their IDs match, so Contains and IndexOf on team lists compare by
	/// ID rather than by reference.
	/// </summary>
	public override bool Equals( object obj)
	{
		Team other = obj as Team;
		return other != null && this.ID == other.ID;
	}

	public override int GetHashCode()
	{
		// The hash parses ID as a base-10 integer, so every ID placed in a hashed collection must
		// be numeric or this throws.
		return Convert.ToInt32(this.ID);
	}

	/// <summary>
	/// Teams groups based in their quality.
	/// </summary>
	public enum TeamGroup
	{
		GroupA,
		GroupB,
		GroupC,
		GroupD,
		GroupE,
		GroupF,
		GroupG,
		GroupH
	}
	
	/// <summary>
	/// Gets group based in team's quality.
	/// </summary>
	/// <returns>The quality.</returns>
	public TeamGroup GroupQuality()
	{
		// Qualities below 0.2 fall through every branch and keep GroupH, the lowest bucket.
		TeamGroup group = TeamGroup.GroupH;
		if( this.Quality >= 1f)
			group = TeamGroup.GroupA;
		else if( this.Quality >= 0.8f)
			group = TeamGroup.GroupB;
		else if( this.Quality >= 0.7f)
			group = TeamGroup.GroupC;
		else if( this.Quality >= 0.6f)
			group = TeamGroup.GroupD;
		else if( this.Quality >= 0.5f)
			group = TeamGroup.GroupE;
		else if( this.Quality >= 0.4f)
			group = TeamGroup.GroupF;
		else if( this.Quality >= 0.3f)
			group = TeamGroup.GroupG;
		else if( this.Quality >= 0.2f)
			group = TeamGroup.GroupH;
		
		return group;
	}

	/// <summary>
	/// Gets the team by I.
	/// </summary>
	/// <returns>The team by I.</returns>
	/// <param name="ID">I.</param>
	public static Team GetTeamByID(string ID)
	{
		if(string.IsNullOrEmpty(ID))
			return null;
		
		// Returns null when no team has this ID; saved tournaments restore their teams through
		// here.
		return Constants.teams.Where(t => t.ID.Equals(ID)).FirstOrDefault();
	}

	/// <summary>
	/// Gets the team by name.
	/// </summary>
	/// <returns>The team by name.</returns>
	/// <param name="Name">Name.</param>
	public static Team GetTeamByName(string Name)
	{
		if(string.IsNullOrEmpty(Name))
			return null;
		
		return Constants.teams.Where(t => t.Name.Equals(Name)).FirstOrDefault();
	}

	/// <summary>
	/// Gets the team with stadium.
	/// </summary>
	/// <returns>The team with stadium.</returns>
	/// <param name="stadium">Stadium.</param>
	public static Team GetTeamWithStadium( string stadium)
	{
		// Unlike the other lookups, First throws when no team uses the stadium.
		return Constants.teams.Where( t => t.Stadium.Equals( stadium)).First();
	}

}
