// Stands in for UnityEngine.UI.LayoutGroup: the base of layout groups; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
	}
}
