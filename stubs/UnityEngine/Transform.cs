// Stand-in of the Unity engine: Transform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal Transform m_parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position {
			get { return (object)m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			// Multiplies scales axis by axis and ignores rotation, whereas Unity derives
			// lossyScale from the world matrix, so the two differ under a rotated, non-uniformly
			// scaled parent.
			get { return (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting it keeps the world position, rotation and scale, as Unity does.
		public Transform parent {
			get { return m_parent; }
			set {
				if((object)value == (object)m_parent) return;
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if((object)m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if((object)value != null) value.children.Add(this);
				position = p;
				rotation = r;
				localScale = (object)value == null ? s : Divide(s, value.lossyScale);
				Host.Sync(gameObject, true);
			}
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A direct child by name.
		public Transform FindChild(string name) {
			foreach(Transform child in children) {
				if(child.gameObject.name == name) return child;
			}
			return null;
		}

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return (object)m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) {
			Vector3 direction = worldPosition - position;
			if(direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, Vector3.up);
		}

		internal void Detach() {
			if((object)m_parent != null) m_parent.children.Remove(this);
			m_parent = null;
		}

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}
}
