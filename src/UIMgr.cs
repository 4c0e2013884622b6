using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using UjAb;

/// <summary>
/// Keeps the window prefabs downloaded as asset bundles (asset-bundle mode): AddUIPanel queues a
/// panel, the panels are fetched one after another, and each lands in PanelPool, where
/// WndBase.FindObjectDynamic finds it. Outside asset-bundle mode nothing is queued, so DLFinish
/// holds.
/// </summary>
public class UIMgr
{
	public class Panel
	{
		public GameObject Panelobj;
		/// <summary>
		/// Kept for the whole game rather than only while its proc lives.
		/// </summary>
		public bool bSustained;
	}

	public delegate void CB_AddUIPanel(GameObject panelObj);

	private class DownloadData
	{
		public string panelName;
		public bool bSustained;
		public CB_AddUIPanel callBack;
	}

	private const string IK_DOWNLOAD_KEY = "UIMgr_Download";
	private const float DOWNLOAD_DELAY_TIME = 0.01f;

	private static UIMgr _instance = null;
	public static UIMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UIMgr();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Panel names each proc loads when it is created and drops when it is destroyed.
	/// </summary>
	public Dictionary<eProcID, List<string>> _ui_sustained_list = new Dictionary<eProcID, List<string>>();
	public List<Panel> PanelPool = new List<Panel>();

	private readonly List<DownloadData> _downloadList = new List<DownloadData>();
	private DownloadData _nowDownload = null;
	private abFetcher _fetcher = null;

	public bool DLFinish
	{
		get
		{
			return _downloadList.Count == 0 && _nowDownload == null;
		}
	}

	/// <summary>
	/// Panels still waiting, the one being fetched included.
	/// </summary>
	public int DLListCount
	{
		get
		{
			return _downloadList.Count + ((_nowDownload == null) ? 0 : 1);
		}
	}

	public string NowDLPanelName
	{
		get
		{
			return (_nowDownload == null) ? string.Empty : _nowDownload.panelName;
		}
	}

	/// <summary>
	/// A panel already in the pool is handed to the callback at once.
	/// </summary>
	public void AddUIPanel(string panelName, bool bSustained, CB_AddUIPanel callBack = null)
	{
		Panel panel = PanelPool.Find((Panel pl) => { return pl.Panelobj.name.Equals(panelName); });
		if (panel != null)
		{
			if (callBack != null)
			{
				callBack(panel.Panelobj);
			}
			return;
		}

		DownloadData data = new DownloadData();
		data.panelName = panelName;
		data.bSustained = bSustained;
		data.callBack = callBack;
		_downloadList.Add(data);

		if (!Main.Instance.IkContain(IK_DOWNLOAD_KEY))
		{
			Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(IK_DOWNLOAD_KEY, DOWNLOAD_DELAY_TIME, IK_Download));
		}
	}

	private void IK_Download(object args)
	{
		if (_nowDownload == null)
		{
			if (_downloadList.Count == 0)
			{
				Main.Instance.IkUnRegInvoke(IK_DOWNLOAD_KEY);
				return;
			}
			_nowDownload = _downloadList[0];
			_downloadList.RemoveAt(0);
			_fetcher = new abFetcher(AssetbundlePath.PatchHost + "_gui/gui_prefabs/" + _nowDownload.panelName, -1, false);
		}

		if (!_fetcher.IsReady)
		{
			return;
		}

		GameObject panelObj = null;
		if (_fetcher.usable)
		{
			panelObj = _fetcher.assetBundle.Load(_nowDownload.panelName, typeof(GameObject)) as GameObject;
		}
		else
		{
			Debug.LogError("UIMgr: can't download panel " + _nowDownload.panelName + ", " + _fetcher.error);
		}
		_fetcher.unload();
		_fetcher = null;

		if (panelObj != null)
		{
			Panel panel = new Panel();
			panel.Panelobj = panelObj;
			panel.bSustained = _nowDownload.bSustained;
			PanelPool.Add(panel);
		}
		if (_nowDownload.callBack != null)
		{
			_nowDownload.callBack(panelObj);
		}
		_nowDownload = null;
	}
}
