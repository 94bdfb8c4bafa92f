// Stands in for UnityEngine.EventSystems.EventTrigger: pointer down/up events of a held on-screen control, fired by the host.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventTrigger : MonoBehaviour
	{
		public UnityEvent pointerDown = new UnityEvent();
		public UnityEvent pointerUp = new UnityEvent();

		public void OnPointerDown()
		{
			if (isActiveAndEnabled)
			{
				pointerDown.Invoke();
			}
		}

		public void OnPointerUp()
		{
			pointerUp.Invoke();
		}
	}
}
