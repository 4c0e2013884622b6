using UnityEngine;

/// <summary>
/// State of the preload steps that must finish before the title page lets the player in: version
/// holder, bundle download, handing bundles to managers, design data; and the language font.
/// </summary>
public class PreLoadingChecker {
	public const int PRELOADING_STATUS_NONE = 0;
	public const int PRELOADING_STATUS_DOING = 1;
	public const int PRELOADING_STATUS_FINISH = 2;
	public const int PRELOADING_STATUS_ERROR = 3;

	private static PreLoadingChecker _instance = null;
	public static PreLoadingChecker instance {
		get {
			if (_instance == null) {
				_instance = new PreLoadingChecker();
			}
			return _instance;
		}
	}

	public int bVersionHolderStatus = PRELOADING_STATUS_NONE;
	public int bDownloadAbDataStatus = PRELOADING_STATUS_NONE;
	public int bAssignMgrStatus = PRELOADING_STATUS_NONE;
	public int bDesignFormStatus = PRELOADING_STATUS_NONE;
	public int bFontReady = PRELOADING_STATUS_NONE;
	/// <summary>
	/// Set when a step fails, e.g. on a network error while preloading (Main.V_NetworkErrorHandle).
	/// </summary>
	public bool bError = false;

	public bool CheckPreloadingError() {
		return bError
			|| bVersionHolderStatus == PRELOADING_STATUS_ERROR
			|| bDownloadAbDataStatus == PRELOADING_STATUS_ERROR
			|| bAssignMgrStatus == PRELOADING_STATUS_ERROR
			|| bDesignFormStatus == PRELOADING_STATUS_ERROR;
	}

	/// <summary>
	/// Only bundles go through the engine's download cache. Without bundles it is not used, so
	/// fetchers download directly.
	/// </summary>
	public void CheckUntiyCacheReady() {
		if (!UjApplicationSetting.IsLoadFromAssetBundle) {
			AppConfig.Use_Unity_Cache = 0;
		}
		Debug.Log("PreLoadingChecker: Use_Unity_Cache=" + AppConfig.Use_Unity_Cache);
	}
}
