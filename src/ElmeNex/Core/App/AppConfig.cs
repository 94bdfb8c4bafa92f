using ElmeNex.Core.SaveGame.Data;

namespace ElmeNex.Core.App
{
	/// <summary>
	/// What one game gives the app: its settings and the kind of user it saves.
	/// </summary>
	public abstract class AppConfig
	{
		/// <summary>
		/// A new user with its defaults.
		/// </summary>
		public abstract UserData CreateUser();
	}
}
