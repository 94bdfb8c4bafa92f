// Stands in for UnityEngine.UI.Selectable: a UI control that can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		protected bool CanBeUsed()
		{
			return interactable && isActiveAndEnabled;
		}
	}
}
