// Stand-in for UnityEngine.Collision2D: what a solid 2D contact touched.
namespace UnityEngine
{
	public class Collision2D
	{
		readonly Collider2D other;
		readonly Collider2D self;
		readonly Vector2 velocity;

		internal Collision2D(Collider2D other, Collider2D self, Vector2 relativeVelocity)
		{
			this.other = other;
			this.self = self;
			velocity = relativeVelocity;
		}

		public Collider2D collider { get { return other; } }
		public GameObject gameObject { get { return other.gameObject; } }
		public Transform transform { get { return other.transform; } }
		public Rigidbody2D rigidbody { get { return other.attachedRigidbody; } }
		public Vector2 relativeVelocity { get { return velocity; } }
	}
}
