// Stand-in of the Unity engine: Input (touches and keys the host feeds for one frame).
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Input reports only what Host queued for the coming frame, not a device.
	/// </summary>
	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>
	/// Only Escape exists here, unlike Unity's full key list.
	/// </summary>
	public enum KeyCode {
		Escape = 27
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input {
		internal static Touch[] s_nextTouches = new Touch[0];
		internal static List<KeyCode> s_nextKeys = new List<KeyCode>();
		static Touch[] s_touches = new Touch[0];
		static List<KeyCode> s_keys = new List<KeyCode>();

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static bool GetKeyUp(KeyCode key) { return s_keys.Contains(key); }

		internal static void BeginFrame() {
			s_touches = s_nextTouches;
			s_nextTouches = new Touch[0];
			s_keys = s_nextKeys;
			s_nextKeys = new List<KeyCode>();
		}

		internal static void EndFrame() {
			s_touches = new Touch[0];
			s_keys = new List<KeyCode>();
		}

		internal static void Reset() {
			EndFrame();
			s_nextTouches = new Touch[0];
			s_nextKeys = new List<KeyCode>();
		}
	}
}
