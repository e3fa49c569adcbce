// Stand-in of the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;

namespace UnityEngine {

	public class Component : Object {
		internal GameObject m_gameObject;
		// Awake done (for scripts), active and enabled: OnEnable was sent and OnDisable not yet.
		internal bool m_on;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public string tag {
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

		internal override bool Dying { get { return dying || m_gameObject.Dying; } }

		// Called as the component turns on and off with its object (engine components use them).
		internal virtual void EngineEnable() {
		}
		internal virtual void EngineDisable() {
		}

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			m_gameObject.SendMessage(methodName, value, options);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set {
				if(m_enabled == value) return;
				m_enabled = value;
				Host.Sync(m_gameObject, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		// Calls the method after time seconds of scaled time.
		public void Invoke(string methodName, float time) {
			Host.Invoke(this, methodName, time);
		}

		public void CancelInvoke() {
			Host.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName) {
			Host.CancelInvoke(this, methodName);
		}

		// Runs the routine up to its first yield now, then on from frame to frame.
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			Host.StopCoroutines(this);
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
