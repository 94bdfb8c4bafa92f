// Stands in for UnityEngine.SocialPlatforms.ILocalUser: the player on this device, who signs in to the social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}
