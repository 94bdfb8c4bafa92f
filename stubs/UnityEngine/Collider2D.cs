// Stand-in for UnityEngine.Collider2D: a 2D shape, as an axis-aligned box or a circle in world space.
namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get { return owner.GetComponentInParent<Rigidbody2D>(); }
		}

		internal Vector2 WorldCenter
		{
			get { return transform.TransformPoint(LocalCenter); }
		}

		internal virtual Vector2 LocalCenter
		{
			get { return offset; }
		}

		internal Vector2 WorldScale
		{
			get
			{
				var s = transform.lossyScale;
				return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		internal virtual bool IsCircle
		{
			get { return false; }
		}

		internal virtual float WorldRadius
		{
			get { return 0f; }
		}

		internal virtual Vector2 WorldHalfSize
		{
			get
			{
				var r = WorldRadius;
				return new Vector2(r, r);
			}
		}

		internal float Bounciness
		{
			// Gives 0 without the collider's own material; Unity falls back on the attached
			// Rigidbody2D's material first.
			get { return (object)sharedMaterial == null ? 0f : sharedMaterial.bounciness; }
		}
	}
}
