using System;
using System.Collections;
using ElmeNex.Core.Utils;

/// <summary>
/// Online status and the current date, from the system clock.
/// </summary>
public class InternetManager : PersistentSingleton<InternetManager>
{
	public InternetStatus internetStatus = InternetStatus.Offline;

	public event Action InternetOnline;
	public event Action<DateTime> InternetOrSystemTimeFetched;

	/// <summary>
	/// Every loaded scene checks the connection again, so the menu gets a fresh date.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		CheckInternetConnectionAsync();
	}

	public void CheckInternetConnectionAsync()
	{
		StartCoroutine(CheckInternetConnection());
	}

	/// <summary>
	/// No outside host is contacted: the check answers online on the next frame.
	/// </summary>
	private IEnumerator CheckInternetConnection()
	{
		internetStatus = InternetStatus.Checking;
		yield return null;
		internetStatus = InternetStatus.Online;
		if (InternetOnline != null)
		{
			InternetOnline();
		}
	}

	public void GetNistOrSystemDateAsync()
	{
		if (InternetOrSystemTimeFetched != null)
		{
			InternetOrSystemTimeFetched(DateTime.Now);
		}
	}
}
