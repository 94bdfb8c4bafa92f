// Stands in for the UniRx namespace (reactive extensions), which the game imports but calls nothing from.
namespace UniRx
{
	internal static class UniRxImport
	{
	}
}
