/*
 * Keeps the player's career counters (matches played, matches won, leagues, cups, goals) in memory
 * and mirrors them into the Blackboard save slot. Awake copies the slot values into the backing
 * fields once. After that, each property setter writes all five fields back through SaveData. The
 * setters for wins, leagues, cups and goals also submit the new total to a leaderboard when the
 * user is authenticated. The public increment helpers go through the setters, so they save and
 * report as a side effect. The matches-played setter saves but submits nothing.
 */
using System;
using UnityEngine;
using ElmeNex.HeadSoccer.Social.Gaming;
using DebugTools;
using ElmeNex.Core.Utils;

public class SingletonLeaderboardManager : PersistentSingleton<SingletonLeaderboardManager>
{
    protected SingletonLeaderboardManager() { }

    #region Monobehaviours

    /// <summary>
    /// Loads the saved totals into the backing fields. Without this, the first increment would
    /// build its count from zero and overwrite the slot with it.
    /// </summary>
    private void Awake()
    {
        LoadData();
    }

    #endregion

    #region Variables

    private int _currentMatchesPlayed;
    public int currentMatchesPlayed
    {
        get
        {
            return _currentMatchesPlayed;
        }
        set
        {
            _currentMatchesPlayed = value;
            // SaveData writes all five fields, not only this one, so every backing field must
            // already hold its current value before any setter runs.
            SaveData();
        }
    }

    private int _currentWonMatches;
    public int currentWonMatches
    {
        get
        {
            return _currentWonMatches;
        }
        set
        {
            _currentWonMatches = value;
            SaveData();
            // The slot is updated before the report, so the new total is kept even when the report
            // is skipped because the user is logged out.
            ReportScoreWonMatches(_currentWonMatches);
        }
    }

    private int _currentLeagues;
    public int currentLeagues
    {
        get
        {
            return _currentLeagues;
        }
        set
        {
            _currentLeagues = value;
            SaveData();
            ReportScoreWonLeagues(_currentLeagues);
        }
    }

    private int _currentCups;
    public int currentCups
    {
        get
        {
            return _currentCups;
        }
        set
        {
            _currentCups = value;
            SaveData();
            ReportScoreWonCups(_currentCups);
        }
    }

    private int _currentGoals;
    public int currentGoals
    {
        get
        {
            return _currentGoals;
        }
        set
        {
            _currentGoals = value;
            SaveData();
            ReportScoreTopGoals(_currentGoals);
        }
    }


    private static Action<bool> mp;

    #endregion

    #region methods

    /// <summary>
    /// Goes through the property rather than the field so the new count is saved; for example, 7
    /// becomes 8 and is written to slot.MatchesPlayed.
    /// </summary>
    public void postMatchedIncreasingByOne()
    {
        currentMatchesPlayed = currentMatchesPlayed + 1;
    }
    public void postWonMatchedIncreasingByOne()
    {
        currentWonMatches = currentWonMatches + 1;
    }
    public void postWonLeagueIncreasingByOne()
    {
        currentLeagues = currentLeagues + 1;
    }
    public void postWonCupIncreasingByOne()
    {
        currentCups = currentCups + 1;
    }
    /// <summary>
    /// The number is added unchecked. Passing 0 changes nothing but still saves and submits. For
    /// example, 12 goals plus 3 submits 15.
    /// </summary>
    public void postGoalsScoredIncreasingByNumber(int number)
    {
        currentGoals = currentGoals + number;
    }

    /// <summary>
    /// Builds the social gaming client on every call, with the same false argument used by every
    /// submission below.
    /// </summary>
    bool PlayerIsLogged()
    {
        return SocialGamingFactory.Build(false).IsUserAuthenticated() ;
    }


    // LEADERBOARD
    void ReportScoreWonMatches(int numberMatches)
    {
          if (PlayerIsLogged())
          {
              // Submits the running total, not the increment.
              SocialGamingFactory.Build(false).SubmitToLeaderBoard("wonmatches", numberMatches, null);

              // The FirstVictory flag in the slot makes the unlock run once per slot. While logged
              // out, neither the score nor the flag changes, so the unlock happens on the next win
              // made while logged in.
              if (!Singleton<Blackboard>.Instance.slot.FirstVictory)
              {
                  SocialGamingFactory.Build(false).UnlockAchievement("firstVictory");
                  Singleton<Blackboard>.Instance.slot.FirstVictory = true;
              }
          }
      }
    void ReportScoreWonLeagues(int numberLeagues)
    {
        if (PlayerIsLogged())
        {
            SocialGamingFactory.Build(false).SubmitToLeaderBoard("wonleagues", numberLeagues, null);
        }
    }
    void ReportScoreWonCups(int numberCups)
    {
        if (PlayerIsLogged())
        {
            SocialGamingFactory.Build(false).SubmitToLeaderBoard("woncups", numberCups, null);
        }
    }
    void ReportScoreTopGoals(int numberGoals)
    {
        if (PlayerIsLogged())
        {
            Debugger.LogDebug("Player is logged. Checking the top score goals achievement...");

            // This is the only submission that passes a callback, and the callback only logs the
            // outcome; the other submissions pass null.
            SocialGamingFactory.Build(false).SubmitToLeaderBoard("topscorer",numberGoals ,(bool success) =>
            {
                if (success)
                {
                    Debugger.LogDebug("Score Top Goals -- Report Score submitted correctly to Play Services");
                }
                else
                {
                    Debugger.LogError("Score Top Goals -- Report Score submitted correctly to Play Services but not success");
                }
            });
        }
    }

    /// <summary>
    /// Leagues and cups come from the slot's StartedLeagues and StartedTournaments fields, the same
    /// fields SaveData writes them back to.
    /// </summary>
    public void LoadData()
    {
        _currentMatchesPlayed = Singleton<Blackboard>.Instance.slot.MatchesPlayed;
        _currentWonMatches = Singleton<Blackboard>.Instance.slot.WonMatches;
        _currentLeagues = Singleton<Blackboard>.Instance.slot.StartedLeagues;
        _currentCups = Singleton<Blackboard>.Instance.slot.StartedTournaments;
        _currentGoals = Singleton<Blackboard>.Instance.slot.Goals;
    }

    /// <summary>
    /// Only assigns the slot fields. Blackboard.Save is not called here, so writing to storage
    /// depends on something else saving the Blackboard.
    /// </summary>
    public void SaveData()
    {
        Singleton<Blackboard>.Instance.slot.MatchesPlayed = _currentMatchesPlayed;
        Singleton<Blackboard>.Instance.slot.WonMatches = _currentWonMatches;
        Singleton<Blackboard>.Instance.slot.StartedLeagues = _currentLeagues;
        Singleton<Blackboard>.Instance.slot.StartedTournaments = _currentCups;
        Singleton<Blackboard>.Instance.slot.Goals = _currentGoals;
    }
    #endregion
}
