/*
 * Main is the scene's root behaviour. On awake it becomes the static instance, hooks the reply
 * subject maker, restarts a global stopwatch, starts the game when loading from asset bundles, and
 * initializes Partytrack; on start it hands control to procMgr. Data managers are created lazily
 * on first access. During asset-bundle loading, ShowAssignMgrProgressRate drives the loading bar
 * and, when done, sets loadingTotal; ShowLoadingProgressRate uses that value to show panel
 * progress until UIMgr reports DLFinish. Network errors open message boxes whose callbacks resend
 * the last command or log in again, and they share the ErrorLog text and the loading-circle state
 * captured when the error came in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class Main : MainBaseBehaviour {		
	// Data managers
	private ActivityDataManager _activityDataMgr = null;
	private ActivityZoneDataController _activityDataController = null;
    private ZoneDataController _zoneDataController = null;
	private FightManager _fightMgr = null;
	private BackgroundMgr _backgroundMgr = null;
	private System.Diagnostics.Stopwatch _globalStopWatch = null;

	private const int PartyAppId = 0;
	private const string PartyAppKey = "YOUR_PARTYTRACK_APP_KEY";

	private static Main _instance = null;
	/// <summary>
	/// If accessed before on_Awake has run, this logs an error and still returns null.
	/// </summary>
	public static Main Instance{
		get{
			if (null == _instance) {
				Debug.LogError ("Main.Instance is null!");
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Created on first access and kept for the life of this Main; the getters below follow the
	/// same pattern.
	/// </summary>
	public ActivityDataManager activityDataMgr {
		get {
			if (_activityDataMgr == null) {
				_activityDataMgr = new ActivityDataManager();
			}
			return _activityDataMgr;
		}
	}
	public ActivityZoneDataController activityDataController{
		get{
			if(_activityDataController == null) {
				_activityDataController = new ActivityZoneDataController();
			}
			return _activityDataController;
		}
	}
    public ZoneDataController zoneDataController {
        get {
            if (_zoneDataController == null) {
                _zoneDataController = new ZoneDataController();
            }
            return _zoneDataController;
        }
    }
	public FightManager fightMgr {
		get {
			if (_fightMgr == null) {
				_fightMgr = new FightManager();
			}
			return _fightMgr;
		}
	}
	public BackgroundMgr backgroundMgr {
		get {
			if (_backgroundMgr == null) {
				_backgroundMgr = new BackgroundMgr();
			}
			return _backgroundMgr;
		}
	}
	/// <summary>
	/// Created lazily; on_Awake resets and starts it, so it measures time from awake.
	/// </summary>
	public System.Diagnostics.Stopwatch GlobalStopWatch{
		get{
			if(null == _globalStopWatch){
				_globalStopWatch = new System.Diagnostics.Stopwatch();
			}
			return _globalStopWatch;
		}
	}
#region Monobehaviour Methods
	protected override void on_Awake () {
		// Must be set first, because the next lines already go through Instance, and StartGame may
		// also rely on it.
		_instance = this;
		NetReplyCollect.ReplySubjectMakerCb = ReplySubjectMaker.make;
		Instance.GlobalStopWatch.Reset();
		Instance.GlobalStopWatch.Start();
        // StartGame is called here only in asset-bundle mode.
        if (UjApplicationSetting.IsLoadFromAssetBundle) {
            StartGame();
        }
		partyInit ();
	}
	
	protected override void on_Start () {
		procMgr.startGame();
	}
	
	protected override void on_Update () {
	}
	
	protected override void on_LateUpdate () {
	}

	public static string GetDefString(DefStringsMap strID){
		// The enum value is cast to uint for the lookup; an ID with no entry yields an empty
		// string rather than null.
		DefStringDesignData defStrData = DefStringDesignTable.Instance.GetDesignData((uint)strID);
		if(null == defStrData){
			return string.Empty;
		}else{
			return defStrData.str;
		}
	}
	public static string GetDefString(int strID){
		// A negative ID wraps on the uint cast (-1 becomes 4294967295) before the lookup.
		DefStringDesignData defStrData = DefStringDesignTable.Instance.GetDesignData((uint)strID);
		if(null == defStrData){
			return string.Empty;
		}else{
			return defStrData.str;
		}
	}
#endregion

#region Data Cache Managers

	private void LoginRequest(string[] data){
	}
	
	public void RefreshUnity(){
        // Does nothing on the web player; otherwise it goes back to the ServerList process.
        if (UjApplicationSetting.isWebPlayer) {
		} else {
            procMgr.switchToProc(eProcID.ServerList,null);
        }
	}
#endregion

#region asset conversion
	protected override void AssignToManager(ABDownloadTypes type, string strFileName){
		// Only panel bundles are acted on here, by registering them with UIMgr; every other type
		// is a no-op.
		switch(type){
			case ABDownloadTypes.TYPE_AI:
				break;
			case ABDownloadTypes.TYPE_CHARACTER_SOUND:
				break;
			case ABDownloadTypes.TYPE_EFFECT:
				break;
			case ABDownloadTypes.TYPE_PANEL:
				UIMgr.Instance.AddUIPanel(strFileName, true);
				break;
			case ABDownloadTypes.TYPE_SOUND:
				break;
		}
	}
	
	/// <summary>
	/// These fields are shared with ShowLoadingProgressRate: nPerson is the last whole percent
	/// shown, and -1 forces the first redraw.
	/// </summary>
	bool isDoAssign = false;
	int nPerson = -1;
	float fTemp = 0.0f;
	protected override void ShowAssignMgrProgressRate (int total, int nCount){	
		// The bar and circle are shown only on the first progress call.
		if (isDoAssign == false) {		
			procMgr.ShowLoadingBar("loading", 0);
			procMgr.ShowLoadingCircle(null);
			isDoAssign = true;		
		}
			
		// Percent of bundles assigned, truncated: 3 of 8 gives 37.5, shown as 37. The bar is
		// redrawn only when that whole number changes.
		fTemp = (float)nCount / (float)total;
		fTemp *= 100f;	
		if((int)fTemp != nPerson){
			nPerson = (int)fTemp;
			procMgr.ShowLoadingBar("loading", nPerson);
		}
			
		// When done, the UI download count still pending becomes the total for the second loading
		// phase.
		if(nCount >= total) {            
			procMgr.HideLoadingBar();
			procMgr.HideLoadingCircle();
			loadingTotal = UIMgr.Instance.DLListCount;
		}
	}
		
	protected override IEnumerator ClearDownloadCache(){
		// Polls every DOWNLOAD_DELAY_TIME until UI downloads finish; only then are the fetcher
		// cache cleared and the asset-manager memory freed.
		while(true){
			if(UIMgr.Instance.DLFinish){
				AbVersionHolder.Instance.ClearFetcherCache();
				break;
			}
			yield return new WaitForSeconds(DOWNLOAD_DELAY_TIME);
		}
		UjUtils.MemFree(UjUtils.eMemFree.AssetMgr);
    }

	bool isDoLoading = false;
	int loadingTotal = 0;
	int loadFinishAmount = 0;
	string nowDLPanelName = "";
	protected override IEnumerator ShowLoadingProgressRate(){
		while(true){
			// On the first pass, nPerson and fTemp are reset, so the percent left from the assign
			// phase cannot suppress the first redraw.
			if(isDoLoading == false) {
				nPerson = -1;
				fTemp = 0.0f;
				procMgr.ShowLoadingBar("loading" + 0 + "/" + loadingTotal, 0);
				isDoLoading = true;
			}

			// Finished count is total minus remaining: with 10 total and 4 remaining, 6 are done,
			// which shows 60.
			loadFinishAmount = loadingTotal - UIMgr.Instance.DLListCount;
			nowDLPanelName = UIMgr.Instance.NowDLPanelName;
			
			fTemp = (float)loadFinishAmount / (float)loadingTotal;
			fTemp *= 100f;
			if((int)fTemp != nPerson){
				nPerson = (int)fTemp;
				procMgr.ShowLoadingBar("load Object... \n" + nowDLPanelName, nPerson);
			}
			
			// Runs the finish callback once and ends the coroutine.
			if(UIMgr.Instance.DLFinish) {
				procMgr.CB_AssignMgrProcessFinish();
				break;
			}
			yield return new WaitForSeconds(DOWNLOAD_DELAY_TIME);
		}
    }

#endregion

#region Error Handle
	string ErrorLog;
	bool bIsShowLoadingCircle = false;
	protected override void V_NetworkErrorHandle(NetErrorType errorType_ = NetErrorType.NO_NETWORK,string msg = "") {
		ErrorLog = msg;
		// The loading-circle state is captured before any branch hides it, so
		// NetErrorMsgBoxCBUnLock can show the circle again after a resend.
		bIsShowLoadingCircle = procMgr.GetLoadingCircleStatus();
		switch (errorType_) {
		// text error, show jp string
		case NetErrorType.ON_NET_REPLY_ERROR:
		case NetErrorType.UNKNOWN_CMD:
		case NetErrorType.UNKNOWN_REPLY:
			procMgr.HideLoadingCircle();
			procMgr.ShowMsgBox(null, DefConst.DefString.defaultStr0135 + "\nmsg=" + msg, new string[]{DefConst.DefString.Confirm}, NetErrorMsgBoxCBRelogin); 
			break;
		// tip of preloading
		case NetErrorType.NO_NETWORK:
			// With no network, no box is shown; only the preloading checker's error flag is set.
			PreLoadingChecker.instance.bError = true;
			break;
		// time out and unknown error, show jp string
		default:
			// Timeouts and any other error type get a box whose callback tries to resend.
			procMgr.HideLoadingCircle();
			procMgr.ShowMsgBox(null, DefConst.DefString.defaultStr0137, new string[]{DefConst.DefString.Confirm}, NetErrorMsgBoxCBUnLock); 
			break;
		}
	}
	public void NetErrorMsgBoxCBPreloadingError(DefConst.MsgBoxBtnID clickID){
		MainBaseBehaviour._procMgr.ReStartGameWithPreloading();
	}
	void NetErrorMsgBoxCBUnLock(DefConst.MsgBoxBtnID clickID){
		procMgr.ResetMessageBox();
		Debug.Log("isShowLoadingCircle = " + bIsShowLoadingCircle);
		// If the last command is resent, the circle comes back only if it was showing at error
		// time, and the saved error is reported. Otherwise the player chooses between retry and
		// login.
		if(MainBaseBehaviour._netMgr.sendLastCommand()){
			if(bIsShowLoadingCircle) {
				procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading);
			}
            NetRequest.instance.requestErrorLog( ErrorLog ,string.Empty,LogType.Warning);
		}else{
			procMgr.ShowMsgBox(null, DefConst.DefString.defaultStr00125, 
				new string[]{DefConst.DefString.defaultStr00126, DefConst.DefString.defaultStr00127}, CB_CheckReSendOrReLogin);
		}
	}
	//MESSAGE BOX:form network error calle back message box
	//"通信ができません。1回目の通信です。\n\n通信可能な場所でリトライボタンを押すと通信状態の回復後から通信を再開するか、\nログインボタンを押すと状態を破棄してリセットするを選べます。"
	//YES:"リトライします",NO:"ログインし直します"
	void CB_CheckReSendOrReLogin(DefConst.MsgBoxBtnID clickID){
		switch(clickID){
			case DefConst.MsgBoxBtnID.BTN1:
				// Retry registers a "Resend" invoke that calls IK_WaitAndReSend after a wait of 3,
				// and shows the loading circle meanwhile.
				IkRegInvoke(new NetLibBehaviour.RegInvokeData("Resend",3,IK_WaitAndReSend));
			    procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading);
				break;
			case DefConst.MsgBoxBtnID.BTN2:
				procMgr.ReLoginProcess(true);
				break;
			}
	}
	public void IK_WaitAndReSend(object args){//有需要等待其他流程 例如destroyAll
		procMgr.HideLoadingCircle();
		// The reset counter is cleared before resending, and "Resend" is unregistered once it has
		// run.
		MainBaseBehaviour._netMgr.ResetAutoResetCounter();
		MainBaseBehaviour._netMgr.sendLastCommand();
		IkUnRegInvoke("Resend");
	}
	void NetErrorMsgBoxCBRelogin(DefConst.MsgBoxBtnID clickID){
		// Logs in again, then reports the error text saved when the error arrived.
		procMgr.ReLoginProcess(true);
		NetRequest.instance.requestErrorLog( ErrorLog ,string.Empty,LogType.Warning);
	}

	/// <summary>
	/// Always logs locally; the log is also sent to the server unless log2S is false.
	/// </summary>
	public void ShowErrorLog(string log, bool log2S = true){
		Debug.LogError(log);
		if(log2S){
			NetRequest.instance.requestErrorLog( log ,string.Empty,LogType.Error);
		}
	}
#endregion

#region APP version
	public override void ApkVersionUpdateShow(string apkVersoin){
		procMgr.ShowMsgBox(null, DefConst.DefString.NEW_APK + "\napk=" + apkVersoin, new string[]{"OK"}, NewAPKCB); 
	}
	public void NewAPKCB(DefConst.MsgBoxBtnID clickID){
		OpenNewApkLink(true);
	}
#endregion APP version

    public static void SetIconUISprite(string iconID, UISprite targetSpirite){
        // The name is cleared first, so an empty name after assignment means the lookup failed
        // rather than a stale value being left; the fixed fallback icon is then used.
        targetSpirite.spriteName = null;
        WndBase.AssignUISpriteAtlas(iconID, "Icon", targetSpirite);

        if(string.IsNullOrEmpty(targetSpirite.spriteName)){
            WndBase.AssignUISpriteAtlas("cp001a", "Icon", targetSpirite);
        }
    }
    //Assign UJPlugin  
    void OnApplicationPause(bool pause){
        // Only pausing destroys the web view; resuming does nothing here.
        if(pause){
            UJPlugin.Instance.DestroyWebView();
        }
    }
    /// <summary>
    /// After the plugin web view closes, the deposit state and mail are refreshed from the server.
    /// </summary>
    public override void cb_afterCloseUjPluginWebView(){
        NetRequest.instance.updateAfterDepositByWebApi();
        NetRequest.instance.requestMailSysUpgrade();
    }

    /********** [Android only] 接入 PartyTrack 來追蹤合作廣告媒體 ***********/
    private void partyInit() {
        Debug.Log("[Android only] Init PartyTrack ... ");
        Partytrack.start(PartyAppId, PartyAppKey);
        Partytrack.disableAdvertisementOptimize();
        Partytrack.openDebugInfo();
    }
    public void SendPartyEvent(PartyDef.PartyEvent event_) {
        int eventId = PartyDef.GetPartyEventID(PartyDef.OS.Android, event_);
        // An event ID of 0 means no mapping exists for this event on Android, so nothing is sent.
        if (eventId != 0) {
            Partytrack.sendEvent(eventId);
        }
    }
}
