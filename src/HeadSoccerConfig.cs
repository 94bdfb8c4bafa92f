using ElmeNex.Core.App;
using ElmeNex.Core.SaveGame.Data;

/// <summary>
/// The game's AppConfig: the server-tunable settings, which start at their defaults until the
/// server file replaces them, and HeadSoccerUser as the saved user.
/// </summary>
public class HeadSoccerConfig : AppConfig
{
	public ServerDataSave serverDataSave = new ServerDataSave();

	public override UserData CreateUser()
	{
		return new HeadSoccerUser();
	}
}
