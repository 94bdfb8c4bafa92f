// Stands in for UnityEngine.UI.ScrollRect: a scroll view whose position is kept, nothing scrolls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition;
	}
}
