// Stands in for Helpshift.HelpshiftSdk (support service): prints the calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Helpshift
{
	public class HelpshiftSdk
	{
		private static HelpshiftSdk instance;

		public static HelpshiftSdk getInstance()
		{
			if (instance == null)
			{
				instance = new HelpshiftSdk();
			}
			return instance;
		}

		public void install()
		{
			Record("install");
		}

		public void showFAQs()
		{
			// Only logs, where the Helpshift SDK opens its FAQ screen.
			Record("showFAQs");
		}

		public void registerDeviceToken(string deviceToken)
		{
			Record("registerDeviceToken " + deviceToken);
		}

		public void updateMetaData(Dictionary<string, object> metaData)
		{
			Record("updateMetaData " + string.Join(", ", metaData.Select(entry => entry.Key + "=" + Describe(entry.Value))));
		}

		private static string Describe(object value)
		{
			string[] list = value as string[];
			return list != null ? "[" + string.Join(", ", list) + "]" : value.ToString();
		}

		private void Record(string call)
		{
			Debug.Log("Helpshift: " + call);
		}
	}
}
