using UnityEngine;

/// <summary>
/// Where the editor's bundle build writes its output; the editor loads bundles from there as the
/// builds load them from the patch host.
/// </summary>
public static class BuildAssetStr {
	public static string BuildAssetOutputPath {
		get { return "file://" + Application.dataPath + "/../AssetBundles/"; }
	}
}
