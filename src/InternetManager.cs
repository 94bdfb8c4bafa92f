using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Online status and the current date: from the time server at timeServerURL (a NIST daytime
/// line, "JJJJJ YY-MM-DD HH:MM:SS ..."), or the system clock when there is none or it fails.
/// </summary>
public class InternetManager : PersistentSingleton<InternetManager>
{
	public string timeServerURL = "";
	public InternetStatus internetStatus = InternetStatus.Offline;

	public event Action InternetOnline;
	public event Action<DateTime> InternetOrSystemTimeFetched;

	private static readonly Regex nistTime = new Regex(@"(\d{2}-\d{2}-\d{2}) (\d{2}:\d{2}:\d{2})");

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
		if (string.IsNullOrEmpty(timeServerURL))
		{
			TimeFetched(DateTime.Now);
		}
		else
		{
			StartCoroutine(FetchServerTime());
		}
	}

	private IEnumerator FetchServerTime()
	{
		WWW www = new WWW(timeServerURL);
		yield return www;
		DateTime time = DateTime.Now;
		if (string.IsNullOrEmpty(www.error))
		{
			GroupCollection groups = nistTime.Match(www.text).Groups;
			if (groups[0].Success)
			{
				time = DateTime.ParseExact(groups[1].Value + " " + groups[2].Value, "yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
			}
		}
		TimeFetched(time);
	}

	private void TimeFetched(DateTime time)
	{
		if (InternetOrSystemTimeFetched != null)
		{
			InternetOrSystemTimeFetched(time);
		}
	}
}
