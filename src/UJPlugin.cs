/// <summary>
/// The phone's native plug-in that opens web views (the MyCard deposit page).
/// </summary>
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

	/// <summary>
	/// Closes the native web view; this build has none, so there is nothing to close.
	/// </summary>
	public void DestroyWebView() {
	}
}
