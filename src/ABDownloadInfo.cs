/// <summary>
/// One bundle entry of the version holder: its path under the patch host, its kind and version.
/// </summary>
public class ABDownloadInfo {
	public string strPath;
	public ABDownloadTypes downloadType;
	public int nVersion;

	public ABDownloadInfo(string path, ABDownloadTypes type, int version) {
		strPath = path;
		downloadType = type;
		nVersion = version;
	}
}
