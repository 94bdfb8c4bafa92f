// Stand-in for UnityEngine.Physics2D: plain 2D physics (gravity, box and circle contacts, triggers, raycasts).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static float velocityThreshold = 1f;

		const float Skin = 0.01f;
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			var bodies = new List<Rigidbody2D>();
			var colliders = new List<Collider2D>();
			foreach (var go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
					{
						if (c is Rigidbody2D body)
							bodies.Add(body);
						else if (c is Collider2D collider && collider.isEnabled)
							colliders.Add(collider);
					}
			foreach (var body in bodies)
				Move(body, dt);
			var triggers = new HashSet<(Collider2D, Collider2D)>();
			var solid = new HashSet<(Collider2D, Collider2D)>();
			for (var i = 0; i < colliders.Count; i++)
				for (var j = i + 1; j < colliders.Count; j++)
					Contact(colliders[i], colliders[j], triggers, solid);
			var triggersBefore = touching;
			var contactsBefore = contacts;
			touching = triggers;
			contacts = solid;
			foreach (var pair in triggers)
				Notify(pair, triggersBefore.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D", false);
			// A pair whose collider was destroyed gets no exit message here, while Unity, with
			// Physics2D.callbacksOnDisable on by default, sends OnTriggerExit2D and
			// OnCollisionExit2D when a collider is disabled or destroyed.
			foreach (var pair in triggersBefore)
				if (!triggers.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
					Notify(pair, "OnTriggerExit2D", false);
			foreach (var pair in solid)
				Notify(pair, contactsBefore.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D", true);
			foreach (var pair in contactsBefore)
				if (!solid.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
					Notify(pair, "OnCollisionExit2D", true);
		}

		static void Move(Rigidbody2D body, float dt)
		{
			if (!body.isKinematic)
				body.velocity += gravity * body.gravityScale * dt;
			body.position += body.velocity * dt;
			if (!body.freezeRotation && body.angularVelocity != 0f)
				body.transform.Rotate(0f, 0f, body.angularVelocity * dt);
		}

		static void Contact(Collider2D a, Collider2D b, HashSet<(Collider2D, Collider2D)> triggers, HashSet<(Collider2D, Collider2D)> solid)
		{
			var bodyA = a.attachedRigidbody;
			var bodyB = b.attachedRigidbody;
			if ((object)bodyA == bodyB)
				return;
			Vector2 normal;
			float depth;
			var trigger = a.isTrigger || b.isTrigger;
			if (!Overlap(a, b, trigger ? 0f : Skin, out normal, out depth))
				return;
			if (trigger)
			{
				triggers.Add((a, b));
				return;
			}
			var invA = (object)bodyA == null ? 0f : bodyA.InverseMass;
			var invB = (object)bodyB == null ? 0f : bodyB.InverseMass;
			if (invA + invB <= 0f)
				return;
			var velocityA = (object)bodyA == null ? Vector2.zero : bodyA.velocity;
			var velocityB = (object)bodyB == null ? Vector2.zero : bodyB.velocity;
			solid.Add((a, b));
			depth -= Skin;
			if (depth <= 0f)
				return;
			if (invA > 0f)
				bodyA.position += normal * (depth * invA / (invA + invB));
			if (invB > 0f)
				bodyB.position -= normal * (depth * invB / (invA + invB));
			var closing = Vector2.Dot(velocityA - velocityB, normal);
			if (closing >= 0f)
				return;
			var bounce = -closing < velocityThreshold ? 0f : Mathf.Max(a.Bounciness, b.Bounciness);
			// Only the velocity along the normal changes; Unity also applies friction from the
			// colliders' physics materials, which slows sliding along the surface.
			var impulse = -(1f + bounce) * closing / (invA + invB);
			if (invA > 0f)
				bodyA.velocity = velocityA + normal * (impulse * invA);
			if (invB > 0f)
				bodyB.velocity = velocityB - normal * (impulse * invB);
		}

		// The normal points from b to a.
		// a is grown by skin, so shapes closer than skin count as touching.
		static bool Overlap(Collider2D a, Collider2D b, float skin, out Vector2 normal, out float depth)
		{
			var grow = new Vector2(skin, skin);
			if (a.IsCircle && b.IsCircle)
				return CircleCircle(a.WorldCenter, a.WorldRadius + skin, b.WorldCenter, b.WorldRadius, out normal, out depth);
			if (a.IsCircle)
				return CircleBox(a.WorldCenter, a.WorldRadius + skin, b.WorldCenter, b.WorldHalfSize, out normal, out depth);
			if (b.IsCircle)
			{
				var hit = CircleBox(b.WorldCenter, b.WorldRadius, a.WorldCenter, a.WorldHalfSize + grow, out normal, out depth);
				normal = -normal;
				return hit;
			}
			return BoxBox(a.WorldCenter, a.WorldHalfSize + grow, b.WorldCenter, b.WorldHalfSize, out normal, out depth);
		}

		static bool CircleCircle(Vector2 ca, float ra, Vector2 cb, float rb, out Vector2 normal, out float depth)
		{
			var d = ca - cb;
			var distance = d.magnitude;
			depth = ra + rb - distance;
			normal = distance > 1e-6f ? d / distance : Vector2.up;
			return depth > 0f;
		}

		static bool CircleBox(Vector2 c, float r, Vector2 box, Vector2 half, out Vector2 normal, out float depth)
		{
			var local = c - box;
			var inside = Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y;
			if (inside)
			{
				var px = half.x - Mathf.Abs(local.x);
				var py = half.y - Mathf.Abs(local.y);
				if (px < py)
				{
					normal = new Vector2(Mathf.Sign(local.x), 0f);
					depth = px + r;
				}
				else
				{
					normal = new Vector2(0f, Mathf.Sign(local.y));
					depth = py + r;
				}
				return true;
			}
			var closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
			var d = local - closest;
			var distance = d.magnitude;
			depth = r - distance;
			normal = distance > 1e-6f ? d / distance : Vector2.up;
			return depth > 0f;
		}

		/// <summary>
		/// Boxes are compared as axis-aligned, so a body turned by angularVelocity keeps its
		/// unrotated shape for contacts and raycasts, unlike Unity, which collides and raycasts
		/// rotated boxes.
		/// </summary>
		static bool BoxBox(Vector2 ca, Vector2 ha, Vector2 cb, Vector2 hb, out Vector2 normal, out float depth)
		{
			var d = ca - cb;
			var px = ha.x + hb.x - Mathf.Abs(d.x);
			var py = ha.y + hb.y - Mathf.Abs(d.y);
			if (px < py)
			{
				normal = new Vector2(Mathf.Sign(d.x), 0f);
				depth = px;
			}
			else
			{
				normal = new Vector2(0f, Mathf.Sign(d.y));
				depth = py;
			}
			return px > 0f && py > 0f;
		}

		// solid is false for triggers, which pass the other collider instead of a Collision2D.
		static void Notify((Collider2D, Collider2D) pair, string message, bool solid)
		{
			Notify(pair.Item1, pair.Item2, message, solid ? new Collision2D(pair.Item2) : null);
			Notify(pair.Item2, pair.Item1, message, solid ? new Collision2D(pair.Item1) : null);
		}

		static void Notify(Collider2D self, Collider2D other, string message, Collision2D collision)
		{
			object arg = (object)collision ?? other;
			Send(self.gameObject, arg, message);
			var body = self.attachedRigidbody;
			if ((object)body != null && body.gameObject != self.gameObject)
				Send(body.gameObject, arg, message);
		}

		static void Send(GameObject go, object arg, string message)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					Messages.Send(mb, message, arg);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var dir = direction.normalized;
			var best = new RaycastHit2D();
			var bestDistance = distance;
			foreach (Collider2D c in Engine.FindActive(typeof(Collider2D)))
			{
				if (!c.isEnabled || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (RayHit(c, origin, dir, out t) && t <= bestDistance)
				{
					bestDistance = t;
					best = new RaycastHit2D { hitCollider = c, hitPoint = origin + dir * t };
				}
			}
			return best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			// Every layer is tested here, while Unity's overload without a mask uses
			// Physics2D.DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
			return Raycast(origin, direction, distance, ~0);
		}

		static bool RayHit(Collider2D c, Vector2 origin, Vector2 dir, out float t)
		{
			var center = c.WorldCenter;
			t = 0f;
			if (c.IsCircle)
			{
				var r = c.WorldRadius;
				var m = origin - center;
				var b = Vector2.Dot(m, dir);
				var k = Vector2.Dot(m, m) - r * r;
				if (k <= 0f)
					return true;
				var disc = b * b - k;
				if (b > 0f || disc < 0f)
					return false;
				t = -b - Mathf.Sqrt(disc);
				return true;
			}
			var half = c.WorldHalfSize;
			var min = center - half;
			var max = center + half;
			float tMin = 0f, tMax = float.MaxValue;
			if (!Slab(origin.x, dir.x, min.x, max.x, ref tMin, ref tMax))
				return false;
			if (!Slab(origin.y, dir.y, min.y, max.y, ref tMin, ref tMax))
				return false;
			t = tMin;
			return true;
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Mathf.Abs(d) < 1e-8f)
				return o >= min && o <= max;
			var t1 = (min - o) / d;
			var t2 = (max - o) / d;
			if (t1 > t2)
			{
				var swap = t1;
				t1 = t2;
				t2 = swap;
			}
			if (t1 > tMin)
				tMin = t1;
			tMax = Mathf.Min(tMax, t2);
			return tMin <= tMax;
		}

		internal static void Clear()
		{
			touching = new HashSet<(Collider2D, Collider2D)>();
			contacts = new HashSet<(Collider2D, Collider2D)>();
		}
	}
}
