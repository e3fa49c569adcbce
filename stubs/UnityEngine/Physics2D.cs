// Stand-in of the Unity engine: 2D colliders (bounds and raycasts only; no 2D simulation).
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider2D : Component {
		bool m_enabled = true;
		bool m_isTrigger = false;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Distance along the ray (0 when it starts inside) and the normal there, in the xy plane.
		internal virtual bool Intersect(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal) {
			Bounds b = bounds;
			distance = 0;
			normal = -direction;
			Vector3 min = b.min, max = b.max;
			if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y) return true;
			Vector3 n;
			Bounds flat = new Bounds(new Vector3(b.center.x, b.center.y, 0), new Vector3(b.size.x, b.size.y, 1));
			// Box colliders are raycast as their axis-aligned world rectangle, so a rotated
			// BoxCollider2D is hit at its bounding rectangle, not at the oriented box Unity would
			// test.
			if (!Physics.RayBox(new Ray(origin, direction), flat, maxDistance, out distance, out n)) return false;
			normal = n;
			return true;
		}
	}

	public class CircleCollider2D : Collider2D {
		Vector2 m_center = Vector2.zero;
		float m_radius = 0.5f;

		public Vector2 center { get { return m_center; } set { m_center = value; } }
		public float radius { get { return m_radius; } set { m_radius = value; } }

		float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return m_radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}

		public override Bounds bounds {
			get {
				float r = worldRadius;
				return new Bounds(transform.TransformPoint(m_center), new Vector3(r * 2f, r * 2f, 0));
			}
		}

		internal override bool Intersect(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal) {
			Vector2 c = transform.TransformPoint(m_center);
			float r = worldRadius;
			Vector2 o = origin - c;
			distance = 0;
			normal = -direction;
			float q = o.sqrMagnitude - r * r;
			if (q <= 0) return true;
			float b = Vector2.Dot(o, direction);
			float disc = b * b - q;
			if (disc < 0) return false;
			distance = -b - Mathf.Sqrt(disc);
			if (distance < 0 || distance > maxDistance) return false;
			normal = (origin + direction * distance - c).normalized;
			return true;
		}
	}

	public class BoxCollider2D : Collider2D {
		Vector2 m_center = Vector2.zero;
		Vector2 m_size = Vector2.one;

		public Vector2 center { get { return m_center; } set { m_center = value; } }
		public Vector2 size { get { return m_size; } set { m_size = value; } }

		public override Bounds bounds {
			get {
				Vector2 e = m_size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(m_center - e), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(m_center + new Vector2(e.x, -e.y)));
				b.Encapsulate(transform.TransformPoint(m_center + new Vector2(-e.x, e.y)));
				b.Encapsulate(transform.TransformPoint(m_center + e));
				Vector3 c = b.center;
				Vector3 size = b.size;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(size.x, size.y, 0));
			}
		}
	}

	/// <summary>
	/// Only collider, point, normal and distance are held; Unity's RaycastHit2D also has members
	/// such as fraction, rigidbody and transform, which this stub lacks.
	/// </summary>
	public struct RaycastHit2D {
		Collider2D m_collider;
		Vector2 m_point;
		Vector2 m_normal;
		float m_distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance) {
			m_collider = collider;
			m_point = point;
			m_normal = normal;
			m_distance = distance;
		}

		public Collider2D collider { get { return m_collider; } }
		public Vector2 point { get { return m_point; } }
		public Vector2 normal { get { return m_normal; } }
		public float distance { get { return m_distance; } }
	}

	public static class Physics2D {
		// Every enabled 2D collider on the layers of layerMask that the ray meets, nearest first. A ray starting
		// inside a collider hits it at distance 0, as Unity's 2D queries do.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				Vector2 normal;
				if (c.Intersect(origin, dir, distance, out d, out normal)) hits.Add(new RaycastHit2D(c, origin + dir * d, normal, d));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
	}
}
