// Stand-in for UnityEngine.Rigidbody2D: a body moved by velocity and gravity in fixed steps.
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public bool freezeRotation { get; set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		internal float InverseMass
		{
			get { return isKinematic || mass <= 0f ? 0f : 1f / mass; }
		}
	}
}
