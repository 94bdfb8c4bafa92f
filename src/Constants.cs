/*
 * Holds game-wide tables and fixed values, most of them parsed with LitJson from Resources text
 * assets when the Constants type first initializes. Field initializers run first, in declared
 * order; then the static constructor fills the skill, AI and skill-price tables. For the AI and
 * skill-price tables it prefers a stored file found through FileUtils. A parse failure in any of
 * these aborts type initialization, so every later use of Constants throws. Nested classes group
 * stat keys and ranges, league templates, achievement keys and match starting values.
 */
using System;
using System.Collections.Generic;
using DebugTools;
using LitJson;
using UnityEngine;

public class Constants
{
    public static readonly string[] knownLanguages = new string[]
    {
        "Arabic",
        "Chinese",
        "English",
        "French",
        "German",
        "Hebrew",
        "Italian",
        "Japanese",
        "Korean",
        "Portuguese",
        "Russian",
        "Spanish"
    };

    /// <summary>
    /// Each stadium is listed as a day path followed by its _Night path, with the editor texture
    /// last.
    /// </summary>
    public static readonly string[] stadiums = new string[] {
        "Tex/Stadium/Stadium_Arena_Amazonia",
        "Tex/Stadium/Stadium_Arena_Amazonia_Night",
        "Tex/Stadium/Stadium_Beira_Rio",
        "Tex/Stadium/Stadium_Beira_Rio_Night",
        "Tex/Stadium/Stadium_Maracana",
        "Tex/Stadium/Stadium_Maracana_Night",
        "Tex/Stadium/Stadium_Nacional",
        "Tex/Stadium/Stadium_Nacional_Night",
        "Tex/Stadium/Stadium_Nou",
        "Tex/Stadium/Stadium_Nou_Night",
        "Tex/Stadium/Stadium_EDITOR"};

    /// <summary>
    /// Built from the nested Constants.Challenge below, not from the persisted Challenge data class
    /// of the same name.
    /// </summary>
    public static readonly Challenge[] challenges = new Challenge[]
    {
        new Challenge("GOALSIN", -1),
        new Challenge("PU", -1),
        new Challenge("SCOREMORE", 8),
        new Challenge("WINBY", 5),
        new Challenge("ONLYGOALS", -1),
        new Challenge("WINWITHOUT", -1)
    };

    public class Challenge
    {
        public string KEY;
        public int COUNTER;

        public Challenge(string key, int counter)
        {
            this.KEY = key;
            this.COUNTER = counter;
        }
    }

    /// <summary>
    /// Each of these reads a Resources text asset during type initialization; if an asset is
    /// missing, Load returns null and reading .text throws, which fails the whole type.
    /// </summary>
    public static readonly Team[] teams = JsonMapper.ToObject<Team[]>(Resources.Load<TextAsset>("TeamsInfo").text);

