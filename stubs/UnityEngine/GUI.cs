// Stand-in for UnityEngine.GUI: immediate-mode GUI; the stand-in has no screen to draw on.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
			// Nothing is drawn: OnGUI is a debug overlay and the stand-in renders no IMGUI.
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			// Nothing is drawn: OnGUI is a debug overlay and the stand-in renders no IMGUI.
		}
	}
}
