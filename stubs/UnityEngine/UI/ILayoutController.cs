// Stands in for UnityEngine.UI.ILayoutController: a component that sets rect sizes in layout passes.
namespace UnityEngine.UI
{
	public interface ILayoutController
	{
		void SetLayoutHorizontal();
		void SetLayoutVertical();
	}
}
