/// <summary>
/// What a downloaded bundle holds, and so which manager it is handed to after download.
/// </summary>
public enum ABDownloadTypes {
	TYPE_AI,
	TYPE_CHARACTER_SOUND,
	TYPE_EFFECT,
	TYPE_PANEL,
	TYPE_SOUND,
}
