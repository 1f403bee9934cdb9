// Stand-in for part of Unity 4's UnityEngine (outside code that can't be had here): plain sphere physics, with trigger and collision messages and rays.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public float mass = 1;
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime / mass; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.4f;
		public float rpm
		{
			get
			{
				Rigidbody body = attachedRigidbody;
				if (body == null) return 0;
				// The value comes from the body's forward speed as if the wheel rolled without
				// slip, unlike Unity, which simulates the wheel's own spin.
				return Vector3.Dot(body.velocity, body.transform.forward) / (2 * Mathf.PI * radius) * 60;
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		/// <summary>
		/// Only sphere colliders take part in overlaps and rays, so any other collider, wheels
		/// included, is never touched or hit here, unlike Unity.
		/// </summary>
		static List<SphereCollider> Colliders()
		{
			var list = new List<SphereCollider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is SphereCollider s && s.enabled && !s.destroyed) list.Add(s);
			return list;
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody body = c.attachedRigidbody;
			return body == null ? Vector3.zero : body.velocity;
		}

		static void Send(Collider to, string message, object arg)
		{
			foreach (Component c in to.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, message, arg);
		}

		static Collision Hit(SphereCollider own, SphereCollider other)
		{
			Vector3 a = own.worldCenter, b = other.worldCenter;
			float ra = own.worldRadius, rb = other.worldRadius;
			Vector3 point = a + (b - a) * (ra + rb > 0 ? ra / (ra + rb) : 0.5f);
			return new Collision { collider = other, relativeVelocity = Velocity(own) - Velocity(other), contacts = new[] { new ContactPoint { point = point } } };
		}

		// One step: bodies move by their velocity, then overlaps that begin or end send their messages.
		internal static void Step()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.activeInHierarchy ? go.rigidbody : null;
				if (body == null || body.isKinematic) continue;
				// Bodies move only by their own velocity, with no gravity, drag or push-back from
				// contacts, unlike Unity, which applies gravity by default and separates colliding
				// bodies.
				go.transform.position += body.velocity * Time.fixedDeltaTime;
				if (body.angularVelocity.sqrMagnitude > 0) go.transform.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * Time.fixedDeltaTime)) * go.transform.rotation;
			}
			List<SphereCollider> all = Colliders();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					SphereCollider a = all[i], b = all[j];
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.enabled || !b.enabled) continue;
					if (Vector3.Distance(a.worldCenter, b.worldCenter) >= a.worldRadius + b.worldRadius) continue;
					var pair = (a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					Rigidbody ba = a.attachedRigidbody, bb = b.attachedRigidbody;
					if (a.isTrigger || b.isTrigger)
					{
						if (ba == null && bb == null) continue;
						Send(a, "OnTriggerEnter", b);
						Send(b, "OnTriggerEnter", a);
					}
					else if ((ba != null && !ba.isKinematic) || (bb != null && !bb.isKinematic))
					{
						Collision ca = Hit(a, b), cb = Hit(b, a);
						Send(a, "OnCollisionEnter", ca);
						Send(b, "OnCollisionEnter", cb);
					}
				}
			foreach (var pair in touching)
			{
				if (now.Contains(pair)) continue;
				SphereCollider a = pair.Item1, b = pair.Item2;
				bool alive = all.Contains(a) && all.Contains(b) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && a.enabled && b.enabled;
				// Only trigger pairs get an exit message, and no OnCollisionExit or Stay messages
				// are sent, unlike Unity, which sends them.
				if (alive && (a.isTrigger || b.isTrigger))
				{
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		internal static void Reset() { touching.Clear(); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (SphereCollider s in Colliders())
			{
				if ((layerMask & (1 << s.gameObject.layer)) == 0) continue;
				Vector3 c = s.worldCenter;
				float r = s.worldRadius;
				Vector3 oc = origin - c;
				if (oc.sqrMagnitude <= r * r) continue;
				float b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
				if (disc < 0) continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0 || t > best) continue;
				best = t;
				found = true;
				Vector3 point = origin + d * t;
				hitInfo = new RaycastHit { point = point, collider = s };
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
		}
	}
}
