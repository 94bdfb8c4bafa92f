// Stands in for the JsonFx.Json namespace (JSON reading), which the game imports but calls nothing from.
namespace JsonFx.Json
{
	internal static class JsonFxImport
	{
	}
}
