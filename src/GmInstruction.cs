using UnityEngine;
using EldaTor;
public sealed class GmInstruction {
	/// <summary>
	/// Singleton Mode
	/// </summary>
	private class Soloist{
		/// <summary>
		/// Nested holder class so the instance is created only on first access to Instance, with
		/// thread-safe static initialisation from the runtime.
		/// </summary>
		internal static readonly GmInstruction instance = new GmInstruction();
	}
	private GmInstruction () {}
	public static GmInstruction Instance{
		get{
			return Soloist.instance;
		}
	}
	/// <summary>
	/// Binds each debug console keyword to a handler; must run after DebugConsole.Instance exists.
	/// Calling it twice registers the same keywords again.
	/// </summary>
	public void RegisterCommandCallbacks(){
		DebugConsole.Instance.RegisterCommandCallback ("login", new DebugConsoleBaseBehaviour.DebugCommand(Instance.login));
		DebugConsole.Instance.RegisterCommandCallback ("loginfb", new DebugConsoleBaseBehaviour.DebugCommand(Instance.loginByFacebook));
		DebugConsole.Instance.RegisterCommandCallback ("showhaid", new DebugConsoleBaseBehaviour.DebugCommand(Instance.showHashedAccountId));
		DebugConsole.Instance.RegisterCommandCallback ("clearhaid", new DebugConsoleBaseBehaviour.DebugCommand(Instance.clearHashedAccountId));
		DebugConsole.Instance.RegisterCommandCallback ("showdev", new DebugConsoleBaseBehaviour.DebugCommand(Instance.showDevBtn));
		DebugConsole.Instance.RegisterCommandCallback ("hidedev", new DebugConsoleBaseBehaviour.DebugCommand(Instance.hideDevBtn));
	}

	/// <summary>
	/// 模擬玩家在遊戲開始畫面，按下 one click login 按鈕後的動作。
    /// 不論是模擬登入時，之前有沒有存在 hashed account ids。這邊都會模擬產生
    /// hashed account id 並登入成一個新的玩家身分。
	/// </summary>
	/// <param name='args'>Command arguments.</param>
	public void login (params string[] args) {
        // A fresh network agent is installed before every simulated login, replacing whatever
        // agent LoginManager held.
        LoginManager.network_agent = new LoginManagerNetworkAgent();
		LoginManager.LoginByOneClick ();
	}

	/// <summary>
	/// 模擬玩家在遊戲開始畫面，按下 Facebook login 按鈕後的動作。
    /// 若之前有登入過時，才有有效。
	/// </summary>
	/// <param name='args'>Command arguments.</param>
	public void loginByFacebook (params string[] args) {
		// Only proceeds when stored login info exists; with none, the command does nothing.
		if (LoginManager.HasInfoForLogin ()) {
			LoginManager.LoginByOneClick ();
		} else {
            // 不存在，就不能模擬登入，原因就是臉書是會記錄臉書用戶的資訊。
		}
	}

	/// <summary>
	/// 印出 hashed account id、player id 和 device id。
	/// </summary>
	/// <param name='args'>Command arguments.</param>
	public void showHashedAccountId (params string[] args) {
		// The device id is logged in both branches because it comes from the system, not from
		// stored login info.
		if (LoginManager.HasInfoForLogin ()) {
			string aid = PlayerPrefs.GetString ("aid");
			string pid = PlayerPrefs.GetString ("pid");
			string did = SystemInfo.deviceUniqueIdentifier;
			Debug.Log(string.Format("aid: {0}", aid));
			Debug.Log(string.Format("pid: {0}", pid));
			Debug.Log(string.Format("did: {0}", did));
		} else {
			Debug.Log("There is NO login info existed.");
            string did = SystemInfo.deviceUniqueIdentifier;
            Debug.Log(string.Format("did: {0}", did));
		}
	}

    /// <summary>
    /// 清除目前存在的 hashed account id 和 player id。這兩個ids原本是儲存在  PlayerPref 裡面。
    /// </summary>
    /// <param name='args'>Command arguments.</param>
    public void clearHashedAccountId (params string[] args) {
        Debug.Log("clear hashed account id finish.");
        // Also deletes the dev nickname key so the next simulated login starts without the
        // previous dev identity.
        LoginManager.ClearInfoForLogin();
        PlayerPrefsManager.DeletePlayerPrefsData("_dev/nickName");
    }

    // 顯示 dev 登入按鈕
    public void showDevBtn (params string[] args) {
        Debug.Log("Show DevBtn finish. Please Restart the Game.");
        // Stored as the string "1"; the flag is only read at startup, so the change shows after a
        // restart.
        PlayerPrefsManager.SetPlayerPrefsData("1", "_dev/showDevBtn");
    }
    public void hideDevBtn (params string[] args) {
        Debug.Log("Hide DevBtn finish. Please Restart the Game.");
        PlayerPrefsManager.SetPlayerPrefsData("0", "_dev/showDevBtn");
    }
}
