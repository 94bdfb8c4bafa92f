using System;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
	/// <summary>
	/// The game's sign-in, leaderboard and achievement service. Ids are the game's own names
	/// ("wonmatches", "firstGoal"...); each platform maps them to its ids.
	/// </summary>
	public interface ISocialGaming
	{
		void LoginToService();

		bool IsUserAuthenticated();

		void SubmitToLeaderBoard(string leaderboardId, long score, Action<bool> callback);

		void UnlockAchievement(string achievementId);

		void ShowLeaderBoard(string leaderboardId);
	}
}
