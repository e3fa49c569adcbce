// Stand-in of the Unity engine: Time and Screen (the host steps simulated time).
namespace UnityEngine {

	public static class Time {
		internal static double now;
		internal static double unscaledNow;
		internal static float delta;
		internal static float unscaledDelta;
		internal static int frame;
		static float s_timeScale = 1;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
		public static float fixedDeltaTime { get; set; }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		static Time() {
			Reset();
		}

		internal static void Reset() {
			now = 0;
			unscaledNow = 0;
			delta = 0;
			unscaledDelta = 0;
			frame = 0;
			s_timeScale = 1;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 960 by 640 unless set internally, unlike Unity, which reports the real display
		/// size.
		/// </summary>
		internal static int s_width = 960;
		internal static int s_height = 640;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
	}
}
