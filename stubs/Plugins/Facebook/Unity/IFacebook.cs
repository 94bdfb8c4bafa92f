// Stands in for Facebook.Unity.IFacebook: the SDK's platform interface, which the mobile one extends.
namespace Facebook.Unity
{
	internal interface IFacebook
	{
	}
}
