// Stands in for Facebook.Unity.AccessToken: the local player's session, with the permissions granted.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string userId, IEnumerable<string> permissions)
		{
			UserId = userId;
			Permissions = permissions;
		}

		public string UserId { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }
	}
}
