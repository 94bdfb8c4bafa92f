/*
 * Adds completion hooks for app invites and deferred links, each receiving a message string.
 */
using UnityEngine;

namespace Facebook.Unity.Mobile
{
	internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
	{
		void OnAppInviteComplete(string message);
		void OnFetchDeferredAppLinkComplete(string message);
	}
}
