// Stands in for Facebook.Unity.IFacebookCallbackHandler: the SDK's callback handler interface, which the mobile one extends.
namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}
}
