using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Runs an action once the user is logged in to Facebook, logging in first when needed.
/// </summary>
public static class FacebookHelper
{
	public static IEnumerator FBLogged(Action onLogged)
	{
		if (!FB.IsLoggedIn)
		{
			bool answered = false;
			FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, result => answered = true);
			yield return new WaitUntil(() => answered);
		}

		if (FB.IsLoggedIn)
			onLogged();
	}
}
