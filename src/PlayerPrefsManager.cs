using UnityEngine;

/// <summary>
/// The game's saved preferences (keys such as "_dev/Lang", "_filter/cardlist"), kept in
/// PlayerPrefs as strings.
/// </summary>
public static class PlayerPrefsManager {
	/// <summary>
	/// Note the order: the value comes first, then the key.
	/// </summary>
	public static void SetPlayerPrefsData(string value, string key) {
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Null for a key that was never set.
	/// </summary>
	public static string GetPlayerPrefsData(string key) {
		return PlayerPrefs.GetString(key, null);
	}

	public static bool HasPlayerPrefsData(string key) {
		return PlayerPrefs.HasKey(key);
	}

	public static void DeletePlayerPrefsData(string key) {
		PlayerPrefs.DeleteKey(key);
	}
}
