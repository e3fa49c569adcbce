// Stand-in of the Unity engine: 3D physics. Bodies, box and sphere colliders (as world axis-aligned boxes
// for contacts), raycasts, and the fixed step that moves bodies and sends trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	/// <summary>
	/// Bodies only translate in this stub: there is no angular velocity, torque or rotation from
	/// contacts, unlike Unity's Rigidbody.
	/// </summary>
	public class Rigidbody : Component {
		[System.NonSerialized] Vector3 m_velocity;
		// Velocity change per second (Force, Acceleration) and at once (Impulse, VelocityChange), applied by the next step.
		[System.NonSerialized] internal Vector3 m_force;
		[System.NonSerialized] internal Vector3 m_impulse;
		float m_mass = 1f;
		float m_drag = 0f;
		bool m_useGravity = true;
		bool m_isKinematic = false;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		public float mass { get { return m_mass; } set { m_mass = value; } }
		public float drag { get { return m_drag; } set { m_drag = value; } }
		public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }
		public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force: m_force += force / m_mass; break;
				case ForceMode.Acceleration: m_force += force; break;
				case ForceMode.Impulse: m_impulse += force / m_mass; break;
				case ForceMode.VelocityChange: m_impulse += force; break;
			}
		}
	}

	public class Collider : Component {
		bool m_enabled = true;
		bool m_isTrigger = false;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) {
			Vector3 min = bounds.min, max = bounds.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		// A ray starting inside the collider hits nothing, as in Unity.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			float distance;
			Vector3 normal;
			hitInfo = new RaycastHit();
			if (!Intersect(ray, maxDistance, out distance, out normal)) return false;
			hitInfo = new RaycastHit(this, ray.GetPoint(distance), normal, distance);
			return true;
		}

		internal virtual bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal) {
			// Every collider but a sphere is raycast as its world axis-aligned bounds, so a
			// rotated BoxCollider is hit where its bounding box is, not where Unity's oriented box
			// would be.
			return Physics.RayBox(ray, bounds, maxDistance, out distance, out normal);
		}
	}

	public class BoxCollider : Collider {
		Vector3 m_center = Vector3.zero;
		Vector3 m_size = Vector3.one;

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }

		public override Bounds bounds {
			get {
				Vector3 e = m_size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(m_center - e), Vector3.zero);
				for (int i = 1; i < 8; i++) {
					Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
					b.Encapsulate(transform.TransformPoint(m_center + corner));
				}
				return b;
			}
		}
	}

	public class SphereCollider : Collider {
		Vector3 m_center = Vector3.zero;
		float m_radius = 0.5f;

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public float radius { get { return m_radius; } set { m_radius = value; } }

		float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return m_radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds {
			get {
				float r = worldRadius;
				return new Bounds(transform.TransformPoint(m_center), new Vector3(r, r, r) * 2f);
			}
		}

		internal override bool Intersect(Ray ray, float maxDistance, out float distance, out Vector3 normal) {
			Vector3 c = transform.TransformPoint(m_center);
			float r = worldRadius;
			Vector3 o = ray.origin - c;
			distance = 0;
			normal = Vector3.zero;
			float b = Vector3.Dot(o, ray.direction);
			float q = o.sqrMagnitude - r * r;
			if (q <= 0) return false;
			float disc = b * b - q;
			if (disc < 0) return false;
			distance = -b - Mathf.Sqrt(disc);
			if (distance < 0 || distance > maxDistance) return false;
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public struct RaycastHit {
		Vector3 m_point;
		Vector3 m_normal;
		float m_distance;
		Collider m_collider;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) {
			m_collider = collider;
			m_point = point;
			m_normal = normal;
			m_distance = distance;
		}

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
		public float distance { get { return m_distance; } }
		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		public Transform transform {
			get {
				if (m_collider == null) return null;
				Rigidbody body = m_collider.attachedRigidbody;
				return body != null ? body.transform : m_collider.transform;
			}
		}
	}

	public struct ContactPoint {
		Vector3 m_point;
		Vector3 m_normal;

		internal ContactPoint(Vector3 point, Vector3 normal) { m_point = point; m_normal = normal; }

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
	}

	// What one side of a solid contact is told about the other side.
	public class Collision {
		Collider m_collider;
		Vector3 m_relativeVelocity;
		ContactPoint[] m_contacts;

		/// <summary>
		/// Each Collision here holds exactly one contact point, while Unity reports all contact
		/// points of the pair.
		/// </summary>
		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint contact) {
			m_collider = other;
			m_relativeVelocity = relativeVelocity;
			m_contacts = new ContactPoint[] { contact };
		}

		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider.gameObject; } }
		public Rigidbody rigidbody { get { return m_collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : m_collider.transform; } }
		public Vector3 relativeVelocity { get { return m_relativeVelocity; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Longest move of a body in one sub-step, so a 0.11 ball can't cross a 0.1 collider.
		const float MaxMove = 0.05f;
		// Boxes closer than this count as touching, so a resting body stays in contact.
		const float Skin = 0.005f;

		class Contact {
			public Collider a, b;
			public bool trigger;
			public Vector3 point, normal; // normal points from b to a
			public Vector3 va, vb;
		}

		static List<Contact> s_contacts = new List<Contact>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (c.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance)) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Slab test of a ray against a box; a ray starting inside hits nothing.
		internal static bool RayBox(Ray ray, Bounds b, float maxDistance, out float distance, out Vector3 normal) {
			distance = 0;
			normal = Vector3.zero;
			if (b.Contains(ray.origin)) return false;
			Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float oa = Get(o, axis), da = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
				if (Mathf.Abs(da) < 1e-8f) {
					if (oa < lo || oa > hi) return false;
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				float sign = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
				if (t1 > tNear) { tNear = t1; normal = Axis(axis, sign); }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar || tFar < 0) return false;
			}
			if (tNear < 0 || tNear > maxDistance) return false;
			distance = tNear;
			return true;
		}

		internal static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		internal static Vector3 Axis(int axis, float sign) { return new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0); }

		// Overlap of two boxes (up to skin apart). normal points from b to a along the axis of least penetration.
		static bool Overlap(Bounds a, Bounds b, float skin, out Vector3 normal, out float depth) {
			normal = Vector3.zero;
			depth = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++) {
				float down = Get(a.max, axis) - Get(b.min, axis);
				float up = Get(b.max, axis) - Get(a.min, axis);
				float d = Mathf.Min(down, up);
				if (d < -skin) return false;
				if (d < depth) {
					depth = d;
					normal = Axis(axis, down < up ? -1f : 1f);
				}
			}
			return true;
		}

		static bool Pairs(Collider a, Rigidbody ra, Collider b, Rigidbody rb, out bool trigger) {
			trigger = a.isTrigger || b.isTrigger;
			if ((ra == null && rb == null) || ra == rb) return false;
			return trigger || (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
		}

		static Contact Find(List<Contact> list, Collider a, Collider b) {
			foreach (Contact c in list) {
				if ((ReferenceEquals(c.a, a) && ReferenceEquals(c.b, b)) || (ReferenceEquals(c.a, b) && ReferenceEquals(c.b, a))) return c;
			}
			return null;
		}

		static void Touch(List<Contact> touching, Collider a, Bounds ba, Rigidbody ra, Collider b, Bounds bb, Rigidbody rb, float skin) {
			bool trigger;
			Vector3 normal;
			float depth;
			// Contacts for every collider shape, spheres included, are found from world bounding
			// boxes, so two spheres touch as soon as their boxes do, which is sooner than Unity's
			// sphere shapes would touch.
			if (!Pairs(a, ra, b, rb, out trigger) || Find(touching, a, b) != null || !Overlap(ba, bb, skin, out normal, out depth)) return;
			Vector3 p = ba.center, min = bb.min, max = bb.max;
			Contact c = new Contact();
			c.a = a;
			c.b = b;
			c.trigger = trigger;
			c.point = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
			c.normal = normal;
			c.va = ra != null ? ra.velocity : Vector3.zero;
			c.vb = rb != null ? rb.velocity : Vector3.zero;
			touching.Add(c);
		}

		// One fixed step: moves the non-kinematic bodies, then sends trigger and collision messages.
		internal static void Step(float dt) {
			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (c.enabled) colliders.Add(c);
			}
			int n = colliders.Count;
			Bounds[] boxes = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) {
				boxes[i] = colliders[i].bounds;
				bodies[i] = colliders[i].attachedRigidbody;
			}

			List<Contact> touching = new List<Contact>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				if (body.isKinematic) {
					body.m_force = Vector3.zero;
					body.m_impulse = Vector3.zero;
					continue;
				}
				Move(body, dt, colliders, boxes, bodies, touching);
			}

			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Touch(touching, colliders[i], boxes[i], bodies[i], colliders[j], boxes[j], bodies[j], Skin);
				}
			}

			List<Contact> previous = s_contacts;
			s_contacts = touching;
			foreach (Contact c in previous) {
				Contact now = Find(touching, c.a, c.b);
				if ((now == null || now.trigger != c.trigger) && Alive(c.a) && Alive(c.b)) Send(c, c.trigger ? "OnTriggerExit" : "OnCollisionExit");
			}
			foreach (Contact c in touching) {
				Contact before = Find(previous, c.a, c.b);
				bool stay = before != null && before.trigger == c.trigger;
				if (Alive(c.a) && Alive(c.b)) Send(c, c.trigger ? (stay ? "OnTriggerStay" : "OnTriggerEnter") : (stay ? "OnCollisionStay" : "OnCollisionEnter"));
			}
		}

		static void Move(Rigidbody body, float dt, List<Collider> colliders, Bounds[] boxes, Rigidbody[] bodies, List<Contact> touching) {
			Vector3 v = body.velocity + body.m_force * dt + body.m_impulse;
			if (body.useGravity) v += gravity * dt;
			v *= Mathf.Clamp01(1f - body.drag * dt);
			body.m_force = Vector3.zero;
			body.m_impulse = Vector3.zero;
			body.velocity = v;

			List<int> own = new List<int>();
			for (int i = 0; i < colliders.Count; i++) {
				if (bodies[i] == body) own.Add(i);
			}

			int steps = Mathf.Max(1, Mathf.CeilToInt(v.magnitude * dt / MaxMove));
			float h = dt / steps;
			for (int s = 0; s < steps; s++) {
				body.transform.position += body.velocity * h;
				foreach (int i in own) {
					boxes[i] = colliders[i].bounds;
					for (int j = 0; j < colliders.Count; j++) {
						if (bodies[j] == body) continue;
						Touch(touching, colliders[i], boxes[i], body, colliders[j], boxes[j], bodies[j], 0f);
						Vector3 normal;
						float depth;
						if (colliders[i].isTrigger || colliders[j].isTrigger || !Overlap(boxes[i], boxes[j], 0f, out normal, out depth)) continue;
						// Only the moving body is pushed out and only its velocity into the
						// surface is removed: there is no bounce, no friction and no momentum
						// passed to the other body, unlike Unity's solver with its default
						// friction.
						body.transform.position += normal * depth;
						float into = Vector3.Dot(body.velocity, normal);
						if (into < 0) body.velocity -= normal * into;
						boxes[i] = colliders[i].bounds;
					}
				}
			}
			foreach (int i in own) boxes[i] = colliders[i].bounds;
		}

		static bool Alive(Collider c) {
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static void Send(Contact c, string message) {
			if (c.trigger) {
				SendTo(c.a, message, c.b);
				SendTo(c.b, message, c.a);
			} else {
				SendTo(c.a, message, new Collision(c.b, c.vb - c.va, new ContactPoint(c.point, c.normal)));
				SendTo(c.b, message, new Collision(c.a, c.va - c.vb, new ContactPoint(c.point, -c.normal)));
			}
		}

		static void SendTo(Collider c, string message, object arg) {
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
