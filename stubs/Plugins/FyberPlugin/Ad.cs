// Stands in for FyberPlugin.Ad: a video that, once started, plays for a moment and reports itself watched and closed.
using UnityEngine;

namespace FyberPlugin
{
	public class Ad
	{
		private const float PlayTime = 1f;

		private readonly bool notifyUserOnCompletion;

		internal Ad(AdFormat adFormat, bool notifyUserOnCompletion)
		{
			AdFormat = adFormat;
			this.notifyUserOnCompletion = notifyUserOnCompletion;
		}

		public AdFormat AdFormat { get; private set; }

		public void Start()
		{
			Debug.Log("Fyber: playing " + AdFormat);
			PluginRunner.Later(PlayTime, Finish);
		}

		private void Finish()
		{
			if (notifyUserOnCompletion)
			{
				Debug.Log("Fyber: thanks for watching");
			}
			FyberCallback.RaiseAdFinished(new AdResult(AdFormat, "CLOSE_FINISHED"));
		}
	}
}
