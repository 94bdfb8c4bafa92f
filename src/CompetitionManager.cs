/*
 * Runs the league, tournament and survival modes by keeping each current competition and its match
 * on Blackboard.Instance.slot. Create builds a competition. GetNew...Match takes the user's next
 * match and writes the positions of its Local and Visitor teams in Constants.teams to
 * Blackboard.IndexTeam and IndexOpponent. Simulate advances the competition and raises the
 * matching event. Create must come first for each mode, since the other calls dereference the
 * stored competition, and the team pickers fill lists from Constants.teams in shuffled order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;

public class CompetitionManager
{
    public bool SimulatingTheWholeLeague;
    public event Action OnLeagueSimulated;
    public event Action OnTournamentSimulated;

    public CompetitionManager()
    {
    }

    /// <summary>
    /// Overwrites the slot's previous league. The player team goes to the League constructor and is
    /// then also assigned to PlayerTeam, and the new league is marked active before the analytics
    /// call.
    /// </summary>
    public void CreateLeague(int numTeams, Team playerTeam=null)
    {
		Blackboard.Instance.slot.CurrentLeague = new League(TypeLeague.Standard, numTeams, playerTeam);
        Blackboard.Instance.slot.CurrentLeague.PlayerTeam = playerTeam;
        Blackboard.Instance.slot.CurrentLeague.Active = true;

        SingletonAnalyticsManager.Instance.DesignNewLeagueStarted();
    }

    /// <summary>
    /// The returned match is not stored, and only its team indices reach the Blackboard.
    /// Array.IndexOf gives -1 for a team that is not in Constants.teams.
    /// </summary>
    public void GetNewLeagueMatch(League league)
    {
        Match match = league.GetNextMatchForUser();
        Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, match.Local);
        Blackboard.Instance.IndexOpponent = Array.IndexOf(Constants.teams, match.Visitor);
    }

	/// <summary>
	/// When the league is inactive this returns false, with no simulation and no OnLeagueSimulated.
	/// Otherwise it returns what League.Simulate reports, with playerMatch passed through, null by
	/// default.
	/// </summary>
	public bool SimulateLeague(Match playerMatch=null) 
	{ 
        if (!Blackboard.Instance.slot.CurrentLeague.Active)
			return false;

        bool IsLocalWinner = Blackboard.Instance.slot.CurrentLeague.Simulate(playerMatch);

        // Raised only when a handler has subscribed, as OnTournamentSimulated is.
        if (OnLeagueSimulated != null)
        {
            OnLeagueSimulated();
        }

        return IsLocalWinner;
    }

    /// <summary>
    /// Only the pending-prize flag and Active change. The league object stays in the slot, so later
    /// SimulateLeague calls return false.
    /// </summary>
    public void DeleteLeague()
    {
        Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived = false;
        Blackboard.Instance.slot.CurrentLeague.Active = false;
        
    }

    public void CreateTournament(TournamentType type, Team playerTeam=null)
    {
        Blackboard.Instance.slot.CurrentTournament = new Tournament(type, playerTeam);
        Blackboard.Instance.slot.CurrentTournament.Active = true;
        SingletonAnalyticsManager.Instance.DesignNewCupStarted();
    }

    public void GetNewTournamentMatch()
    {
        // Unlike the league version, the match is also kept in CurrentTournamentMatch.
        Blackboard.Instance.slot.CurrentTournamentMatch = Blackboard.Instance.slot.CurrentTournament.GetNextMatchForUser();
        Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentTournamentMatch.Local);
        Blackboard.Instance.IndexOpponent = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentTournamentMatch.Visitor);
    }

    /// <summary>
    /// Unlike SimulateLeague, the event and the log entry happen even when the tournament is
    /// inactive and nothing was simulated. Nothing is returned.
    /// </summary>
    public void SimulateTournament(Match playerMatch=null)
    {
        if (Blackboard.Instance.slot.CurrentTournament.Active)
            Blackboard.Instance.slot.CurrentTournament.Simulate(playerMatch);

        if(OnTournamentSimulated != null)
        {
            OnTournamentSimulated.Invoke();
        }

        Debugger.LogDebug("Tournament simulation completed.");
    }

    public void DeleteTournament()
    {
        // The tournament object stays in the slot, and only the prize flag and Active change.
        Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived = false;
        Blackboard.Instance.slot.CurrentTournament.Active = false;
    }

    // SURVIVAL MODE METHODS

    public void CreateSurvival(Team playerTeam)
    {
        // Replaces any previous survival run. Unlike leagues and tournaments, nothing is marked
        // active.
        Blackboard.Instance.slot.CurrentSurvival = new Survival(playerTeam);
    }

    public void GetNewSurvivalMatch()
    {
        // Uses Survival.GetNewMatch and stores the match before deriving the team indices, as the
        // tournament path does.
        Blackboard.Instance.slot.CurrentSurvivalMatch = Blackboard.Instance.slot.CurrentSurvival.GetNewMatch();
        Blackboard.Instance.IndexTeam = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentSurvivalMatch.Local);
        Blackboard.Instance.IndexOpponent = Array.IndexOf(Constants.teams, Blackboard.Instance.slot.CurrentSurvivalMatch.Visitor);
    }

    /// <summary>
    /// Walks the shuffled list, wrapping back to index 0, and adds each IsValid team not yet
    /// present, after the player team if one is given. The loop ends only once numTeams teams are
    /// collected, so numTeams must not exceed the player team plus the distinct valid teams.
    /// Because the check follows the body, one team is examined even when the list is already full.
    /// With a player team and numTeams 1, a valid first team other than the player makes the result
    /// 2 long.
    /// </summary>
    public List<Team> GetTeams(int numTeams, Team playerTeam=null)
    {
        Team[] auxTeams = Constants.teams.ToArray();
        List<Team> usualTeams = new List<Team>(auxTeams.Shuffle());
        
        
        List<Team> result = new List<Team>();

        if(playerTeam != null)
            result.Add(playerTeam);
        int i = 0; 

        do
        {
            if (i == usualTeams.Count)
                i = 0;

            if(!result.Contains(usualTeams[i]) && usualTeams[i].IsValid) 
            {
                result.Add(usualTeams[i]);
            }
            
            i++;

        } while (result.Count < numTeams);

        return result;
    }


    /// <summary>
    /// Same walk as GetTeams, filtered on LeagueSelectable instead of IsValid, with the same limit
    /// on numTeams.
    /// </summary>
    public List<Team> GetLeagueTeams(int numTeams, Team playerTeam=null)
    {
        Team[] auxTeams = Constants.teams.ToArray();
        List<Team> usualTeams = new List<Team>(auxTeams.Shuffle());

        

        List<Team> result = new List<Team>();

        if(playerTeam != null)
            result.Add(playerTeam);
        int i = 0; 

        do
        {
            if (i == usualTeams.Count)
                i = 0;

            if(!result.Contains(usualTeams[i]) && usualTeams[i].LeagueSelectable) 
            {
                result.Add(usualTeams[i]);
                
            }

		
			   
            i++;

        } while (result.Count < numTeams);

        return result;
    }

    /// <summary>
    /// Same walk again, filtered on CupSelectable.
    /// </summary>
    public List<Team> GetCupTeams(int numTeams, Team playerTeam=null)
    {
        Team[] auxTeams = Constants.teams.ToArray();
        List<Team> usualTeams = new List<Team>(auxTeams.Shuffle());
        
        List<Team> result = new List<Team>();

        if(playerTeam != null)
            result.Add(playerTeam);
        int i = 0; 

        do
        {
            if (i == usualTeams.Count)
                i = 0;

            if(!result.Contains(usualTeams[i]) && usualTeams[i].CupSelectable) 
            {
                result.Add(usualTeams[i]);
				
			}

		
			   
            i++;

        } while (result.Count < numTeams);

        return result;
    }

    private void raffle(int numOfTeamsNeeded, string competition, ref List<Team> selectedTeams, ref List<Team> avaiableTeams)
    {
		float totalWeight = 0f;

		for (int i = 0; i < avaiableTeams.Count; i++)
		{
            if(competition == "league")
                totalWeight += avaiableTeams[i].WeightForLeague;
            else
                totalWeight += avaiableTeams[i].WeightForTournament;
		}

		float raffleNumber = UnityEngine.Random.Range(0, totalWeight);
		float acumWeight = 0f;

		// Every team's share is counted, the last included, so a draw in its share adds it.
		for (int i = 0; i < avaiableTeams.Count; i++)
		{
            if(competition == "league")
                acumWeight += avaiableTeams[i].WeightForLeague;
            else
                acumWeight += avaiableTeams[i].WeightForTournament;

            if (raffleNumber < acumWeight && selectedTeams.Count <= numOfTeamsNeeded)
			{
				selectedTeams.Add(avaiableTeams[i]);
			}
		}

		if (selectedTeams.Count < numOfTeamsNeeded)
		{
			for (int i = 0; i < selectedTeams.Count; i++)
			{
				avaiableTeams.Remove(selectedTeams[i]);
			}

			raffle(numOfTeamsNeeded, competition, ref selectedTeams, ref avaiableTeams);
		}

	}	
}
