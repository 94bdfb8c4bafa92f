// Stands in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup: the base of row and column layouts.
namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
	}
}
