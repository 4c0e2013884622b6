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
		public static bool HasKey(string key) { return Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); }
		static void Remove(string key) { Data.strings.Remove(key); }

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
