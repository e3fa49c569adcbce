// Stand-in of the Unity engine: the host's side (levels, frames, messages, input, screen, prefabs).
// Unity does this itself; here one static class does it so the Unity-named classes keep Unity's members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float FrameTime = 1f / 60f;

		class Invocation {
			public MonoBehaviour target;
			public string method;
			public double time;
		}

		// Every scene object, in creation order (prefabs leave it).
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<AudioSource> sounds = new List<AudioSource>();
		internal static readonly List<Animation> animations = new List<Animation>();
		// While above 0 no messages are sent (a level builder or an Instantiate is at work).
		internal static int suspended;

		static readonly List<Object> s_destroys = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_laterDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static IList<KeyValuePair<string, Action>> s_levels = new List<KeyValuePair<string, Action>>();
		static int s_nextLevel = -1;
		static bool s_nextAdditive;
		static double s_fixedTime;

		public static bool QuitRequested { get; internal set; }

		// Resets the world, reads PlayerPrefs from the save folder and loads level 0 (no frame runs).
		public static void Start(string saveFolder, IList<KeyValuePair<string, Action>> levels) {
			foreach(GameObject go in scene.ToArray()) {
				if((object)go.transform.m_parent == null) DestroyNow(go);
			}
			FlushDestroys();
			scene.Clear();
			sounds.Clear();
			animations.Clear();
			s_destroys.Clear();
			s_laterDestroys.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_nextLevel = -1;
			s_fixedTime = 0;
			suspended = 0;
			Input.Reset();
			Time.Reset();
			AudioListener.volume = 1;
			AudioListener.pause = false;
			QuitRequested = false;
			Application.persistentDataPath = Path.GetFullPath(saveFolder);
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
			s_levels = levels;
			Load(0, false);
		}

		// One frame of FrameTime unscaled seconds.
		public static void Frame() {
			float dt = FrameTime * Time.timeScale;
			Time.frame++;
			Time.unscaledDelta = FrameTime;
			Time.unscaledNow += FrameTime;
			Time.delta = dt;
			Time.now += dt;
			Input.BeginFrame();

			bool started = true;
			while(started) {
				started = false;
				foreach(MonoBehaviour b in Behaviours()) {
					if(b.m_on && !b.started && !b.Dying) {
						b.started = true;
						started = true;
						Send(b, "Start", null);
					}
				}
			}

			s_fixedTime += dt;
			while(s_fixedTime >= Time.fixedDeltaTime - 1e-6) {
				s_fixedTime -= Time.fixedDeltaTime;
				Time.delta = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.delta = dt;

			Call("Update");

			RunInvokes();
			RunCoroutines();

			foreach(Animation a in animations.ToArray()) a.Advance(dt);
			foreach(AudioSource s in sounds.ToArray()) s.Advance(AudioListener.pause ? 0 : FrameTime);

			for(int i = s_laterDestroys.Count - 1; i >= 0; i--) {
				if(s_laterDestroys[i].Value <= Time.now + 1e-9) {
					Object o = s_laterDestroys[i].Key;
					s_laterDestroys.RemoveAt(i);
					if(o != null) QueueDestroy(o);
				}
			}
			FlushDestroys();
			if(s_nextLevel >= 0) {
				int level = s_nextLevel;
				s_nextLevel = -1;
				Load(level, s_nextAdditive);
			}
			Input.EndFrame();
		}

		// Frames for that many unscaled seconds.
		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001f);
			for(int i = 0; i < frames; i++) Frame();
		}

		public static void SetScreen(int width, int height) {
			Screen.s_width = width;
			Screen.s_height = height;
		}

		// Marks root's hierarchy as an asset: out of the scene, no messages, never found, never destroyed by loads.
		public static GameObject Prefab(GameObject root) {
			root.asset = true;
			scene.RemoveAll(go => go.IsAsset);
			return root;
		}

		// What Input.touches returns during the next frame only.
		public static void Touches(params Touch[] touches) {
			Input.s_nextTouches = touches;
		}

		// Input.GetKeyUp(key) is true during the next frame only.
		public static void KeyUp(KeyCode key) {
			Input.s_nextKeys.Add(key);
		}

		// A clip of that length whose end sends endEvent (a method name, may be null) to the Animation's object.
		public static AnimationClip Clip(string name, float length, string endEvent) {
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.m_length = length;
			clip.endEvent = endEvent;
			return clip;
		}

		internal static void RequestLevel(string name, bool additive) {
			for(int i = 0; i < s_levels.Count; i++) {
				if(s_levels[i].Key == name) {
					RequestLevel(i, additive);
					return;
				}
			}
			Console.Error.WriteLine("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void RequestLevel(int index, bool additive) {
			if(index < 0 || index >= s_levels.Count) {
				Console.Error.WriteLine("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_nextLevel = index;
			s_nextAdditive = additive;
		}

		// Destroys what isn't kept (unless additive), builds the level, then Awake/OnEnable for what it made.
		static void Load(int index, bool additive) {
			if(!additive) {
				foreach(GameObject go in scene.ToArray()) {
					if(!go.destroyed && (object)go.transform.m_parent == null && !go.keep) DestroyNow(go);
				}
				FlushDestroys();
				Application.loadedLevel = index;
				Application.loadedLevelName = s_levels[index].Key;
			}
			suspended++;
			try {
				s_levels[index].Value();
			} finally {
				suspended--;
			}
			scene.RemoveAll(go => go.IsAsset);
			foreach(GameObject go in scene.ToArray()) Sync(go, false);
		}

		// Brings the object's components (and its children's) in line with its state: Awake the first time
		// the object is active, OnEnable/OnDisable as a component turns on or off.
		internal static void Sync(GameObject go, bool children) {
			if(suspended > 0 || go.destroyed || go.IsAsset) return;
			foreach(Component c in go.components.ToArray()) {
				if(c.destroyed || c.Dying) continue;
				bool active = go.activeInHierarchy;
				MonoBehaviour b = c as MonoBehaviour;
				if(active && (object)b != null && !b.awoken) {
					b.awoken = true;
					Send(b, "Awake", null);
					if(c.destroyed || c.Dying) continue;
					active = go.activeInHierarchy;
				}
				Behaviour behaviour = c as Behaviour;
				bool on = active && ((object)behaviour == null || behaviour.m_enabled);
				if(on == c.m_on) continue;
				c.m_on = on;
				if(on) {
					c.EngineEnable();
					if((object)b != null) Send(b, "OnEnable", null);
				} else {
					if((object)b != null) {
						Send(b, "OnDisable", null);
						if(!active) StopCoroutines(b);
					}
					c.EngineDisable();
				}
			}
			if(children) {
				foreach(Transform child in go.transform.children.ToArray()) Sync(child.gameObject, true);
			}
		}

		// Scripts that are on, in scene order.
		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject go in scene) {
				foreach(Component c in go.components) {
					MonoBehaviour b = c as MonoBehaviour;
					if((object)b != null && b.m_on) list.Add(b);
				}
			}
			return list;
		}

		static void Call(string message) {
			foreach(MonoBehaviour b in Behaviours()) {
				if(b.m_on && b.started && !b.Dying) Send(b, message, null);
			}
		}

		// Calls the script's method of that name (private included, the most derived) with the value
		// when it takes one; an exception is printed and the frame goes on, as in Unity.
		internal static void Send(MonoBehaviour b, string name, object value) {
			MethodInfo method = Method(b.GetType(), name);
			if(method == null) return;
			try {
				method.Invoke(b, method.GetParameters().Length == 0 ? null : new object[] { value });
			} catch(Exception e) {
				Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		static MethodInfo Method(Type type, string name) {
			Dictionary<string, MethodInfo> methods;
			if(!s_methods.TryGetValue(type, out methods)) {
				methods = new Dictionary<string, MethodInfo>();
				s_methods[type] = methods;
			}
			MethodInfo found;
			if(methods.TryGetValue(name, out found)) return found;
			for(Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			methods[name] = found;
			return found;
		}

		internal static void QueueDestroy(Object o) {
			if(o is Transform) return;
			GameObject go = o as GameObject;
			if((object)go == null) go = ((Component)o).gameObject;
			if(go.IsAsset) return;
			o.dying = true;
			s_destroys.Add(o);
		}

		internal static void QueueDestroy(Object o, float t) {
			s_laterDestroys.Add(new KeyValuePair<Object, double>(o, Time.now + t));
		}

		static void FlushDestroys() {
			while(s_destroys.Count > 0) {
				Object[] queue = s_destroys.ToArray();
				s_destroys.Clear();
				foreach(Object o in queue) DestroyNow(o);
			}
		}

		// OnDisable, then OnDestroy (for what was awake), then gone: equal to null.
		static void DestroyNow(Object o) {
			if(o.destroyed) return;
			GameObject go = o as GameObject;
			if((object)go == null) {
				Component c = (Component)o;
				TurnOff(c);
				MonoBehaviour b = c as MonoBehaviour;
				if((object)b != null && b.awoken) Send(b, "OnDestroy", null);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach(GameObject g in all) {
				foreach(Component c in g.components.ToArray()) TurnOff(c);
			}
			foreach(GameObject g in all) {
				foreach(Component c in g.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if((object)b != null && b.awoken) Send(b, "OnDestroy", null);
				}
			}
			go.transform.Detach();
			foreach(GameObject g in all) {
				scene.Remove(g);
				g.destroyed = true;
				foreach(Component c in g.components) c.destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> all) {
			all.Add(go);
			foreach(Transform child in go.transform.children) Collect(child.gameObject, all);
		}

		static void TurnOff(Component c) {
			if(!c.m_on) return;
			c.m_on = false;
			MonoBehaviour b = c as MonoBehaviour;
			if((object)b != null) Send(b, "OnDisable", null);
			c.EngineDisable();
		}

		internal static void Invoke(MonoBehaviour target, string method, float time) {
			Invocation i = new Invocation();
			i.target = target;
			i.method = method;
			i.time = Time.now + time;
			s_invokes.Add(i);
		}

		internal static void CancelInvoke(MonoBehaviour target, string method) {
			s_invokes.RemoveAll(i => (object)i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvokes() {
			foreach(Invocation i in s_invokes.ToArray()) {
				if(i.time > Time.now + 1e-9 || !s_invokes.Remove(i)) continue;
				MonoBehaviour b = i.target;
				if(!b.destroyed && !b.Dying && b.gameObject.activeInHierarchy) Send(b, i.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine(owner, routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			s_coroutines.RemoveAll(c => (object)c.owner == (object)owner);
		}

		// Runs to the next yield: null (and anything else, a WWW included, which is done at once) waits a
		// frame, WaitForSeconds waits that much scaled time.
		static void Step(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch(Exception e) {
				Console.Error.WriteLine(e);
				more = false;
			}
			if(!more) {
				s_coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = Time.frame + 1;
			c.resumeTime = (object)wait != null ? Time.now + wait.seconds : 0;
		}

		static void RunCoroutines() {
			foreach(Coroutine c in s_coroutines.ToArray()) {
				if(!s_coroutines.Contains(c)) continue;
				if(c.owner.destroyed) {
					s_coroutines.Remove(c);
					continue;
				}
				if(Time.frame >= c.resumeFrame && Time.now + 1e-9 >= c.resumeTime) Step(c);
			}
		}
	}
}
