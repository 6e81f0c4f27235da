// Stands in for the Google Play Games plugin's client configuration (GooglePlayGames.BasicApi), built by its Builder.
namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public bool IsRequestingAuthCode, IsForcingRefresh, IsRequestingIdToken;

		public class Builder
		{
			PlayGamesClientConfiguration _config;

			public Builder RequestServerAuthCode(bool forceRefresh)
			{
				_config.IsRequestingAuthCode = true;
				_config.IsForcingRefresh = forceRefresh;
				return this;
			}

			public Builder RequestIdToken()
			{
				_config.IsRequestingIdToken = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() { return _config; }
		}
	}
}
