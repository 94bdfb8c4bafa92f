// Stands in for GooglePlayGames.PlayGamesUserProfile: a player known to Play Games.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
		}
	}
}
