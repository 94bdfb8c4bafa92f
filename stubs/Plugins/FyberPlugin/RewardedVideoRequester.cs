// Stands in for FyberPlugin.RewardedVideoRequester: every request is answered, after a moment, with a video available.
using UnityEngine;

namespace FyberPlugin
{
	public class RewardedVideoRequester
	{
		private const float RequestDelay = 0.5f;

		private bool notifyUserOnCompletion = true;

		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		public RewardedVideoRequester NotifyUserOnCompletion(bool notify)
		{
			notifyUserOnCompletion = notify;
			return this;
		}

		public void Request()
		{
			Debug.Log("Fyber: rewarded video requested");
			Ad ad = new Ad(AdFormat.REWARDED_VIDEO, notifyUserOnCompletion);
			PluginRunner.Later(RequestDelay, () => FyberCallback.RaiseAdAvailable(ad));
		}
	}
}
