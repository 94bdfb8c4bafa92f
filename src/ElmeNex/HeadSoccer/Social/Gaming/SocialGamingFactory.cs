namespace ElmeNex.HeadSoccer.Social.Gaming
{
	public static class SocialGamingFactory
	{
		private static readonly ISocialGaming s_platform = new PlayGamesSocialGaming();

		/// <summary>
		/// The platform's service. With loginIfNeeded, a player not signed in is asked to sign in.
		/// </summary>
		public static ISocialGaming Build(bool loginIfNeeded = true)
		{
			if (loginIfNeeded && !s_platform.IsUserAuthenticated())
			{
				s_platform.LoginToService();
			}
			return s_platform;
		}
	}
}
