// Stand-in for UnityEngine.BoxCollider2D: an axis-aligned box.
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Vector2 WorldHalfSize
		{
			get
			{
				var s = WorldScale;
				return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f);
			}
		}
	}
}
