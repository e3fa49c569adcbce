// Stand-in of the Unity engine: Object (null for destroyed objects, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public class Object {
		string m_name;
		internal bool destroyed;
		internal bool dying;

		public string name {
			get { Component c = this as Component; return (object)c != null ? c.gameObject.m_name : m_name; }
			set { Component c = this as Component; if((object)c != null) c.gameObject.m_name = value; else m_name = value; }
		}

		internal virtual bool Dying { get { return dying; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if(aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) {
			if(other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static Object Instantiate(Object original) {
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, true, position, rotation);
		}

		// At the end of the frame.
		public static void Destroy(Object obj) {
			if(obj != null) Host.QueueDestroy(obj);
		}

		public static void Destroy(Object obj, float t) {
			if(obj != null) Host.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if((object)go == null) go = ((Component)target).gameObject;
			// This stub marks any GameObject, root or child, with no check; Unity applies
			// DontDestroyOnLoad only to root GameObjects (or components on them) and warns
			// otherwise.
			go.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type) {
			Object[] found = FindObjectsOfType(type);
			// The first match in Host.scene order is returned; Unity does not specify which object
			// FindObjectOfType returns when several match.
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		// Scene objects active in the hierarchy (never prefabs).
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach(GameObject go in Host.scene) {
				if(go.destroyed || go.IsAsset || !go.activeInHierarchy) continue;
				if(type.IsInstanceOfType(go)) found.Add(go);
				foreach(Component c in go.components) {
					if(type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			return found.ToArray();
		}

		// Copies the hierarchy of the original's object; references into it point at the copy.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
			GameObject root = original as GameObject;
			// A null original passes the cast and then fails with a NullReferenceException on
			// gameObject, whereas Unity's Instantiate throws an ArgumentException for a null
			// original.
			if((object)root == null) root = ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			Host.suspended++;
			try {
				copy = CopyObject(root, null, map);
				foreach(KeyValuePair<Object, Object> pair in map) {
					if(pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				}
			} finally {
				Host.suspended--;
			}
			copy.name = root.name + "(Clone)";
			copy.transform.position = place ? position : root.transform.position;
			copy.transform.rotation = place ? rotation : root.transform.rotation;
			Host.Sync(copy, true);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_active = source.activeSelf;
			map[source] = go;
			Transform t = go.transform, s = source.transform;
			if((object)parent != null) {
				t.m_parent = parent;
				parent.children.Add(t);
			}
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			map[s] = t;
			foreach(Component c in source.components) {
				if(c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
				if(c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
			}
			foreach(Transform child in s.children) {
				CopyObject(child.gameObject, t, map);
			}
			return go;
		}

		// Engine types: every field but [NonSerialized]; others: public or [SerializeField] fields Unity serializes.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
			for(Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if(!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType))) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		static bool Serialized(Type t) {
			if(t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if(t.IsArray) return Serialized(t.GetElementType());
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			return PlainSerializable(t);
		}

		static bool PlainSerializable(Type t) {
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Namespace != "System" && (t.Namespace == null || !t.Namespace.StartsWith("System."));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if(value == null) return null;
			Object o = value as Object;
			if((object)o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if(t.IsValueType || value is string) return value;
			Array array = value as Array;
			if(array != null) {
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach(object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if(PlainSerializable(t)) {
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
