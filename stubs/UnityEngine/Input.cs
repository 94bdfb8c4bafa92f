// Stand-in for UnityEngine.Input: a device with no mouse, touch or game pad; the match's controls are on-screen buttons the host presses.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}
	}
}
