/// <summary>
/// Developer preferences: the test account last used to log in, offered again by the server list.
/// </summary>
public static class DevPrefsMgr {
	private const string KEY_ACCOUNT = "_dev/account";

	/// <summary>
	/// Null when no account was saved.
	/// </summary>
	public static string GetAccount() {
		return PlayerPrefsManager.GetPlayerPrefsData(KEY_ACCOUNT);
	}

	public static void SetAccount(string account) {
		PlayerPrefsManager.SetPlayerPrefsData(account, KEY_ACCOUNT);
	}
}
