// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in memory and in one JSON file (UnityHost.PlayerPrefsPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}
		static Store store;
		static string storePath;

		static string FilePath { get { return UnityHost.PlayerPrefsPath ?? Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Store Data {
			get {
				string path = FilePath;
				if (store == null || storePath != path) {
					storePath = path;
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return store;
			}
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
		public static bool HasKey(string key) { return Data.strings.ContainsKey(key) || Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); }
		public static void DeleteAll() { Data.strings.Clear(); Data.ints.Clear(); Data.floats.Clear(); }
		static void Remove(string key) { Data.strings.Remove(key); Data.ints.Remove(key); Data.floats.Remove(key); }

		public static void Save() {
			Store s = Data;
			string dir = Path.GetDirectoryName(Path.GetFullPath(storePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(storePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
		}

		// the player saves its prefs when it quits; the next start reads the file again
		internal static void Reset() {
			if (store != null) Save();
			store = null;
			storePath = null;
		}
	}
}
