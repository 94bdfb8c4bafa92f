// Stands in for UnityEngine.Social: the engine's social API on a local platform that keeps scores and achievements in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		/// <summary>
		/// ReportedScores, ReportedAchievements and Clear are not part of Unity's Social; they
		/// expose and empty this stub's in-memory records, and Clear leaves the user signed in.
		/// </summary>
		public static IReadOnlyDictionary<string, long> ReportedScores
		{
			get { return scores; }
		}

		public static IReadOnlyDictionary<string, double> ReportedAchievements
		{
			get { return achievements; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (user.authenticated && (!scores.TryGetValue(board, out best) || score > best))
			{
				scores[board] = score;
			}
			callback(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double reached;
			if (user.authenticated && (!achievements.TryGetValue(achievementID, out reached) || progress > reached))
			{
				achievements[achievementID] = progress;
			}
			callback(user.authenticated);
		}

		internal static void Clear()
		{
			scores.Clear();
			achievements.Clear();
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> score in scores)
			{
				Debug.Log("Leaderboard " + score.Key + ": " + score.Value);
			}
		}
	}
}
