// Stand-in for UJPlugin, the phone's native web-view plug-in (the MyCard deposit page): it opens no view and reports it closed at once, as the plug-in does, by a message to _GameEntry.
using UnityEngine;

public class UJPlugin {
	private static UJPlugin _instance = null;
	public static UJPlugin Instance {
		get {
			if (_instance == null) {
				_instance = new UJPlugin();
			}
			return _instance;
		}
	}

	public void OpenWebView(string token) {
		GameObject.Find("_GameEntry").SendMessage("cb_afterCloseUjPluginWebView", "");
	}

	/// <summary>
	/// Closes the native web view; this build has none, so there is nothing to close.
	/// </summary>
	public void DestroyWebView() {
	}
}
