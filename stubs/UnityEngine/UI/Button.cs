// Stands in for UnityEngine.UI.Button: onClick fires when the host presses a usable button.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void Press()
		{
			if (CanBeUsed())
			{
				onClick.Invoke();
			}
		}
	}
}
