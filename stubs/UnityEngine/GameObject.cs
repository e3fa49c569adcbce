// Stand-in of the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum SendMessageOptions {
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		readonly Transform m_transform;
		internal bool m_active = true;
		internal bool asset;
		internal bool keep;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			tag = "Untagged";
			m_transform = new Transform();
			Attach(m_transform);
			Host.scene.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity rejects a tag that is not defined in
		/// its tag list.
		/// </summary>
		public string tag { get; set; }
		public int layer { get; set; }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy {
			get { return m_active && ((object)m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if(m_active == value) return;
			m_active = value;
			Host.Sync(this, true);
		}

		internal bool IsAsset {
			get { return asset || ((object)m_transform.m_parent != null && m_transform.m_parent.gameObject.IsAsset); }
		}

		internal override bool Dying {
			get { return dying || ((object)m_transform.m_parent != null && m_transform.m_parent.gameObject.Dying); }
		}

		internal void Attach(Component c) {
			c.m_gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		// Adds what [RequireComponent] names first when missing.
		public Component AddComponent(Type componentType) {
			foreach(RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach(Type t in require.types) {
					if(t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Host.Sync(this, false);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				T found = c as T;
				if((object)found != null) return found;
			}
			return null;
		}

		public Component GetComponent(Type type) {
			foreach(Component c in components) {
				if(type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// This object's and its children's, active objects only.
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			CollectInChildren(this, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> found) where T : Component {
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components) {
				if(c is T) found.Add((T)c);
			}
			foreach(Transform child in go.m_transform.children) {
				CollectInChildren(child.gameObject, found);
			}
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		// Every script on the object, private methods included; none while inactive.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			// The options argument is ignored: with RequireReceiver Unity logs an error when no
			// script has the method, while this stub stays silent.
			if(destroyed || IsAsset || !activeInHierarchy) return;
			foreach(Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if((object)b != null && !b.destroyed && !b.Dying) Host.Send(b, methodName, value);
			}
		}
	}
}
