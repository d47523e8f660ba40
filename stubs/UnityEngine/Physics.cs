// Stand-in for the game engine's physics: colliders as boxes lined up with the world axes, rays,
// rigidbodies with gravity and forces, contact and trigger messages, the character controller and
// wheel colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 half => Vector3.zero;
		internal Vector3 min => transform.position + center - half;
		internal Vector3 max => transform.position + center + half;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 half => size / 2;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 half => new Vector3(radius, radius, radius);
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2;
		public bool isGrounded;
		internal override Vector3 half => new Vector3(radius, height / 2, radius);

		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			var flags = CollisionFlags.None;
			foreach (var c in Physics.Solid().Where(c => c.gameObject != gameObject && !Physics.Ignored(this, c)))
			{
				var m = Physics.Separation(this, c);
				if (m == Vector3.zero) continue;
				transform.position += m;
				flags |= m.y > 0 ? CollisionFlags.Below : m.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, steerAngle;

		public float rpm => attachedRigidbody
			? Vector3.Dot(attachedRigidbody.velocity, transform.forward) / (2 * (float)Math.PI * radius) * 60 : 0;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = default;
			if (!Physics.Raycast(transform.TransformPoint(center), -transform.up, out var ground, suspensionDistance + radius))
				return false;
			hit.point = ground.point;
			hit.sidewaysSlip = attachedRigidbody ? Vector3.Dot(attachedRigidbody.velocity, transform.right) : 0;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool useGravity = true, freezeRotation;
		internal Vector3? moveTo;

		public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;
		public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force));
		/// <summary>
		/// The position is ignored, so no spin is added, unlike Unity, which also applies torque
		/// when the point is off the centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
		public void MovePosition(Vector3 position) => moveTo = position;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			ignored.Clear();
			touching.Clear();
		}

		static List<Collider> All() => Host.Live().SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled && !(c is WheelCollider)).ToList();
		internal static IEnumerable<Collider> Solid() => All().Where(c => !c.isTrigger);
		internal static bool Ignored(Collider a, Collider b) => ignored.Contains((a, b));

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static Vector3 Axis(int i, float d) => new Vector3(i == 0 ? d : 0, i == 1 ? d : 0, i == 2 ? d : 0);

		/// <summary>The shortest move that takes a out of b, along one axis; zero where they don't overlap.</summary>
		internal static Vector3 Separation(Collider a, Collider b)
		{
			Vector3 best = Vector3.zero;
			float depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float up = At(b.max, i) - At(a.min, i), down = At(a.max, i) - At(b.min, i);
				if (up <= 0 || down <= 0) return Vector3.zero;
				if (Math.Min(up, down) < depth)
				{
					depth = Math.Min(up, down);
					best = Axis(i, up < down ? up : -down);
				}
			}
			return best;
		}

		internal static bool Holds(Collider c, Vector3 p)
		{
			for (int i = 0; i < 3; i++)
				if (At(p, i) < At(c.min, i) || At(p, i) > At(c.max, i)) return false;
			return true;
		}

		static bool Touch(Collider a, Collider b)
		{
			for (int i = 0; i < 3; i++)
				if (At(a.min, i) > At(b.max, i) + 0.01f || At(b.min, i) > At(a.max, i) + 0.01f) return false;
			return true;
		}

		/// <summary>
		/// Passing -1 as the mask means objects on the Ignore Raycast layer are hit too, unlike
		/// Unity, whose default mask leaves that layer out.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
			Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) =>
			Raycast(origin, direction, out hitInfo, distance, -1);

		/// <summary>The nearest solid collider that the ray enters; one that holds the origin is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default;
			var d = direction.normalized;
			// Only colliders that aren't triggers are tested, unlike Unity, where rays hit
			// triggers by default.
			foreach (var c in Solid().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float near = 0, far = distance;
				var normal = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					float o = At(origin, i), di = At(d, i), lo = At(c.min, i), hi = At(c.max, i);
					if (Math.Abs(di) < 1e-7f)
					{
						if (o < lo || o > hi) far = -1;
						continue;
					}
					float t1 = (lo - o) / di, t2 = (hi - o) / di;
					if (Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						normal = Axis(i, di > 0 ? -1 : 1);
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && normal != Vector3.zero && (!hitInfo.collider || near < hitInfo.distance))
					hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = c };
			}
			return hitInfo.collider;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
			Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), -1);

		// Moves the rigidbodies, pushes them out of the solid colliders that have none, then tells
		// each touching pair about its contact or trigger.
		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (var rb in Host.Live().SelectMany(g => g.comps.OfType<Rigidbody>()))
			{
				if (rb.moveTo is Vector3 to) rb.transform.position = to;
				else
				{
					if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
					rb.transform.position += rb.velocity * dt;
				}
				rb.moveTo = null;
				foreach (var c in rb.gameObject.comps.OfType<Collider>().Where(c => c.enabled && !c.isTrigger && !(c is WheelCollider)))
					foreach (var s in Solid().Where(s => !s.attachedRigidbody && !Ignored(c, s)))
					{
						var m = Separation(c, s);
						if (m == Vector3.zero) continue;
						rb.transform.position += m;
						float into = Vector3.Dot(rb.velocity, m.normalized);
						if (into < 0) rb.velocity -= m.normalized * into;
						// Resting on a surface, it slows along it.
						if (m.y > 0) rb.velocity = new Vector3(rb.velocity.x * 0.8f, rb.velocity.y, rb.velocity.z * 0.8f);
					}
			}
			var all = All();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool trigger = a.isTrigger || b.isTrigger;
					// A pair with a trigger counts even when neither side has a rigidbody, unlike
					// Unity, which sends trigger messages only when one side has a rigidbody or
					// character controller.
					if (a.gameObject == b.gameObject || ra && ra == rb || Ignored(a, b) || !trigger && !ra && !rb || !Touch(a, b))
						continue;
					now.Add((a, b));
					Tell(a, b, (trigger ? "OnTrigger" : "OnCollision") + (touching.Contains((a, b)) ? "Stay" : "Enter"));
				}
			// Only pairs with a trigger are told when they part, so no OnCollisionExit is ever
			// sent, unlike Unity.
			foreach (var (a, b) in touching.Except(now))
				if ((a.isTrigger || b.isTrigger) && a && b && a.enabled && b.enabled && a.gameObject.live && b.gameObject.live)
					Tell(a, b, "OnTriggerExit");
			touching = now;
		}

		static void Tell(Collider a, Collider b, string message)
		{
			bool trigger = message.StartsWith("OnTrigger");
			Host.Send(a.gameObject, message, trigger ? b : new Collision { collider = b }, true, false);
			Host.Send(b.gameObject, message, trigger ? a : new Collision { collider = a }, true, false);
		}
	}
}
