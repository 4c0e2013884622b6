/// <summary>
/// Message kinds and handler type of the preload progress reports (DesignTableMgr.PreLoadDesign).
/// </summary>
public class AssetCacher {
	public enum HandlerMsg {
		updateProgress,
		done,
		error,
	}

	/// <summary>
	/// data: the progress as a float for updateProgress, else null; url: the file being loaded.
	/// </summary>
	public delegate void aLoadPrerequisitesHandler(HandlerMsg msg, object data, string url);
}
