/*
 * Declares Facebook callback delegates and enums; FacebookDelegate only accepts IResult types as
 * its argument.
 */
using Facebook.Unity.Mobile;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum OGActionType
	{
		SEND,

		ASKFOR,

		TURN,
	}

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}
}
