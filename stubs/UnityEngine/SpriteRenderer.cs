// Stand-in for UnityEngine.SpriteRenderer: records the sprite it shows.
namespace UnityEngine
{
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
