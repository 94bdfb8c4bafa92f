// Stand-in for UnityEngine.CircleCollider2D: a circle.
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override bool IsCircle
		{
			get { return true; }
		}

		internal override float WorldRadius
		{
			get
			{
				var s = WorldScale;
				return radius * Mathf.Max(s.x, s.y);
			}
		}
	}
}
