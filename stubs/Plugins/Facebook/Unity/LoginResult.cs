// Stands in for the Facebook SDK's login result: the local player logged in.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class LoginResult : ILoginResult
	{
		public LoginResult(AccessToken accessToken)
		{
			AccessToken = accessToken;
			ResultDictionary = new Dictionary<string, object> { { "user_id", accessToken.UserId } };
			RawResult = "{\"user_id\":\"" + accessToken.UserId + "\"}";
		}

		public AccessToken AccessToken { get; private set; }

		public string Error
		{
			// Always null in this stub, unlike the Facebook SDK, whose result gives the error of a
			// failed login.
			get { return null; }
		}

		public bool Cancelled
		{
			get { return false; }
		}

		public string RawResult { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }
	}
}
