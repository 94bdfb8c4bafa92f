using ElmeNex.Core.Data;
using DebugTools;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Serializers.Data.Collections;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using System.Linq;


[DataClass("HST", 0, 0)]
public class Tournament : DataContainer
{

	public const string Candidate1ForTournament = "Candidate1ForTournament";
	public const string Candidate2ForTournament = "Candidate2ForTournament";

	#region Fields

	/// <summary>
	/// Get and Set if tournament is active.
	/// </summary>
	[Data("Active")]
	public bool Active;

	/// <summary>
	/// The list of teams playing.
	/// </summary>
	public List<Team> Teams;
	
	/// <summary>
	/// The current round.
	/// </summary>
	public Phase CurrentPhase;
	
	/// <summary>
	/// The current rounds.
	/// </summary>
	[Child("CurrentMatchesInRound")]
	public MatchList CurrentMatchesInRound;
	
	/// <summary>
	/// The groups that wins in first phase.
	/// </summary>
	[Child("Groups")]
	public List<League> Groups;

	/// <summary>
	/// History of Tournament
	/// </summary>
	/// <value>The historic.</value>
	[Child("Historic")]
	public Dictionary<int, MatchList> Historic;

	private Dictionary<string, StringMatchDictionary> HistoricDictionaryToSerialize;

	#endregion

	public Tournament()
	{
		Historic = new Dictionary< int, MatchList>();
		CurrentMatchesInRound = new MatchList();
		this.Teams = new List<Team>();
	}

