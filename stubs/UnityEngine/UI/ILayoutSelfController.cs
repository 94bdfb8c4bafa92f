// Stands in for UnityEngine.UI.ILayoutSelfController: a layout controller of its own rect.
namespace UnityEngine.UI
{
	public interface ILayoutSelfController : ILayoutController
	{
	}
}