    public static readonly List<int> userLevelsList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("UserLevels").text);
    public static readonly List<int> unlockLevelsList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("UnlockLevels").text);
    public static readonly List<int> awardsFriendlyList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("Awards-Match-Friendly").text);
    public static readonly List<int> awardsLeagueList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("Awards-Match-League").text);
    public static readonly List<int> awardsTournamentList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("Awards-Match-Tournament").text);
    public static readonly List<int> dailyRewardList = JsonMapper.ToObject<List<int>>(Resources.Load<TextAsset>("Awards-Daily-Reward").text);
    /// <summary>
    /// Assigned in the static constructor rather than inline so that a stored file can replace the
    /// bundled asset.
    /// </summary>
    public static readonly List<Dictionary<string, int>> skillPricesList;
    public static readonly List<Dictionary<string, int>> shopCoinsList = JsonMapper.ToObject<List<Dictionary<string, int>>>(Resources.Load<TextAsset>("Shop-Coins").text);
    public static readonly List<Dictionary<string, int>> shopGemsList = JsonMapper.ToObject<List<Dictionary<string, int>>>(Resources.Load<TextAsset>("Shop-Gems").text);
    public static readonly List<Dictionary<string, int>> shopFreeList = JsonMapper.ToObject<List<Dictionary<string, int>>>(Resources.Load<TextAsset>("Shop-Free").text);
    public static readonly List<Dictionary<string, int>> awardsGoalsList = JsonMapper.ToObject<List<Dictionary<string, int>>>(Resources.Load<TextAsset>("Awards-Goals").text);
    public static readonly List<Dictionary<string, string>> powerUpsDictionary = JsonMapper.ToObject<List<Dictionary<string, string>>>(Resources.Load<TextAsset>("PowerUpsData").text);
    public static readonly Dictionary<string, List<PlayerObject>> playersDictionary = JsonMapper.ToObject<Dictionary<string, List<PlayerObject>>>(Resources.Load<TextAsset>("Players").text);
    public static readonly Dictionary<string, Dictionary<string, float>> aiValues;
    public static readonly Dictionary<string, Dictionary<string, float>> UserSkills;

    static Constants()
    {
        // UserSkills is read only from the bundled asset, with no file override.
        UserSkills = LoadDictionary(Resources.Load<TextAsset>("UserSkills").text);
        //trying to load a customized ai values
        aiValues = FileUtils.Exists("AIValuesData", "json")
            ? LoadDictionary(FileUtils.Load("AIValuesData", "json", true))
            : LoadDictionary(Resources.Load<TextAsset>("AIValues").text);

        // A stored Skills json file takes precedence over the bundled Skills asset, the same way
        // as the AI values lookup.
        skillPricesList = FileUtils.Exists("Skills", "json")
            ? JsonMapper.ToObject<List<Dictionary<string, int>>>(FileUtils.Load("Skills", "json", true))
            : JsonMapper.ToObject<List<Dictionary<string, int>>>(Resources.Load<TextAsset>("Skills").text);
    }

    /// <summary>
    /// Parses the values as double and casts each to float, e.g. an inner value of 1.5 becomes 1.5f
    /// under the same outer and inner keys. The outer keys come from a dictionary, so Add never
    /// meets a duplicate.
    /// </summary>
    private static Dictionary<string, Dictionary<string, float>> LoadDictionary(string json)
    {
        try
        {
            var tempDic = JsonMapper.ToObject<Dictionary<string, Dictionary<string, double>>>(json);
            var mDic = new Dictionary<string, Dictionary<string, float>>();
            foreach (var key in tempDic.Keys)
            {
                mDic.Add(key, new Dictionary<string, float>());
                foreach (var item in tempDic[key])
                {
                    mDic[key].Add(item.Key, (float)item.Value);
                }
            }
            return mDic;
        }
        catch (Exception e)
        {
            // Logs only the stack trace and rethrows, so the static constructor that called it
            // still fails.
            Debugger.LogError(e.StackTrace);
            throw;
        }
    }

    public class LocalizeImages
    {
        public const string MatchGoal = "Match.Goal";
        public const string MatchFoul = "Match.Foul";
        public const string MatchSuddeDeath = "Match.SuddenDeath";
        public const string SplashOfficialApp = "Splash.OfficialApp";
    }

    /// <summary>
    /// Stat key strings plus a MIN and MAX bound per stat; POWER maps to the key POWERUP.
    /// </summary>
    public class Stats
    {
        public const string SPEED = "SPEED";
        public const string JUMP = "JUMP";
        public const string DASH = "DASH";
        public const string POWER = "POWERUP";
        public const string KICKX = "KICK_X";
        public const string KICKY = "KICK_Y";
        public const string HEADX = "HEAD_X";
        public const string HEADY = "HEAD_Y";

        public const float SPEEDMIN = 2.25f;
        public const float SPEEDMAX = 4.0f;
        public const float KICKMINX = 5.5f;
        public const float KICKMAXX = 8.5f;
        public const float HEADMINX = 10f;
        public const float HEADMAXX = 13f;
        public const float KICKMINY = 4f;
        public const float KICKMAXY = 7f;
        public const float HEADMINY = 0.1f;
        public const float HEADMAXY = 4f;
        public const float JUMPMIN = 3.25f;
        public const float JUMPMAX = 5f;
        public const float DASHMIN = 6f;
        public const float DASHMAX = 8.5f;
        public const float POWERMIN = 15f;
        public const float POWERMAX = 30f;

        public const float BESTTIMEWAITING = 0.1f;
        public const float BESTTIMEATTACKING = 2f;
        public const float BESTMAXHEIGHTTOJUMP = 2.25f;
        public const float WORSTMAXDISTANCETOJUMP = 1f;
        public const float WORSTTIMEWAITING = 0.6f;
        public const float WORSTTIMEATTACKING = 0.5f;
    }

    public class LeagueTournament
    {
        /// <summary>
        /// readonly fixes only these dictionary references, so any code can still change their
        /// entries. The capacities match the five and four entries the static constructor adds.
        /// </summary>
        public static readonly Dictionary<string, int> TEAMEXTRADATA = new Dictionary<string, int>(5);
        public static readonly Dictionary<string, int> DATA = new Dictionary<string, int>(4);

        static LeagueTournament()
        {
            TEAMEXTRADATA.Add("Against", 0);
            TEAMEXTRADATA.Add("Favor", 0);
            TEAMEXTRADATA.Add("Won", 0);
            TEAMEXTRADATA.Add("Draw", 0);
            TEAMEXTRADATA.Add("Lost", 0);

            DATA.Add("Started", 0);
            DATA.Add("Ended", 0);
            // Locked is the only entry that starts at 1.
            DATA.Add("Locked", 1);
            DATA.Add("Won", 0);
        }
    }

    public class Achievements
    {
        public const string FIRSTMATCH = "firstMatch";
        public const string FIRSTLEAGUE = "firstLeague";
        public const string FIRSTCUP = "firstCup";
        public const string FIRSTGOAL = "firstGoal";
    }

    public class Match
    {
        public const int InitialTime = 60;
        public const int InitialScore = 0;
        public const float TimeFillInitial = 1f;
        public const float PowerupFillInitial = 0f;
    }

    public const string APP_SECURED = "1.0.5_secured";
    public const string APP_NOTSECURED = "not_secured";
    public const string VERSION = "version";
    public const string ServerDataSave = "ServerDataSave";

    public const int CustomPlayerID = 100;
}
