using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UjAb;

/// <summary>
/// The version holder: the list of bundles on the patch host with their kinds and versions, the
/// holder's own version and the newest app version. Its JSON form:
/// {"version": 3, "apk": "1.0.1", "bundles": [{"tag": "title", "path": "_gui/gui_prefabs/TitlePage_Center_Main", "type": "TYPE_PANEL", "version": 3}]}
/// Bundle builds download it (init), download every bundle it names (DownloadProcess) and hand
/// them to the managers (MainBaseBehaviour.AssignMgrProcess).
/// </summary>
public class AbVersionHolder
{
	public delegate void refShowLoadingBar(string title, int person);
	public delegate void refCloseLoadingBar();
	public delegate void refCompleteCallBack();

	/// <summary>
	/// The holder on the patch host.
	/// </summary>
	private const string VER_HOLDER_FILE = "ver/abVersionHolder.txt";

	private static AbVersionHolder _instance = null;
	public static AbVersionHolder Instance {
		get {
			if (_instance == null) {
				_instance = new AbVersionHolder();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Version of the bundles the client holds; the server compares it with its own
	/// (UpdateAssetBundleReply), which sets it when not loading from bundles.
	/// </summary>
	public static int ClientBoundleVersion = 0;
	/// <summary>
	/// The holder version sent to the server with requests that depend on it.
	/// </summary>
	public static int VerHolder_Version {
		get { return ClientBoundleVersion; }
	}

	private Dictionary<string, ABDownloadInfo> _tagToVerDic = null;
	/// <summary>
	/// Downloaded bundles, kept until ClearFetcherCache.
	/// </summary>
	private readonly List<abFetcher> _fetchers = new List<abFetcher>();

	/// <summary>
	/// The newer app version when the holder names one, else null.
	/// </summary>
	public string NewAPK { get; private set; }
	/// <summary>
	/// Why loading the holder or a bundle failed, else null.
	/// </summary>
	public string ErrorMsg { get; private set; }
	public bool DownloadComplete { get; private set; }

	public void Reset()
	{
		_tagToVerDic = null;
		NewAPK = null;
		ErrorMsg = null;
		DownloadComplete = false;
		ClearFetcherCache();
	}

	/// <summary>
	/// Reads the holder built with the app, so that the client reports the bundle version it
	/// carries. A build without one keeps version 0.
	/// </summary>
	public void GetLocalVetHolder_()
	{
		string path = UjApplicationSetting.isWebPlayer ? ResourcesPath.verholder_web : ResourcesPath.verholder_io_android;
		TextAsset oTxtAsset = Resources.LoadAssetAtPath(path, typeof(TextAsset)) as TextAsset;
		if (oTxtAsset == null) {
			Debug.Log("AbVersionHolder: no local version holder at " + path);
			return;
		}
		ClientBoundleVersion = (int)JsonMapper.ToObject(oTxtAsset.text)["version"];
	}

	/// <summary>
	/// Downloads the holder from the patch host. Afterwards ErrorMsg tells a failure, and NewAPK a
	/// newer app version than UjApplicationSetting.ApkVersion.
	/// </summary>
	public IEnumerator init(refCompleteCallBack cbComplete)
	{
		WWW www = new WWW(AssetbundlePath.PatchHost + VER_HOLDER_FILE);
		while (!www.isDone) {
			yield return null;
		}

		if (!string.IsNullOrEmpty(www.error)) {
			ErrorMsg = www.error;
		}
		else {
			try {
				parseHolder(www.text);
			}
			catch (Exception e) {
				ErrorMsg = "version holder: " + e.Message;
			}
		}

		if (cbComplete != null) {
			cbComplete();
		}
	}

	private void parseHolder(string text)
	{
		JsonData jd = JsonMapper.ToObject(text);
		Dictionary<string, ABDownloadInfo> dic = new Dictionary<string, ABDownloadInfo>();
		JsonData bundles = jd["bundles"];
		for (int i = 0; i < bundles.Count; i++) {
			JsonData b = bundles[i];
			ABDownloadTypes type = (ABDownloadTypes)Enum.Parse(typeof(ABDownloadTypes), (string)b["type"]);
			dic[(string)b["tag"]] = new ABDownloadInfo((string)b["path"], type, (int)b["version"]);
		}
		_tagToVerDic = dic;
		ClientBoundleVersion = (int)jd["version"];

		string apk = (string)jd["apk"];
		if (new Version(apk) > new Version(UjApplicationSetting.ApkVersion)) {
			NewAPK = apk;
		}
	}

	/// <summary>
	/// Waits for the holder, then downloads each bundle it names, showing the progress. Stops at
	/// the first failure, leaving ErrorMsg set and DownloadComplete false.
	/// </summary>
	public IEnumerator DownloadProcess(refShowLoadingBar fcShowLoadingBar, refCloseLoadingBar fcCloseLoadingBar, refCompleteCallBack fcComplete)
	{
		while (_tagToVerDic == null && ErrorMsg == null) {
			yield return null;
		}

		if (ErrorMsg == null && NewAPK == null) {
			int nCount = 0;
			foreach (ABDownloadInfo info in _tagToVerDic.Values) {
				if (fcShowLoadingBar != null) {
					fcShowLoadingBar("download\n" + info.strPath, nCount * 100 / _tagToVerDic.Count);
				}
				abFetcher fetcher = new abFetcher(AssetbundlePath.PatchHost + info.strPath, info.nVersion, false);
				while (!fetcher.IsReady) {
					yield return null;
				}
				if (!fetcher.usable) {
					ErrorMsg = fetcher.error;
					fetcher.unload();
					break;
				}
				_fetchers.Add(fetcher);
				nCount++;
			}
			DownloadComplete = (ErrorMsg == null);
		}

		if (fcCloseLoadingBar != null) {
			fcCloseLoadingBar();
		}
		if (fcComplete != null) {
			fcComplete();
		}
	}

	/// <summary>
	/// Version of the bundle at a path (with or without the patch host), -1 when the holder does
	/// not name it.
	/// </summary>
	public int GetAbVersion(string path)
	{
		if (_tagToVerDic == null) {
			return -1;
		}
		string host = AssetbundlePath.PatchHost;
		if (host != string.Empty && path.StartsWith(host)) {
			path = path.Substring(host.Length);
		}
		foreach (ABDownloadInfo info in _tagToVerDic.Values) {
			if (info.strPath == path) {
				return info.nVersion;
			}
		}
		return -1;
	}

	public Dictionary<string, ABDownloadInfo> GetTagToVerDic()
	{
		return _tagToVerDic;
	}

	/// <summary>
	/// Unloads the bundles kept since DownloadProcess.
	/// </summary>
	public void ClearFetcherCache()
	{
		foreach (abFetcher fetcher in _fetchers) {
			fetcher.unload();
		}
		_fetchers.Clear();
	}
}
