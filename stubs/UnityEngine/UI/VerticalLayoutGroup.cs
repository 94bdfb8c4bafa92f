// Stands in for UnityEngine.UI.VerticalLayoutGroup: a column layout; children keep their places.
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
