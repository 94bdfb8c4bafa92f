// Stand-in for UnityEngine.RaycastHit2D: what a 2D ray hit.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		internal Collider2D hitCollider;
		internal Vector2 hitPoint;
		internal Vector2 hitNormal;
		internal float hitDistance;

		public Collider2D collider { get { return hitCollider; } }
		public Vector2 point { get { return hitPoint; } }
		public Vector2 normal { get { return hitNormal; } }
		public float distance { get { return hitDistance; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Rigidbody2D rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.hitCollider != null;
		}
	}
}
