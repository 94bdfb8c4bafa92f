// Stands in for FyberPlugin.AdFormat: the kind of ad a callback is about.
namespace FyberPlugin
{
	public enum AdFormat
	{
		REWARDED_VIDEO,
	}
}
