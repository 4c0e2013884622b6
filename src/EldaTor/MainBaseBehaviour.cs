/*
 * Acts as the game's root MonoBehaviour. Awake builds the shared static GameProcMgr and NetMgr and
 * sets up logging and frame settings, then each Unity callback forwards to those managers and to
 * abstract on_* hooks that a subclass fills in. Game start takes one of two paths. Start calls
 * StartGame directly when not loading from asset bundles; otherwise AssignMgrProcess waits for
 * AbVersionHolder, hands each bundle entry to AssignToManager and then starts the game.
 * FixedUpdate runs named callbacks kept in a dictionary, the first error log goes to the server,
 * and a newer APK leads to opening a store link.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace EldaTor
{
	public abstract class MainBaseBehaviour : NetLibBehaviour
	{
		/// <summary>
		/// Static focus state; OnApplicationFocus sets it from Unity's focus flag and StartGame
		/// forces it back to true.
		/// </summary>
		public static bool IsFocusOn = true;

		/// <summary>
		/// Both managers are static and assigned only in Awake, so procMgr and netMgr read null
		/// before an instance has woken.
		/// </summary>
		protected static GameProcMgr _procMgr;
		protected static NetMgr _netMgr;

		public static GameProcMgr procMgr {
			get { return _procMgr; }
		}

		public static NetMgr netMgr {
			get { return _netMgr; }
		}
		
		/// <summary>
		/// Seconds to wait between polls of AbVersionHolder in AssignMgrProcess.
		/// </summary>
		protected const float DOWNLOAD_DELAY_TIME = 0.01f;

		private void onWindowSizeChange() {
			_procMgr.perform_onWindowSizeChange();
		}

		/// <summary>
		/// Reused builders for one log line and its JavaScript console call; both are emptied after
		/// each handled message so no text carries over to the next one.
		/// </summary>
		private readonly StringBuilder _msg_sbMsg = new StringBuilder();
		private readonly StringBuilder _msg_sbJs = new StringBuilder();
		private bool _msg_log2S_onceFlag = true;
		/// <summary>
		/// Echoes to the debug console only in Develop mode or for a GM. Example: an Error "x" with
		/// stack "a\nb" is shown as "x,[StackTrace]:a &lt;-- b".
		/// </summary>
		private void LogHandler(string sLog, string stackTrace, LogType logType) {
			if (_msg_log2S_onceFlag) {
				if ((logType == LogType.Exception) || (logType == LogType.Error)) {
					// This flag only ever goes from true to false, on the first error or
					// exception, which alone is sent to the server.
					_msg_log2S_onceFlag = false;
					Log2S(sLog, stackTrace, logType);
				}
			}

			if (gDefines.GameMode == gDefines.eGameMode.Develop ||
				gDefines.IsGM) {
				string strConsoleName = string.Empty;
				switch (logType) {
					case LogType.Log:
					case LogType.Assert:
						strConsoleName = "console.log";
						_msg_sbMsg.Append(sLog);
						DebugConsoleBaseBehaviour.Log(_msg_sbMsg.ToString());
						break;
					case LogType.Error:
					case LogType.Exception:
						strConsoleName = "console.error";
						_msg_sbMsg.AppendFormat("{0},[StackTrace]:{1}", sLog, stackTrace.Replace("\n", " <-- "));
						DebugConsoleBaseBehaviour.LogError(_msg_sbMsg.ToString());
						break;
					case LogType.Warning:
						strConsoleName = "console.warn";
						_msg_sbMsg.Append(sLog);
						DebugConsoleBaseBehaviour.LogWarning(_msg_sbMsg.ToString());
						break;
				} // end switch
				// In a web player the same text also goes to the browser console by evaluating
				// JavaScript; it is JS-escaped first because it sits inside single quotes.
				if (UjApplicationSetting.isWebPlayer) {
					_msg_sbJs.AppendFormat("if(this.console) {0}('{1}')", strConsoleName, UjUtils.EncodeJsString(_msg_sbMsg.ToString()));
					Application.ExternalEval(_msg_sbJs.ToString());
				}
				_msg_sbMsg.Length = 0;
				_msg_sbJs.Length = 0;
			}
		}
		
		/// <summary>
		/// Returns without sending when both message and stack trace are empty; the three fields
		/// are set inside the using block so they are on the command before it is disposed.
		/// </summary>
		public void Log2S(string sLog, string stackTrace, LogType logType) {
			if (sLog.Equals(string.Empty) && stackTrace.Equals(string.Empty))
				return;

			using (CmdDeliver clientEvent = new CmdDeliver(eNetCmd_Shared.SendLogToServer)) {
				clientEvent.JsonSet["l2s_type"] = (int)logType;
				clientEvent.JsonSet["l2s_log"] = sLog;
				clientEvent.JsonSet["l2s_stackTrace"] = stackTrace;
			}
		}

		private void OnApplicationQuit() {
			UjAb.abFetcher.onApplicationQuit();
		}

		/// <summary>
		/// Order matters: frame settings and logging are set before the managers exist, and procMgr
		/// is awoken before netMgr and the subclass hook.
		/// </summary>
		private void Awake() {
			//debug time record
			gDefines.recordDate = DateTime.Now;
			gDefines.isEntryScene = true;
			
            // Add for cudlr
			this.gameObject.AddComponent("DebugConsole");
			DebugWatcherMgr.init();
			// LogHandler is hooked only when the CUDLR server is not active.
			if (CUDLR.Server.IsActive()) {
			} else {
				UjUtils.RegisterLogHandler(LogHandler);
			}

			Application.runInBackground = true; 
			
			// Survives scene loads, so Update keeps ticking both managers after a scene change.
			GameObject.DontDestroyOnLoad(this);
			Application.targetFrameRate = UjApplicationSetting.TargetFps;
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
            _procMgr = new GameProcMgr(this);
			_netMgr = new NetMgr(this);

			// 先啟動procMgr進行必要的初始化
			_procMgr.perform_Awake();
			_netMgr.perform_Awake();
			on_Awake();
		}

		protected abstract void AssignToManager(ABDownloadTypes type, string strFileName);
		protected abstract void on_Awake();

        public delegate void refCompleteCallBack();

		/// <summary>
		/// Coroutine that polls AbVersionHolder every DOWNLOAD_DELAY_TIME until its download
		/// finishes, stopping early for a new APK or an error. It then walks the tag-to-version
		/// dictionary one entry per loop pass with no yield, so all entries are assigned within one
		/// frame; with 3 entries progress is reported as (3,1), (3,2), (3,3) before the completion
		/// step.
		/// </summary>
		public IEnumerator AssignMgrProcess(refCompleteCallBack cb_complete = null) {
			Dictionary<string, ABDownloadInfo> _tagToVerDic = null;
			IEnumerator<KeyValuePair<string, ABDownloadInfo>> enumVerDic = null;
			int nCount = 0;

			while (true) {
				// 如果有取得到新版 APK 就停止 Start
				// NOTE 有新版時，呼叫點比 ver_getfile_reply 還提早，這邊仍保留以免有些返回處理還有沿用舊機制
				if (AbVersionHolder.Instance.NewAPK != null) {
					ApkVersionUpdateShow(AbVersionHolder.Instance.NewAPK);
					yield break;
				}
				else if (AbVersionHolder.Instance.ErrorMsg != null) {
					V_NetworkErrorHandle(NetErrorType.NO_NETWORK, AbVersionHolder.Instance.ErrorMsg);
					yield break;
				}
				else if (AbVersionHolder.Instance.DownloadComplete == false) {
					yield return new WaitForSeconds(DOWNLOAD_DELAY_TIME);
					continue;
				}

				// The dictionary is fetched on every pass, but the enumerator comes only from the
				// first one; a null dictionary leaves the loop, and only that path frees cached
				// memory.
				_tagToVerDic = AbVersionHolder.Instance.GetTagToVerDic();
				if (_tagToVerDic == null)
					break;

				if (enumVerDic == null)
					enumVerDic = _tagToVerDic.GetEnumerator();

				// When entries run out, cb_complete replaces StartGame if given, and the
				// cache-clearing and loading-progress coroutines start before this coroutine ends.
				if (enumVerDic.MoveNext() == false) {
					if (cb_complete != null)
						cb_complete();
					else
						StartGame();
					StartCoroutine(ClearDownloadCache());
					StartCoroutine(ShowLoadingProgressRate());
					yield break;
				}

				nCount++;
				ABDownloadInfo info = enumVerDic.Current.Value;
				AssignToManager(info.downloadType, info.strPath);
				ShowAssignMgrProgressRate(_tagToVerDic.Count, nCount);
			}

			UjUtils.MemFree(UjUtils.eMemFree.HardCacheSystemMemory);
        }

		protected virtual void ShowAssignMgrProgressRate(int total, int nCount) { }
		protected virtual IEnumerator ClearDownloadCache() {
			yield return new WaitForSeconds(1f);
		}

		protected virtual IEnumerator ShowLoadingProgressRate() {
			yield return new WaitForSeconds(1f);
		}

		/// <summary>
		/// With asset bundles the game is started by AssignMgrProcess instead, so this branch only
		/// logs.
		/// </summary>
		private void Start() {
			if (!UjApplicationSetting.IsLoadFromAssetBundle) {
				// 不從 AB 啟動 Game 則直接啟動即可
				StartGame();
			}
			else {
				Debug.Log("! Do not start game in MainBaseBehaviour.Start when Loading from Asset Bundle.");
			}
		}

		public void StartGame() {
			IsFocusOn = true;
			procMgr.perform_Start();
			on_Start();
		}
		protected abstract void on_Start();

		/// <summary>
		/// Each frame ticks the process manager before the network manager, then the debug watcher,
		/// then the subclass.
		/// </summary>
		private void Update() {
			_procMgr.perform_Update();
			_netMgr.tick();

			DebugWatcherMgr.tick();

			on_Update();
		}
		protected abstract void on_Update();

		public delegate void CB_FixedUpdate();
		/// <summary>
		/// Kept across calls; FuRegCb and FuUnRegCb replace it whenever the map changes, so the
		/// next pass starts from the first entry.
		/// </summary>
		private Dictionary<string, CB_FixedUpdate>.Enumerator _fixUpMapsEtor;
		private readonly Dictionary<string, CB_FixedUpdate> _fixUpMaps = new Dictionary<string, CB_FixedUpdate>();
		/// <summary>
		/// Each call runs every callback from the stored enumerator's position to the end, then
		/// takes a fresh enumerator. If a callback throws, the rest are skipped and the enumerator
		/// is not refreshed, so the next call resumes after the callback that threw.
		/// </summary>
		private void FixedUpdate() {
			if (_fixUpMaps.Count != 0) {
				try {
					bool reGet;
					while (true) {
						reGet = !_fixUpMapsEtor.MoveNext();
						if (reGet)
							break;
						var pair = _fixUpMapsEtor.Current;
						CB_FixedUpdate fc = pair.Value;
						fc();
					}
					if (reGet)
						_fixUpMapsEtor = _fixUpMaps.GetEnumerator();
				}
				catch (Exception e) {
					Debug.LogWarning("exception, e=" + e);
				}
			}
		} // end FixedUpdate()
		public bool FuContain(string nameID) { return _fixUpMaps.ContainsKey(nameID); }
		/// <summary>
		/// A duplicate name is rejected with a warning and the first callback stays.
		/// </summary>
		public void FuRegCb(string nameID, CB_FixedUpdate cb) {
			if (_fixUpMaps.ContainsKey(nameID) == false) {
				_fixUpMaps.Add(nameID, cb);
				_fixUpMapsEtor = _fixUpMaps.GetEnumerator();
			}
			else {
				Debug.LogWarning("RegFixedUpdateCb: already has nameID = " + nameID);
			}
		}
		public void FuUnRegCb(string nameID) {
			if (_fixUpMaps.ContainsKey(nameID)) {
				_fixUpMaps.Remove(nameID);
				_fixUpMapsEtor = _fixUpMaps.GetEnumerator();
			}
			else {
				Debug.LogWarning("UnRegFixedUpdateCb: not has nameID = " + nameID);
			}
		}

		private void LateUpdate() {
			on_LateUpdate();
		}
		protected abstract void on_LateUpdate();

		private void OnGUI() {
			if (gDefines.GameMode == gDefines.eGameMode.Develop) {
				procMgr.perform_OnGUI();
			}
		}
		
		protected virtual void on_ApplicationFocus() {
		}

		private void OnApplicationFocus(bool active) {
			IsFocusOn = active;
			on_ApplicationFocus();
		}

		/// <summary>
		/// Resets AbVersionHolder and starts its init and download coroutines side by side on
		/// Main.Instance; the three callbacks go only to DownloadProcess.
		/// </summary>
		public void CheckAndDownload(AbVersionHolder.refShowLoadingBar fcLoadingbar, AbVersionHolder.refCloseLoadingBar fcCloseLodingbar, AbVersionHolder.refCompleteCallBack fcComplete) {
			AbVersionHolder.Instance.Reset();
			Main.Instance.StartCoroutine(AbVersionHolder.Instance.init(null));
			Main.Instance.StartCoroutine(AbVersionHolder.Instance.DownloadProcess(fcLoadingbar, fcCloseLodingbar, fcComplete));
		}

		public virtual void ApkVersionUpdateShow(string apkVersoin) {
			Debug.Log("have new APK(" + apkVersoin + ") , need update!");
			OpenNewApkLink();
		} // end apkVersionUpdateShow()

		/// <summary>
		/// Fetches APKLink.txt from PatchHost and waits in a loop until it is done before reading
		/// it. The text is comma-separated: first entry for Android, second for iPhone, and an
		/// optional third used when ShowMyCard is nonzero.
		/// </summary>
		public void OpenNewApkLink(bool forceQuit = false) {
			string url = UjApplicationSetting.PatchHost + "APKLink.txt";

			WWW www = new WWW(url);

			while (!www.isDone) {
				//更新中...
			}

			string strApkLink = null;

			if (String.IsNullOrEmpty(www.error)) {
				string[] URLs = www.text.Split(',');
				string googleUrl = URLs[0];
				string appleUrl = URLs[1];
				string mycardUrl = string.Empty; if (URLs.Length >= 3) mycardUrl = URLs[2];

				// Android takes precedence over ShowMyCard, which takes precedence over iPhone;
				// with no match or a fetch error no URL is opened.
				if (UjApplicationSetting.isAndroid) {
					strApkLink = googleUrl;
				}
				else if (UjApplicationSetting.ShowMyCard != 0) {
					strApkLink = mycardUrl;
				}
				else if (UjApplicationSetting.isIPHONE) {
					strApkLink = appleUrl;
				}
			}
			else {
				Debug.Log("取得 APKLink 檔案發生錯誤");
			}
			Debug.Log("到Store更新, url=" + strApkLink);
			// 轉向 GooglePlay 或 AppStore
			if (strApkLink != null)
				Application.OpenURL(strApkLink);

			Debug.Log("關閉應用程式");
			// 關閉應用程式
			if (forceQuit) {
				Application.Quit();
			} // end if
		} // end OpenNewApkLink()

		public virtual void cb_afterCloseUjPluginWebView() { }
		public virtual void V_ServerMaintainShow() { }
	} // end class
} // end namespace
