using System;

namespace ElmeNex.Core.Data
{
	/// <summary>
	/// Raised when a CryptedData value no longer matches its check, that is, when its memory was
	/// changed from outside.
	/// </summary>
	public static class CryptedDataMonitor
	{
		public static event Action OnTamperDetected;

		internal static void ReportTamper()
		{
			if (OnTamperDetected != null)
			{
				OnTamperDetected();
			}
		}
	}
}
