// Stands in for UnityEngine.UI.ToggleGroup: groups toggles so one is on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
	}
}
