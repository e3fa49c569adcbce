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

	// Kept in playerprefs.txt in the save folder: one "type key value" line each, key and value escaped.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { s_values[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetFloat(string key, float value) { s_values[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetString(string key, string value) { s_values[key] = value; }

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> pair in s_values) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(type + " " + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(value));
			}
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Load() {
			s_values.Clear();
			if(!File.Exists(FilePath)) return;
			foreach(string line in File.ReadAllLines(FilePath)) {
				string[] parts = line.Split(' ');
				if(parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]);
				string value = Uri.UnescapeDataString(parts[2]);
				if(parts[0] == "i") s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if(parts[0] == "f") s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else s_values[key] = value;
			}
		}
	}
}
