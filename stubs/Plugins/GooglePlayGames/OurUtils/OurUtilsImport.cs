// Stands in for the GooglePlayGames.OurUtils namespace, which the game imports but names nothing from.
namespace GooglePlayGames.OurUtils
{
	internal static class OurUtilsImport
	{
	}
}
