// Stand-in for UnityEngine.SystemInfo: plain device values.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Engine stand-in"; } }
	}
}
