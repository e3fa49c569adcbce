// Stand-in of the Unity engine: Application (levels, quit, addresses, save folder), Debug, Gizmos and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Application {
		public static string persistentDataPath { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		// At the end of the frame: destroys what isn't kept, then builds the level.
		public static void LoadLevel(string name) { Host.RequestLevel(name, false); }
		public static void LoadLevel(int index) { Host.RequestLevel(index, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLevel(name, true); }

		// Unity writes PlayerPrefs when the application quits.
		public static void Quit() {
			Host.QuitRequested = true;
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end) {
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}
	}

	public static class Gizmos {
		public static void DrawWireSphere(Vector3 center, float radius) {
		}
	}

	// Kept in playerprefs.txt in the save folder: one "key value" line each, the key escaped.
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			int v;
			return s_values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { s_values[key] = value; }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, int> pair in s_values) {
				lines.Add(Uri.EscapeDataString(pair.Key) + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Load() {
			s_values.Clear();
			if(!File.Exists(FilePath)) return;
			foreach(string line in File.ReadAllLines(FilePath)) {
				string[] parts = line.Split(' ');
				if(parts.Length == 2) s_values[Uri.UnescapeDataString(parts[0])] = int.Parse(parts[1], CultureInfo.InvariantCulture);
			}
		}
	}
}
