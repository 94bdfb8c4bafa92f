// Stand-in for UnityEngine.Sprite: art, a blank placeholder.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Rect rect = new Rect(0f, 0f, 100f, 100f);
	}
}
