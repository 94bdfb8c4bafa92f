// Stands in for UnityEngine.SocialPlatforms.IUserProfile: a player known to the social platform.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}
}
