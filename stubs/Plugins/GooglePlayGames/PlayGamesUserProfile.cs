// Stands in for GooglePlayGames.PlayGamesUserProfile: a player known to Play Games.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName;
			id = playerId;
		}

		public string userName { get; private set; }

		public string id { get; private set; }
	}
}
