// Stand-in for the device clipboard, which the server list pastes an account name from: always empty.
public static class ClipboardHelper {
	/// <summary>
	/// The clipboard's text; this build has no device clipboard, so it is always empty.
	/// </summary>
	public static string clipBoard {
		get { return string.Empty; }
	}
}
