/*
 * Defines the saved state of one game slot: currency in encrypted wrappers, progress counters,
 * skill levels, unlock flags, collections of leagues, tournaments, challenges and powerups, and a
 * few fields without framework attributes. The override hooks run around the framework's own
 * handling. Pre-init creates the two currency wrappers. Post-init and load refill any empty
 * collection from bundled JSON text assets and Constants, and load also resets negative currency.
 * Init, load and save each reset LastLevel to UserLevel. Skill properties turn the stored levels
 * into values looked up in Constants.UserSkills.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;

[DataClass("HSS", 0)]
public class HeadSoccerSlot : DataContainer
{
	
	#region 1.3 spec

	#region Data members
	
	
	/// <summary>
	/// Money and Gold are reached only through the Money and Gold properties, which read and write
	/// StoredValue on these wrappers, so the wrappers must be created before either property is
	/// used.
	/// </summary>
	[Data("Money", 0, 500)]
	protected CryptedData<int> _money;
	
	[Data("Gold", 0, 10)]
	protected CryptedData<int> _gold;
	
	/// <summary>
	/// When filled by InitializePowerups, this holds one flag per entry of
	/// Constants.powerUpsDictionary, in the same order.
	/// </summary>
	[Child("PowerupsLocked", 0)]
	public List<bool>  PowerupsLocked;
	
	/// <summary>
	/// Keyed by team ID; InitializePowerups' sibling InitializeChallenges gives each team six
	/// challenges.
	/// </summary>
	[Child("Challenges", 0)]
	public Dictionary<string, ChallengeList>  Challenges;
	
	[Child("CurrentLeague", 0)]
	public League CurrentLeague;
	
	[Child("CurrentTournament", 0)]
	public Tournament CurrentTournament;
	
	[Child("CurrentSurvival", 0)]
	public Survival CurrentSurvival;
	
	[Data("SelectedLeague", 0)]
	public int SelectedLeague;
	
	[Data("SelectedTournament", 0)]
	public int SelectedTournament;
	
	[Child("Leagues", 0)]
	public List<LeagueCup> Leagues;
	
	[Child("Tournaments", 0)]
	public List<TournamentCup> Tournaments;
	
	[Child("CustomPlayer", 0)]
	public PlayerObject CustomPlayer;
	
	[Data("SelectedPowerup", 0, 13)]
	public int SelectedPowerup ;
	
	[Data("ContinousLosedMatches", 0, 0)]
	public int ContinousLosedMatches ;
	
	[Data("ShowSkillsFirstTime", 0, false)]
	public bool ShowSkillsFirstTime ;
	
	[Data("SpeedLevel", 0, 0)]
	public int SpeedLevel ;

	[Data("KickLevel", 0, 0)]
	public int KickLevel ;

	[Data("JumpLevel", 0, 0)]
	public int JumpLevel ;

	[Data("DashLevel", 0, 0)]
	public int DashLevel ;

	[Data("PowerLevel", 0, 0)]
	public int PowerLevel ;
	
	[Data("FirstMatchValue", 0, false)]
	public bool AchievementFirstMatchValue ;
	
	[Data("FirstLeagueValue", 0, false)]
	public bool AchievementFirstLeagueValue ;

	[Data("FirstCupValue", 0, false)]
	public bool AchievementFirstCupValue ;

	[Data("FirstGoalValue", 0, false)]
	public bool AchievementFirstGoalValue ;

	[Data("FirstVictoryValue", 0, false)]
	public bool AchievementFirstVictoryValue ;
	
	[Data("AppStartedCounter", 0, 0)]
	public int AppStartedCounter ;
	
	[Data("MatchesPlayed", 0, 0)]
	public int MatchesPlayed ;

	[Data("WonMatches", 0, 0)]
	public int WonMatches ;

	[Data("StartedLeagues", 0, 0)]
	public int StartedLeagues ;

	[Data("StartedTournaments", 0, 0)]
	public int StartedTournaments ;

	[Data("Goals", 0, 0)]
	public int Goals ;

	[Data("DefaultPowerUpValue", 0, -1)]
	public int DefaultPowerUpValue ;

	[Data("FirstLaunchTutorial", 0, false)]
	public bool FirstLaunchTutorial ;

	[Data("UserLevel", 0, 1)]	
	public int UserLevel ;
	
	[Data("UnlockLevel", 0, 0)]
	public int UnlockLevel ;


	
	[Data("SurvivalRecord", 0, 0)]
	public int SurvivalRecord ;
	

	//------------- Daily reward
	[Data("LastDailyRewardAchieved",0,-1)]
	public int LastDailyRewardAchieved ;

	[Data("LastDailyRewardDateString",0,"01-01-1970")]
	public string LastDailyRewardDateString ;


	//------------- Editor stuff here
	
	[Data("EditorPlayerName", 0, "PLAYER")]
	public string EditorPlayerName ;

	[Data("PlayerTeamIndex", 0,-1)]
	public int PlayerTeamIndex ;
	
	[Data("EditorPlayerEQ", 0, 0)]
	public int EditorPlayerEQ ;

	[Child("BodyParts", 0)]
	public Dictionary<string, string> BodyParts ;
	
	[Data("FirstTimeEditor", 0, true)]
	public bool FirstTimeEditor ;
	
	[Data("SecondEquipmentUnlocked", 0, false)]
	public bool SecondEquipmentUnlocked ;

	[Data("ThirdEquipmentUnlocked", 0, false)]
	public bool ThirdEquipmentUnlocked ;
	

	[Child("Equipation", 0)]
	public Dictionary<string, int> Equipation ;

	//------------- Equipation for league

	[Child("UserEquipation", 0)]
	public Dictionary<string, int> UserEquipation ;

	[Child("CpuEquipation", 0)]
	public Dictionary<string, int> CpuEquipation ;

	//------------- Facebook stuff here

	[Data("FacebookDone", 0, false)]
	public bool FacebookDone ;
	
	
	//------------- Shop stuff here

	[Data("ShopVideoDate", 0, "")]
	public string ShopVideoDate ;
	
	[Data("ShopVideo", 0, 0)]
	public int ShopVideo ;

	[Data("ShopVideoDateSkills", 0, "")]
	public string ShopVideoDateSkills ;
	
	[Data("ShopVideoSkills", 0, 0)]
	public int ShopVideoSkills ;

	[Data("DoubleCoins", 0, false)]
	public bool DoubleCoins ;

	[Data("NoAds", 0, false)]
	public bool NoAds ;

	[Data("PaidsInApp", 0, false)]
	public bool PaidsInApp ;

	
	//------------- Cache stuff here

	[Data("NowDateCache", 0, "01-01-1970")]
	public string NowDateCache ;
	
	
	[Data("leagueEndedAndPrizeNotReceived", 0, false)]
	public bool LeagueEndedAndPrizeNotReceived ;
	
	[Data("tournamentEndedAndPrizeNotReceived", 0, false)]
	public bool TournamentEndedAndPrizeNotReceived ;

	[Data("Candidate1ForLeague", 0, "")]
	public string Candidate1ForLeague ;

	[Data("Candidate2ForLeague", 0, "")]
	public string Candidate2ForLeague ;
	
	[Data("Candidate1ForTournament", 0, "")]
	public string Candidate1ForTournament ;
	
	[Data("Candidate2ForTournament", 0, "")]
	public string Candidate2ForTournament ;
	
	[Data("NumberTimesIntersitial", 0, 0)]
	public int NumberTimesIntersitial ;

	[Data("BRIBERIXAdvertismentVersion", 0, 0)]	
    public int BRIBERIXAdvertismentVersion;

	[Data("BRIBERIXAdvertismentState", 0, 2)]	
    public int BRIBERIXAdvertismentState;
	
	[Data("FirstVictory", 0, false)]
	public bool FirstVictory;

	[Data("FirstTimeChallenge", 0, false)]
	public bool FirstTimeChallenge ;
	
	/// <summary>
	/// Unlike the members above, these fields carry no Data or Child attribute; LastLevel is kept
	/// in step with UserLevel by the hooks below.
	/// </summary>
	public int LastLevel = 0 ;
	public int ChallengeMatchesPlayed = 0 ;
	public bool TeamChallengeWon = false ;
	
	public bool FirstLaunch =false;
	
	public int Clothes = 0;
	public int EnemyClothes = 0;
	
	public Match CurrentSurvivalMatch;
	public Match CurrentLeagueMatch;
	public Match CurrentTournamentMatch;

	public int ChallengeMaxMatchesToWin = 2;
	
	
	#endregion
	
	#region Properties
	
	public int Money
	{
		get { return _money.StoredValue; }
		set { _money.StoredValue = value; }
	}
	
	public int Gold
	{
		get { return _gold.StoredValue; }
		set { _gold.StoredValue = value; }
	}

	/// <summary>
	/// Sum of the five skill levels, for example speed 2, kick 1, jump 0, dash 3 and power 0 give
	/// 6.
	/// </summary>
	public int TotalLevels{
		get{
			return SpeedLevel + KickLevel + JumpLevel + DashLevel + PowerLevel ;
		}
	}
	
	public float Speed
	{
		get
		{
			// The level is turned into a string key, so SpeedLevel 3 reads
			// UserSkills["SPEED"]["3"]; the table must have an entry for every reachable level.
			return Constants.UserSkills["SPEED"][SpeedLevel.ToString()];
		}
	}
	
	public Vector2 Kick
	{
		get
		{
			// Both components come from the KICK_X and KICK_Y tables at the same level key.
			return new Vector2(Constants.UserSkills["KICK_X"][KickLevel.ToString()], Constants.UserSkills["KICK_Y"][KickLevel.ToString()]);
		}
	}

	public Vector2 Headbutt
	{
		get
		{
			return new Vector2(Constants.UserSkills["HEAD_X"][KickLevel.ToString()], Constants.UserSkills["HEAD_Y"][KickLevel.ToString()]);
		}
	}

	public float Jump
	{
		get
		{
			return Constants.UserSkills["JUMP"][JumpLevel.ToString()];
		}
	}

	public float Dash
	{
		get
		{
			return Constants.UserSkills["DASH"][DashLevel.ToString()];
		}
	}

	public float Power
	{
		get
		{
			return Constants.UserSkills["POWERUP"][PowerLevel.ToString()];
		}
	}


	public float maxDistanceToJump
	{
		get
		{
			// This value and the three below are fixed and do not depend on any stored level.
			return 1f;
		}
	}

	
	public float maxHeightToJump
	{
		get
		{
			return 2.25f;
		}
	}
	
	public float timeWaiting
	{
		get
		{
			return .6f;
		}
	}
	
	public float timeAttacking
	{
		get
		{
			return .5f;
		}
	}
	#endregion
	
	#region Methods
	protected override void DefaultPreInitWithPropertiesCustom()
	{
		// Creates empty wrappers so the Money and Gold properties have something to read and
		// write.
		_money = new CryptedData<int>();
		_gold = new CryptedData<int>();
	}

	protected override void DefaultPostInitWithPropertiesCustom()
	{
		// Runs after defaults are set, so a fresh slot starts with filled collections and its
		// level already seen.
		SecurityInitializations();
		LastLevel = this.UserLevel;
	}
	
	protected override bool DeserializeCustom(ElmeNex.Core.Data.Serialization.DataSerializerReader data, uint dataVersion, string context)
	{
		// Repairs a loaded slot before anything else runs: a negative Gold becomes 20 and a
		// negative Money becomes 1000, so a stored Money of -5 reads back as 1000 while 0 is kept.
		// After that LastLevel catches up to UserLevel, empty collections are refilled, and the
		// method returns true.
		if(this.Gold < 0)
		{
			this.Gold = 20;	
		}
		
		if(this.Money < 0)
		{
			this.Money = 1000;	
		}
		
		LastLevel = this.UserLevel;
		
		SecurityInitializations();
		
		return true;
	}
	
	protected override void SerializeCustom(ElmeNex.Core.Data.Serialization.DataSerializerWriter data, string context)
	{
		// Writes nothing itself; it only realigns LastLevel with UserLevel whenever the slot is
		// saved.
		LastLevel = this.UserLevel;
	}
	
	private void SecurityInitializations()
	{
		// Each collection is refilled only when it is empty, so a partly filled one is left as it
		// is. All four collections must already exist, or reading Count throws.
		if(this.Challenges.Count == 0)
		{
			this.InitializeChallenges();
		}

		if(this.PowerupsLocked.Count == 0)
		{
			this.InitializePowerups();
		}
		
		if(this.Tournaments.Count == 0)
		{
			this.InitializeTournaments();	
		}

		if(this.Leagues.Count == 0)
		{
			this.InitializeLeagues();	
		}
	}

	private void InitializeLeagues()
	{		
		// Replaces the list outright with one parsed from the League text asset under Resources;
		// if the asset is missing, Load returns null and reading text fails.
		Leagues = JsonMapper.ToObject <List<LeagueCup>>(Resources.Load<TextAsset>("League").text);
	}
	
	private void InitializeTournaments()
	{	
		Tournaments = JsonMapper.ToObject <List<TournamentCup>>(Resources.Load<TextAsset>("Tournament").text);
	}

	private void InitializePowerups()
	{
		// Adds one flag per powerup definition, and only the exact string "true" locks it. A
		// definition without a "locked" key makes the dictionary indexer throw.
		foreach(Dictionary<string, string> powerUp in Constants.powerUpsDictionary)
		{
			this.PowerupsLocked.Add(powerUp["locked"] == "true");
		}
	}

	private void InitializeChallenges()
	{
		// With three teams this adds 18 challenges. Only an empty Challenges reaches this method,
		// so a key can already exist only when a team ID repeats, and that team's shared list then
		// gets twelve entries.
		foreach(Team team in Constants.teams)
		{
			if(!this.Challenges.ContainsKey(team.ID))
			{
				this.Challenges.Add(team.ID,new ChallengeList());
				
			}
			
			for(int i = 0; i < 6; i++)
			{
				Challenge ch = new Challenge(){Completed = false, Showed = false};
				this.Challenges[team.ID].Add(ch);
			}
		}
	}
	
	#endregion
	
	#endregion
}
