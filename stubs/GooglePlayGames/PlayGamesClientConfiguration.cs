// Stand-in for Google Play Games (GooglePlayGames.BasicApi): the client configuration and its Builder. Plain empty data.
namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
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
