/// <summary>
/// The device clipboard, which the server list pastes an account name from.
/// </summary>
public static class ClipboardHelper {
	/// <summary>
	/// The clipboard's text; this build has no device clipboard, so it is always empty.
	/// </summary>
	public static string clipBoard {
		get { return string.Empty; }
	}
}
