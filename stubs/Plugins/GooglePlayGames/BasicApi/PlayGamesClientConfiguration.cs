// Stands in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration: the Play Games client settings (none are used).
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}
