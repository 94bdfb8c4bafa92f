// Stands in for GooglePlayGames.PlayGamesPlatform (Google Play Games): hands sign-in, scores and achievements on to UnityEngine.Social's local platform.
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform instance;

		private readonly PlayGamesClientConfiguration configuration;

		private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			this.configuration = configuration;
		}

		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			// Never sets Social.Active, unlike the real Activate, so UnityEngine.Social keeps its
			// local platform.
			if (instance == null)
			{
				InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			}
			if (DebugLogEnabled)
			{
				Debug.Log("PlayGamesPlatform: activated on the local social platform");
			}
			return instance;
		}
	}
}
