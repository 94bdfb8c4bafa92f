// Stands in for Facebook.Unity.IAppInviteResult: the result of an app invite.
namespace Facebook.Unity
{
	public interface IAppInviteResult : IResult
	{
	}
}
