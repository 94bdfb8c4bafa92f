using System;
using System.Collections.Generic;
using DebugTools;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
	/// <summary>
	/// Google Play Games through the engine's Social API, which the Blackboard points at Play
	/// Games on start.
	/// </summary>
	public class PlayGamesSocialGaming : ISocialGaming
	{
		private static readonly Dictionary<string, string> s_ids = new Dictionary<string, string>
		{
			{ "wonmatches", GPGSHeadSoccerAlleRoAndroid.leaderboard_won_matches },
			{ "wonleagues", GPGSHeadSoccerAlleRoAndroid.leaderboard_won_leagues },
			{ "woncups", GPGSHeadSoccerAlleRoAndroid.leaderboard_won_cups },
			{ "topscorer", GPGSHeadSoccerAlleRoAndroid.leaderboard_top_scorer },
			{ "firstMatch", GPGSHeadSoccerAlleRoAndroid.achievement_first_match },
			{ "firstGoal", GPGSHeadSoccerAlleRoAndroid.achievement_your_first_goal },
			{ "firstVictory", GPGSHeadSoccerAlleRoAndroid.achievement_first_victory },
			{ "firstLeague", GPGSHeadSoccerAlleRoAndroid.achievement_league_mode },
			{ "firstCup", GPGSHeadSoccerAlleRoAndroid.achievement_cup_mode }
		};

		public void LoginToService()
		{
			UnityEngine.Social.localUser.Authenticate((bool success) =>
			{
				Debugger.LogDebug("Play Games sign-in: " + success);
			});
		}

		public bool IsUserAuthenticated()
		{
			return UnityEngine.Social.localUser.authenticated;
		}

		public void SubmitToLeaderBoard(string leaderboardId, long score, Action<bool> callback)
		{
			UnityEngine.Social.ReportScore(score, s_ids[leaderboardId], (bool success) =>
			{
				if (callback != null)
				{
					callback(success);
				}
			});
		}

		/// <summary>
		/// Reports the achievement complete (100%).
		/// </summary>
		public void UnlockAchievement(string achievementId)
		{
			UnityEngine.Social.ReportProgress(s_ids[achievementId], 100.0, (bool success) =>
			{
				Debugger.LogDebug("Achievement " + achievementId + " unlocked: " + success);
			});
		}

		/// <summary>
		/// Shows the leaderboards; the engine's Social API shows them all at once.
		/// </summary>
		public void ShowLeaderBoard(string leaderboardId)
		{
			UnityEngine.Social.ShowLeaderboardUI();
		}
	}
}
