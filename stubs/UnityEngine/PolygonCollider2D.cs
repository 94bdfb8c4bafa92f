// Stand-in for UnityEngine.PolygonCollider2D: a polygon, taken as the box of its bounds.
namespace UnityEngine
{
	public sealed class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		Vector2 Min
		{
			get
			{
				var min = points[0];
				foreach (var p in points)
					min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				return min;
			}
		}

		Vector2 Max
		{
			get
			{
				var max = points[0];
				foreach (var p in points)
					max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
				return max;
			}
		}

		internal override Vector2 WorldHalfSize
		{
			get
			{
				var s = WorldScale;
				var size = Max - Min;
				return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f);
			}
		}

		internal override Vector2 LocalCenter
		{
			get { return offset + (Min + Max) / 2f; }
		}
	}
}
