// Stands in for Facebook.Unity.FB (Facebook SDK): init completes, a local player logs in, a Graph API call is printed and answered as sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		private const string LocalUserId = "local";

		private static AccessToken accessToken;
		private static int posts;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return accessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			Debug.Log("FB: initialized");
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("FB: ActivateApp");
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// Grants every requested permission and calls back at once, unlike the Facebook SDK,
			// which asks the user in a dialog and answers later.
			accessToken = new AccessToken(LocalUserId, permissions != null ? permissions.ToList() : new List<string>());
			Debug.Log("FB: logged in " + LocalUserId + " with " + string.Join(", ", accessToken.Permissions));
			if (callback != null) callback(new LoginResult(accessToken));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
		{
			string id = LocalUserId + "_" + ++posts;
			Debug.Log("FB: " + method + " " + query + " sent as " + id);
			if (callback != null) callback(new GraphResult(id));
		}
	}
}
