/// <summary>
/// Where bundles and packed design data are found: on the patch host (bundle builds) or under
/// Assets (the editor).
/// </summary>
public static class AssetbundlePath {
	/// <summary>
	/// The web player takes the patch host from its page's URL when given, else the setting.
	/// </summary>
	public static string PatchHost {
		get {
			if (UjApplicationSetting.isWebPlayer && gDefines.PatchHost != string.Empty) {
				return gDefines.PatchHost;
			}
			return UjApplicationSetting.PatchHost;
		}
	}

	/// <summary>
	/// Bundles of the JSON design tables, one per table (StaticTableManager).
	/// </summary>
	public static string designJsonPack {
		get { return PatchHost + "design/json_pack/"; }
	}

	/// <summary>
	/// Bundles of the XML design tables (DesignTableMgr).
	/// </summary>
	public static string designPack {
		get { return PatchHost + "design/xls_pack/"; }
	}

	/// <summary>
	/// Packed XML design tables as assets in the project (DesignTableMgr outside bundle builds).
	/// </summary>
	public static string designAsset {
		get { return "Assets/_design/xls_pack/"; }
	}

	/// <summary>
	/// The GUI folder, e.g. "_gui/".
	/// </summary>
	public static string guiPath {
		get { return UjApplicationSetting.DefaultNguiPath + "/"; }
	}
}
