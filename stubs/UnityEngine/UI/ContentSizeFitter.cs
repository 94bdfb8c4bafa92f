// Stands in for UnityEngine.UI.ContentSizeFitter: sizes a rect to its content; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ContentSizeFitter : UIBehaviour
	{
	}
}