	public Tournament( TournamentType type, Team playerTeam) : this()
	{
		this.Type = type;
		this.PlayerTeam = playerTeam;
		this.PlayerNumber = Singleton<Blackboard>.Instance.userPlayerSelectedID;
		Debugger.LogDebug("PlayerTeam: " + playerTeam.ID);

		if( type == TournamentType.Simple)
		{
			// GetCupTeams may not include the player's team, so it replaces the first pick to keep
			// the team count at 8.
			this.Teams = Singleton<Blackboard>.Instance.competitionManager.GetCupTeams( 8);
			if(!this.Teams.Contains(playerTeam))
			{
				this.Teams[0] = playerTeam;
			}
			List<Team> c = new List<Team>(this.Teams);
			this.Groups = new List<League>();
			// A short cup has no group stage: the 8 teams go straight into four quarter-final
			// matches.
			CreateRoundWithTeams(c);
		}
		if( type == TournamentType.Medium)
		{
			this.Teams = Singleton<Blackboard>.Instance.competitionManager.GetCupTeams(16);
			if(!this.Teams.Contains(playerTeam))
			{
				this.Teams[0] = playerTeam;
			}
			CreateGroups();
		}
		if( type == TournamentType.Complete)
		{
			this.Teams = Singleton<Blackboard>.Instance.competitionManager.GetCupTeams(32);
			if(!this.Teams.Contains(playerTeam))
			{
				this.Teams[0] = playerTeam;
			}
			CreateGroups();
		}

		// Counts a start against the tournament selected in the save slot and makes this the
		// slot's current tournament.
		Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].TimesStarted += 1;
		Singleton<Blackboard>.Instance.slot.CurrentTournament = this;
	}

	[Data("playerID")]
	protected string PlayerTeamID
	{
		get
		{
			return this.PlayerTeam != null ? this.PlayerTeam.ID : string.Empty;
		}
		set
		{
			this.PlayerTeam = Team.GetTeamByID(value);
		}
	}

	public Team PlayerTeam { get; set; }

	[Data("PlayerNumber")]
	public int PlayerNumber { get; set; }

	[Data("tournamentType")]
	protected int tournamentType
	{
		get { return ( int)this.Type;}
		set { this.Type = (TournamentType)value;}
	}

	public TournamentType Type { get; set; }
	
	[Child("TeamList")]
	protected StringList _Teams
	{
		// Teams are saved as IDs only and rebuilt by lookup on load, so an unknown ID comes back
		// as a null entry.
		get { return new StringList( this.Teams.Select( t => t.ID).ToList());}
		set
		{
			this.Teams = new List<Team>(value.Count);
			foreach(string s in value)
			{
				this.Teams.Add( Team.GetTeamByID(s));
			}
		}
	}

	[Data("currentPhase")]
	protected int currentPhase
	{
		get{ return (int)CurrentPhase;}
		set{ CurrentPhase = (Phase)value;}
	}

	#region Methods

	public MatchList GetRound(Phase round)
	{
		// The running round is not in Historic until Simulate finishes it, so it is returned from
		// CurrentMatchesInRound.
		if( round == this.CurrentPhase)
			return this.CurrentMatchesInRound;
		
		int r = (int)round;
		if(this.Historic.ContainsKey(r))
			return this.Historic[(int)round];
		else
			return null;
	}

	/// <summary>
	/// Return the matches from every league
	/// </summary>
	/// <returns>The stage in groups.</returns>
	/// <param name="stage">Stage.</param>
	public List< List<Match>> GetStageInGroups( int stage)
	{
		// Groups of four play three stages, so stage indexes 0 to 2 are accepted here.
		if( stage >= 3)
		{
			Debugger.LogDebug("In Tournaments, all leagues have 3 round");
			return null;
		}
		
		List<List<Match>> lgs = new List<List<Match>>();
		for (int i = 0; i < this.Groups.Count; i++)
		{
			lgs.Add( this.Groups[i].GetStage(stage));
		}
		return lgs;
	}

	private void CreateGroupsFromLeagues()
	{
		List<Team> teams = new List<Team>();
		this.SelectWinnersOfLeagues( ref teams);
		Debugger.LogDebug("Previous league finished with: " + teams.Count);
		// Group winners are reordered so that no two teams from the same group meet in the first
		// knock-out round.
		CreateRoundWithTeams( Tournament.PairListWith(teams));

		GetCurrentPhase();
		// If the player's team did not qualify, the rest of the cup is simulated at once.
		if (!teams.Contains(PlayerTeam)) 
		{
			EndTournament();
		}
	}

	/// <summary>
	/// Simulates all tournament, or the current round, at once. It also updates the tournament current round if needed. This method is useful to speed or to skip the tournament up in Debug or local mode.
	/// </summary>
	public void Simulate( Match playerMatch = null)
	{
		if( this.CurrentPhase == Phase.Ended)
		{
			Singleton<Blackboard>.Instance.slot.Candidate1ForTournament = string.Empty;
			Singleton<Blackboard>.Instance.slot.Candidate2ForTournament = string.Empty;
			return;
		}
		
		if( this.CurrentPhase != Phase.GroupStage)
		{
			Debugger.LogDebug("Simulating matches..." + this.CurrentMatchesInRound.Count);
			for (int i = 0; i < this.CurrentMatchesInRound.Count; i++)
			{
				Match m = this.CurrentMatchesInRound[i];
                // The player's match takes the score the user actually played instead of a
                // simulated one.
                if (playerMatch != null && m.ContainsTeam(this.PlayerTeam))
                {
					m.ScoreLocal = playerMatch.ScoreLocal;
					m.ScoreVisitor = playerMatch.ScoreVisitor;
				}
				else
				{
					m.Simulate();
				}
			}
			
			Debugger.LogDebug("Saving phase: " + CurrentPhase);
			// Historic is keyed by phase, and Add throws if the same phase is saved twice.
			this.Historic.Add((int)CurrentPhase, CurrentMatchesInRound);
			//Add the winners to a new round
			List<Team> winners = new List<Team>();
			foreach (Match m in this.CurrentMatchesInRound)
			{
				Debugger.LogDebug(string.Format("{0} {1} - {2} {3}",m.Local.ID, m.ScoreLocal, m.ScoreVisitor, m.Visitor.ID));
				winners.Add( Team.GetTeamByID(m.Winner));
				Debugger.LogDebug("Added: " + m.Winner);
			}
			// Winners are paired in order, so the winners of matches 0 and 1 meet next, and so on.
			CreateRoundWithTeams(winners);
			GetCurrentPhase();
			
			// Checked after the next round is built, so EndTournament can then simulate from that
			// round to the end.
			if (playerMatch != null && UserHasLost( playerMatch))
			{
                Debugger.LogDebug(playerMatch.ToString());
				EndTournament();
				return;
			}
		}
		else if( this.CurrentPhase == Phase.GroupStage) // Simulate leagues
		{
			bool hasFinish = true;
			foreach(League gr in this.Groups)
			{
				hasFinish = gr.Simulate( playerMatch);
				if(!hasFinish) break;
			}
			// Groups[0] is taken as representative: the knock-out starts once the first group has
			// played its three stages.
			if( this.Groups[0].CurrentStage >= 3)
			{
				CreateGroupsFromLeagues();
			}
		}
	}

	public bool PlayerTeamStillContinueInTournamentAfterGroupPhase()
	{
		bool teamWon = true;
		Debugger.LogDebug("------> CurrentRoundInLeague: " + this.Groups[0].CurrentStage);

		if (Groups[0].CurrentStage == 3) 
		{
			int currentLeague = 0;
			foreach (League league in Groups) 
			{
				if (league.Clasification.ContainsKey (PlayerTeam.ID)) 
				{
					List<Team> teams = league.GetClasificationOrder ();
					int position = teams.IndexOf ( PlayerTeam );
					Debugger.LogDebug ("------> Position: " + position);

					// Only the top two of a group go through.
					if (position == 0 || position == 1) {
						teamWon = true;
					} else {
						teamWon = false;
					}
					currentLeague += 1;
				}
			}	
		}
		Debugger.LogDebug ("------> Result: " + teamWon);
		return teamWon;
	}

	private bool UserHasLost( Match match) //User lost=>won=false
    {
		Debugger.LogDebug ("----------");
		Debugger.LogDebug("Match Local: " + match.Local.ID + ": " + match.ScoreLocal);
		Debugger.LogDebug("Match Visitor: " + match.Visitor.ID + ": " + match.ScoreVisitor);
        if (match.ContainsTeam(PlayerTeam))
        {
			Debugger.LogDebug("Match contains PlayerTeam - Winner: " + match.Winner);
            if (match.Winner != PlayerTeam.ID)
            {
                return true;
            }
            return false;
		}
        return false;
    }

	/// <summary>
	/// Ends the tournament.
	/// </summary>
	public void EndTournament()
	{
		// Each Simulate call finishes one round, so this loops until an empty round sets the phase
		// to Ended.
		while( this.CurrentPhase != Phase.Ended)
		{
			Debugger.LogDebug("Simulating Tournament until the end in Phase: " + CurrentPhase);
			this.Simulate();
		}
		Debugger.LogDebug("Tournament simulated until reach "+ this.CurrentPhase + " Phase.");
	}

	/// <summary>
	/// Gets the next match for the user team.
	/// </summary>
	/// <returns>The next match for the user.</returns>
	public Match GetNextMatchForUser()
	{
		Match toPlay = null;
		if ( this.CurrentPhase == Phase.GroupStage) 
		{
			Debugger.LogDebug("Groups: " + Groups.Count);
			foreach( League l in this.Groups)
			{
				toPlay = l.GetNextMatchForUser();
				if( toPlay != null)
					break;
			}
			if( toPlay == null)
			{
				if( this.Groups[0].CurrentStage >= 3 && CurrentPhase != Phase.Ended)
				{
					CreateGroupsFromLeagues();
					return this.GetNextMatchForUser();
				}
				else if( CurrentPhase == Phase.Ended)
				{
					this.EndTournament();
				}
			}

			Debugger.LogDebug(".... " + toPlay);
			// The player's team is always returned as Local; the scores are swapped with the teams
			// so the result still belongs to the right side.
			if( toPlay.Visitor.ID.Equals(this.PlayerTeam.ID))
			{
				Debugger.LogDebug("Local and visitor teams swapped! Applying fix...");
				Team t = toPlay.Visitor;
				Team y = toPlay.Local;
				toPlay.Visitor = y;
				toPlay.Local = t;
				int p = toPlay.ScoreLocal;
				toPlay.ScoreLocal = toPlay.ScoreVisitor;
				toPlay.ScoreVisitor = p;

				if (toPlay.Local.ID.Equals (this.PlayerTeam.ID))
				{
					Debugger.LogDebug ("Fix applied successfully...");
				}
			}

			return toPlay;
		} 
		else
		{
			foreach( Match match in CurrentMatchesInRound)
			{
				if( match.ContainsTeam(this.PlayerTeam))
				{
					toPlay = match;
					break;
				}
			}
			if(toPlay != null && toPlay.Visitor.ID.Equals(this.PlayerTeam.ID))
			{
				Team t = toPlay.Visitor;
				Team y = toPlay.Local;
				toPlay.Visitor = y;
				toPlay.Local = t;
				int p = toPlay.ScoreLocal;
				toPlay.ScoreLocal = toPlay.ScoreVisitor;
				toPlay.ScoreVisitor = p;
			}

			return toPlay;
		}
	}

	/// <summary>
	/// Gets the winner of the tournament.
	/// </summary>
	/// <returns>The winner.</returns>
	public Team GetWinner()
	{
		// Index 4 is taken to be the final's phase key, and this throws until the final has been
		// played.
		return Team.GetTeamByID( this.Historic[(int)Phase.Final][0].Winner);
	}

	/// <summary>
	/// Checks if the user go through group stage.
	/// </summary>
	/// <returns><c>true</c> if the user go through group stage; otherwise, <c>false</c>.</returns>
	public bool TheUserGotThroughTheGroupStage()
	{
		// Index 2 is taken to be the first knock-out phase after the groups; reaching it means the
		// group stage was passed.
		for( int i = 0; i < this.Historic[(int)Phase.QuarterFinal].Count; i++)
		{
			if(this.Historic[(int)Phase.QuarterFinal][i].Local.Name == this.PlayerTeam.Name || 
				this.Historic[(int)Phase.QuarterFinal][i].Visitor.Name == this.PlayerTeam.Name)
				return true;
		}

		return false;
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Creates the groups.
	/// </summary>
	private void CreateGroups()
	{
		this.CurrentPhase = Phase.GroupStage;
		// Teams are split into groups of four in shuffled order, so 16 teams give 4 groups and 32
		// give 8.
		int numGroups = this.Teams.Count / 4;
		List<Team> t = DataUtils.ShuffleList(this.Teams);

		SelectTheCandidatesFromTeams( t);
		
		this.Groups = new List<League>( numGroups);
		for( int i = 0; i < numGroups; i++)
		{
			League gr = new League( TypeLeague.Tournament, t.GetRange(i*4, 4), PlayerTeam);
			this.Groups.Add(gr);
		}
	}

	/// <summary>
	/// Creates the round with teams.
	/// </summary>
	/// <param name="teams">Teams.</param>
	private void CreateRoundWithTeams( List<Team> teams)
	{
		// This is set to QuarterFinal for every round here; callers that need the real phase call
		// GetCurrentPhase afterwards, since it derives it from the match count.
		this.CurrentPhase = Phase.QuarterFinal;

		//Create matches
		int numberMatches = teams.Count / 2;
		// Candidates are picked only when a round has 4 matches (8 teams).
		if( numberMatches == 4)
			SelectTheCandidatesFromTeams(teams);
		CurrentMatchesInRound = new MatchList( numberMatches);
		for( int i = 0; i < numberMatches; i++)
		{
			Match match = new Match();
			// GetTeamFromList removes from the front, so teams are paired in list order and the
			// list passed in is emptied.
			match.Local = this.GetTeamFromList(ref teams);
			match.Visitor = this.GetTeamFromList(ref teams);
			this.CurrentMatchesInRound.Add( match);
		}
	}

	/// <summary>
	/// Selects the candidates from teams.
	/// </summary>
	/// <param name="candidates">Candidates.</param>
	private void SelectTheCandidatesFromTeams( List<Team> candidates)
	{
		//Select the most powerful teams for group phase
		Team f = candidates[0];
		Team g = candidates[1];

		// f and g start as the last two teams other than the player's.
		for( int i = 0; i < candidates.Count; i++)
		{
			if( candidates[i].ID != this.PlayerTeam.ID)
			{
				g = f;
				f = candidates[i];
			}
		}

		for( int i = 0; i < candidates.Count; i++)
		{
			if( candidates[i].ID != this.PlayerTeam.ID)
			{
				// Skips the player's team and keeps the two highest-quality others as f and g:
				// a team better than f moves f down to g, and g is kept different from f.
				if( candidates[i].Quality > f.Quality)
				{
					g = f;
					f = candidates[i];
				}
				else if(candidates[i].Quality > g.Quality && candidates[i].ID != f.ID)
					g = candidates[i];
			}
		}

		Singleton<Blackboard>.Instance.slot.Candidate1ForTournament = f.ID;
		Singleton<Blackboard>.Instance.slot.Candidate2ForTournament = g.ID;
	}

	/// <summary>
	/// Gets a team from a list of teams.
	/// </summary>
	/// <returns>The team from list.</returns>
	/// <param name="teams">Teams.</param>
	private Team GetTeamFromList( ref List<Team> teams)
	{
		int r = 0;
		Team t = teams[r];
		teams.RemoveAt( r);
		return t;
	}

	/// <summary>
	/// Selects the winners of leagues.
	/// </summary>
	private void SelectWinnersOfLeagues( ref List<Team> winners)
	{
		int i = 0;
		foreach ( League gr in this.Groups)
		{
			List<Team> t = gr.GetClasificationOrder();
			
			// Assumes every group's classification holds at least two teams.
			winners.AddRange( t.GetRange(0, 2));
			i++;
			Debugger.LogDebug("Winners in 1: " + t[0].ID);
			Debugger.LogDebug("Winners in 2: " + t[1].ID);
		}
	}

	/// <summary>
	/// Updates the current phase from the number of matches in the round.
	/// </summary>
	private void GetCurrentPhase()
	{
		// The phase comes from the match count: 8, 4, 2, 1 or 0 matches give RoundOf16,
		// QuarterFinal, SemiFinal, Final or Ended.
		if( this.CurrentMatchesInRound.Count == 8)
		{
			this.CurrentPhase = Phase.RoundOf16;
		}
		else if( this.CurrentMatchesInRound.Count == 4)
		{
			this.CurrentPhase = Phase.QuarterFinal;
		}
		else if( this.CurrentMatchesInRound.Count == 2)
		{
			this.CurrentPhase = Phase.SemiFinal;
		}
		else if( this.CurrentMatchesInRound.Count == 1)
		{
			this.CurrentPhase = Phase.Final;
		}
		else if( this.CurrentMatchesInRound.Count == 0)
        {
			this.CurrentPhase = Phase.Ended;
		}

		if( this.CurrentPhase != Phase.Ended)
        {
			Singleton<SingletonAnalyticsManager>.Instance.DesignRankingCup( (int)this.CurrentPhase);
		}
	}
	
	/// <summary>
	/// Gets the teams.
	/// </summary>
	/// <param name="numTeams">Number teams.</param>
	public void GetTeams( int numTeams)
	{
		this.Teams = new List<Team>();
		this.Teams.AddRange( Constants.teams.SubArray( 0, numTeams));
	}

	/// <summary>
	/// It takes the input list and creates a new list where every block of four elements is reordered as first, fourth, second, third
	/// </summary>
	/// <returns>The reordered list.</returns>
	/// <param name="input">Input list</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	private static List<T> PairListWith<T>(List<T> input)
	{
		List<T> output = new List<T>(input.Count);

		Debugger.LogDebug("Pair: " + input.Count);

		// The step is i += 3 and then i++, so i advances by 4: 0, 4, 8. The input count must be a
		// multiple of 4, and a block [A,B,C,D] becomes [A,D,B,C].
		for( int i = 0; i < input.Count; i+=3, i++)
		{
			int e = i;
			
			output.Add(input[e]);
			output.Add(input[e + 3]);
			output.Add(input[e + 1]);
			output.Add(input[e + 2]);
			
		}
		return output;
	}

	#endregion
}
