// Stand-in for UnityEngine.GUIStyle: immediate-mode GUI text style.
namespace UnityEngine
{
	public sealed class GUIStyle
	{
		public FontStyle fontStyle { get; set; }
	}
}
