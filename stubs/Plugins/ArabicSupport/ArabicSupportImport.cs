// Stands in for the ArabicSupport namespace (Arabic text reshaping), which the game imports but calls nothing from.
namespace ArabicSupport
{
	internal static class ArabicSupportImport
	{
	}
}
