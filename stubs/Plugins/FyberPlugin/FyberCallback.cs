// Stands in for FyberPlugin.FyberCallback: the rewarded-video events the ads stand-in raises.
using System;

namespace FyberPlugin
{
	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<AdResult> AdFinished;
		public static event Action<RequestError> RequestFail;

		internal static void RaiseAdAvailable(Ad ad)
		{
			if (AdAvailable != null) AdAvailable(ad);
		}

		internal static void RaiseAdFinished(AdResult result)
		{
			if (AdFinished != null) AdFinished(result);
		}
	}
}
