// Stands in for UnityEngine.UI.Extensions.VRInputModule (UI Extensions): the VR cursor's pointer; a submit presses the button under it.
namespace UnityEngine.UI.Extensions
{
	public static class VRInputModule
	{
		public static Vector3 cursorPosition;

		// The stand-in UI has no hover state, so entering and leaving a control changes nothing.
		public static void PointerEnter(GameObject obj)
		{
		}

		public static void PointerExit(GameObject obj)
		{
		}

		public static void PointerSubmit(GameObject obj)
		{
			Button button = obj.GetComponent<Button>();
			if (button != null)
			{
				button.Press();
			}
		}
	}
}
