// Stand-in for UnityEngine.RaycastHit2D: what a 2D ray hit.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		internal Collider2D hitCollider;
		internal Vector2 hitPoint;

		public Collider2D collider { get { return hitCollider; } }
		public Vector2 point { get { return hitPoint; } }
	}
}
