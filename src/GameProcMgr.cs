/*
 * Drives the game's screen flow on top of GameProcMgrBase: it builds the proc for each eProcID,
 * lazily creates five resident windows, and passes UI requests on to the message-box and main
 * windows. Startup is a chain of callbacks: startGame loads system text, PreSetting_InitSetting
 * sets fonts and the UI height, the logo and title screens fade through the black mask, and
 * AfterShowTitlePage starts the version, download, manager and design-data stages, whose statuses
 * live in PreLoadingChecker and are polled until all are finished. Login sends a fixed list of
 * requests and waits for three things before OnLogin moves to the main page: a reply counter
 * reaching zero, prefab loading, and creation of the resident windows. Battle entry and exit reuse
 * the same black-mask fades and the same reply counter, input locks are counted by key, and scene
 * transitions lock input and may wrap the switch in the black loading mask chosen by
 * GetIfUseLoadingMask.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


using EldaTor;

using static DefConst;


public class GameProcMgr : GameProcMgrBase
{
	/// <summary>
	/// Callback type stored in _callBackFunc and run when a showLoading or hideLoading fade
	/// completes.
	/// </summary>
	public delegate void FuncPtr();

	// 測試Loading時間及Loading動畫流暢度
	private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

	// 流程切換完成 並建立常駐ProcUI後 為true; 否則在建立同時 為了能讓Mgr控制Proc的開關, 暫時紀錄為false
	public bool createRegularProcComplete;
	
	/// <summary>
	/// Test deck rows passed to deckMgr.SetDecks by initSetDeckMgr; every row holds five values
	/// followed by -1, and the values 1 to 10 match UIDs given to test PCs in initSetPCMgr.
	/// </summary>
	private int[,] Team =
	{
		{ 1, 2, 3, 4, 5, -1 },
		{ 6, 7, 8, 9, 10, -1 },
		{ 1, 3, 5, 7, 9, -1 },
	};

	/// <summary>
	/// Set once UIMgr reports its prefab download finished; OnLogin returns early while this is
	/// false.
	/// </summary>
	public bool preLoadPrefabComplete;
	/// <summary>
	/// When true, OnLogin skips the education and main-page setup and only switches to MainPage,
	/// after which post_SwitchProcess clears the flag and fades into battle.
	/// </summary>
	public bool reconnectBattleFlag;

	/// <summary>
	/// Default UI design height; CalculateFullManualHeight replaces it with the UIRoot's own
	/// manualHeight before any scaling.
	/// </summary>
	public static int nOrgManualHeight = 960;
	/// <summary>
	/// Found by CalculateFullManualHeight at "_GameEntry/2dGUIRoot" and exposed through GuiRoot; it
	/// stays null until then, or if that object is not found.
	/// </summary>
	public static GameObject _guiRoot = null;

	/// <summary>
	/// Becomes true in ReadyAndStartGame when preloading ends, or after the two half-second steps
	/// that follow designLoadingHandler's done message.
	/// </summary>
	public bool CanLoadIn;
	/// <summary>
	/// Written by GetIfUseLoadingMask at each transition step and read by the transition overrides
	/// and the fade callbacks to choose between the direct path and the black-mask path;
	/// finishTransformSceneIn clears it.
	/// </summary>
	public bool _useLoadingMask;
	/// <summary>
	/// Count of outstanding LockInput calls; UI camera events come back only when it drops to zero.
	/// </summary>
	private int lockCounter;
	/// <summary>
	/// Count of outstanding key-input locks, raised by LockKeyInput (and so also by LockInput) and
	/// lowered by UnLockKeyInput.
	/// </summary>
	private int lockInputKeyCounter;
	/// <summary>
	/// Guards startGame so the system-text load, and the startup chain behind it, begins only once.
	/// </summary>
	private bool isOpenAbProcess;
	/// <summary>
	/// Static, so the screen-height calculation runs once per process even if another manager is
	/// constructed.
	/// </summary>
	private static bool bAlreadyCalculateManualHeight = false;
	/// <summary>
	/// Key of the latest LockInput, used when UnLockInput is given null; any unlock clears it, so
	/// only the first null unlock after a lock finds a key.
	/// </summary>
	private string lastLockKey;
	private string lastLockInputKeyName;

	/// <summary>
	/// Resets only the login and lock state; the resident windows are created later, the first time
	/// their properties are read.
	/// </summary>
	public GameProcMgr (MonoBehaviour host) : base(host)
	{
		lockCounter = 0;
		reconnectBattleFlag = false;
		preLoadPrefabComplete = false;
		createRegularProcComplete = false;
	}

	public static GameObject GuiRoot
	{
		get { return _guiRoot; }
	}

	
	/// <summary>
	/// Returns nCurrentManualHeight, which CalculateFullManualHeight sets to the UI root's final
	/// manualHeight, so read it only after PreSetting_InitSetting has run.
	/// </summary>
	public static int ManualHeight
	{
		get { return nCurrentManualHeight; }
	}
	
	
	private ProcBackground _backgroundProc     = null;
	/// <summary>
	/// Creates the background proc on first read: createProc builds it, Proc_Create sets it up and
	/// AddRegularProc registers it as resident. The other four window properties below follow the
	/// same pattern, so just reading one of them creates its window.
	/// </summary>
	public ProcBackground backgroundWnd {
	    get{
	        if(_backgroundProc == null) {
				_backgroundProc = createProc(eProcID.Background) as ProcBackground;
				_backgroundProc.Proc_Create();
				AddRegularProc(eProcID.Background, _backgroundProc);
			}
            return _backgroundProc;
	    }
	}
	
	private ProcMain _Main = null;
	public ProcMain mainWnd {
	    get{
	        if(_Main == null) {
				_Main = createProc(eProcID.Main) as ProcMain;
				_Main.Proc_Create();
				AddRegularProc(eProcID.Main, _Main);
			}
            return _Main;
	    }
	}
	
	private ProcMessageBox _msgBox = null;
	public ProcMessageBox msgBoxWnd {
	    get{
	        if(_msgBox == null) {
				_msgBox = createProc(eProcID.MessageBox) as ProcMessageBox;
				_msgBox.Proc_Create();
				AddRegularProc(eProcID.MessageBox, _msgBox);
			}
            return _msgBox;
	    }
	}
	
	private ProcFight _Fight = null;
	public ProcFight fightWnd{
        get {
            if(_Fight == null) {
                _Fight = createProc(eProcID.Fight) as ProcFight;
				_Fight.Proc_Create();
				AddRegularProc(eProcID.Fight, _Fight);
            }
            return _Fight;
        }
	}
	
	private ProcDialog _dialog = null;
	public ProcDialog dialogWnd{
        get {
            if(_dialog == null) {
                _dialog = createProc(eProcID.Dialog) as ProcDialog;
				_dialog.Proc_Create();
				AddRegularProc(eProcID.Dialog, _dialog);
            }
            return _dialog;
        }
	}
    /// <summary>
    /// Sets the four stage statuses back to NONE so AfterShowTitlePage starts every stage again;
    /// bFontReady is not reset, and design tables and the version holder are cleared so they reload
    /// from scratch.
    /// </summary>
    public void ReStartGameWithPreloading()
    {
        // preLoading信箱
        PreLoadingChecker.instance.bVersionHolderStatus = PreLoadingChecker.PRELOADING_STATUS_NONE;
        PreLoadingChecker.instance.bDownloadAbDataStatus = PreLoadingChecker.PRELOADING_STATUS_NONE;
        PreLoadingChecker.instance.bAssignMgrStatus = PreLoadingChecker.PRELOADING_STATUS_NONE;
        PreLoadingChecker.instance.bDesignFormStatus = PreLoadingChecker.PRELOADING_STATUS_NONE;
        // 清除設計資料以及xls編號
        DesignTableMgr.Instance.ReSet();
        //設計檔編號重置
        AbVersionHolder.Instance.Reset();
        //ab資料編號重置
        PreLoadingChecker.instance.bError = false;
        // Goes straight to the stage start and polling rather than replaying the logo sequence.
        AfterShowTitlePage();
        //進入遊戲後再進行PRELOADING
    }

	/// <summary>
	/// Entry point of the startup chain: copies the FPS and version display flags from
	/// UjApplicationSetting, then loads the system text list with PreSetting_InitSetting as its
	/// completion callback.
	/// </summary>
	public void startGame()
	{		
        showFPS = UjApplicationSetting.ShowFPS;
        showBuildVersion = UjApplicationSetting.ShowVersion;

		//Enter into PreSetting
        if(!isOpenAbProcess)
        {
            // Set before the coroutine starts, so a second call while loading is still running
            // only logs.
            isOpenAbProcess = true;
            Main.Instance.StartCoroutine(SystemTextMgr.instance.loadSystemTextList(PreSetting_InitSetting));
        }
        else {
            UnityEngine.Debug.Log("執行兩次，一定是AB流程");
        }
	}

    /// <summary>
    /// Runs once system text has loaded. The UI height must be computed first because the logo
    /// fades call ChangeBgSize, and the message box must exist because every fade in the chain goes
    /// through its black mask.
    /// </summary>
    public void PreSetting_InitSetting()
    {


        //init
        CalculateFullManualHeight();
        PreLoadingChecker.instance.bError = false;
        // Reading backgroundWnd and msgBoxWnd here is also what creates those two resident
        // windows.
        backgroundWnd.visible = false;
        msgBoxWnd.visible = true;
        PreLoadingChecker.instance.CheckUntiyCacheReady();


        //FONT
        PreSetting_InitSettingDefaultFont();
        AbVersionHolder.Instance.GetLocalVetHolder_();


        //先關閉等待loadingbar
        msgBoxWnd.SetLoadingBarCanShowFlag(false);

        PreSetting_LoadFontProc();
        // Without asset bundles there is nothing to fetch, so the version, download and manager
        // stages are marked finished at once and design data is loaded right here. With asset
        // bundles, LoadDesignData is instead called from CB_DownloadABFinish after a successful
        // download.
        if (!UjApplicationSetting.IsLoadFromAssetBundle)
        {
            PreLoadingChecker.instance.bVersionHolderStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;
            PreLoadingChecker.instance.bDownloadAbDataStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;
            PreLoadingChecker.instance.bAssignMgrStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;

        }
        // Starts the logo chain. Each step fades the black mask in, changes the background, fades
        // the mask out, waits two seconds and moves on, ending at the title page.
        ShowLogo_JaltaLor();
        if(!UjApplicationSetting.IsLoadFromAssetBundle)
            LoadDesignData();
    }
    #region 下載版本表
    /// <summary>
    /// On an error the status stays DOING, so CheckPreLoadingFinish keeps returning false and the
    /// game does not move past the title page.
    /// </summary>
    private void CB_LoadVHFinish()
    {
        if (AbVersionHolder.Instance.ErrorMsg != null)
        {
            UnityEngine.Debug.LogError("download version holder Error , stop preloading process.");
            return;
        }
        PreLoadingChecker.instance.bVersionHolderStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;

    }
    #endregion
    #region 下載ab資料

    /// <summary>
    /// Design data is loaded only after a successful download; on an error the download status is
    /// left at DOING.
    /// </summary>
    private void CB_DownloadABFinish()
    {
        if (!string.IsNullOrEmpty(AbVersionHolder.Instance.ErrorMsg))
        {
            UnityEngine.Debug.LogError("download data Error , stop preloading process.");
            return;
        }
        PreLoadingChecker.instance.bDownloadAbDataStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;
        LoadDesignData();

    }
    #endregion
    #region 產生重要資料
    private void CB_AssignMgrProcessStart()
    {
        //開始關心時再顯示
    }
    /// <summary>
    /// Marks the manager stage finished; AssignMgrProcess hands CB_AssignMgrProcessStart, not this
    /// method, to Main.Instance.AssignMgrProcess.
    /// </summary>
    public void CB_AssignMgrProcessFinish()
    {

        PreLoadingChecker.instance.bAssignMgrStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;
    }
    #endregion RESOURCES
    #region  載入設計檔
    /// <summary>
    /// Sets FINISH first and then overwrites it with ERROR on failure, so the status ends as
    /// exactly one of the two; a failure also sets bError.
    /// </summary>
    private void CB_DesignDataLoadingFinish(bool isError = false)
    {
        PreLoadingChecker.instance.bDesignFormStatus = PreLoadingChecker.PRELOADING_STATUS_FINISH;
        if (isError)
        {
            PreLoadingChecker.instance.bDesignFormStatus = PreLoadingChecker.PRELOADING_STATUS_ERROR;
            PreLoadingChecker.instance.bError = true;
        }
    }

    #endregion


    /// <summary>
    /// True only when all four stages (version holder, download, manager, design data) are FINISH;
    /// NONE, DOING or ERROR in any one of them gives false.
    /// </summary>
    private bool CheckPreLoadingFinish()
    {
        if (PreLoadingChecker.instance.bVersionHolderStatus == PreLoadingChecker.PRELOADING_STATUS_ERROR) { return false; }

        if (PreLoadingChecker.instance.bVersionHolderStatus != PreLoadingChecker.PRELOADING_STATUS_FINISH) { return false; }
        if (PreLoadingChecker.instance.bDownloadAbDataStatus == PreLoadingChecker.PRELOADING_STATUS_ERROR) { return false; }
        if (PreLoadingChecker.instance.bDownloadAbDataStatus != PreLoadingChecker.PRELOADING_STATUS_FINISH) { return false; }
        if (PreLoadingChecker.instance.bAssignMgrStatus == PreLoadingChecker.PRELOADING_STATUS_ERROR) { return false; }
        if (PreLoadingChecker.instance.bAssignMgrStatus != PreLoadingChecker.PRELOADING_STATUS_FINISH) { return false; }
        if (PreLoadingChecker.instance.bDesignFormStatus == PreLoadingChecker.PRELOADING_STATUS_ERROR) { return false; }
        if (PreLoadingChecker.instance.bDesignFormStatus != PreLoadingChecker.PRELOADING_STATUS_FINISH) { return false; }
        return true;
    }
    #region LOGO

    
    /// <summary>
    /// Same fade pattern as ShowLogo_JaltaLor, using the "LOGO_UJ" background and ending in
    /// ShowLogo_JaltaLor after two seconds.
    /// </summary>
    private void ShowLogo_UJ()
    {

        // The background change happens in the callback, after the mask has come in, so the swap
        // is not seen.
        msgBoxWnd.SetBlackMask(true, 0.5f, CB_ShowLogo_UJ);

    }
    private void CB_ShowLogo_UJ()
    {
        backgroundWnd.visible = true;
        Main.Instance.backgroundMgr.Show("LOGO_UJ");

        msgBoxWnd.SetBlackMask(false, 0.5f, CB_ShowLogo_UJ_2);
    }
    private void CB_ShowLogo_UJ_2()
    {
        Main.Instance.StartCoroutine(WaitToShowLogo_UJ(2.0f));
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so a changed Time.timeScale would stretch or shorten this
    /// wait.
    /// </summary>
    private IEnumerator WaitToShowLogo_UJ(float dulation)
    {
        yield return new WaitForSeconds(dulation);
        ShowLogo_JaltaLor();
    }
    private void ShowLogo_JaltaLor()
    {

        msgBoxWnd.SetBlackMask(true, 0.5f, CB_ShowLogo_JaltaLor);

    }
    private void CB_ShowLogo_JaltaLor()
    {
        backgroundWnd.visible = true;
        Main.Instance.backgroundMgr.Show("LOGO_JaltaLor");
        // Resizes the sprite width so the logo keeps its aspect ratio at the current UI height.
        ChangeBgSize("LOGO_JaltaLor");
        msgBoxWnd.SetBlackMask(false, 0.5f, CB_ShowLogo_JaltaLor_2);
    }
    private void CB_ShowLogo_JaltaLor_2()
    {
        Main.Instance.StartCoroutine(WaitToShowLogo_JaltaLor(2.0f));
    }
    private IEnumerator WaitToShowLogo_JaltaLor(float dulation)
    {
        yield return new WaitForSeconds(dulation);
        ShowTitlePage();
    }
    private void ShowTitlePage()
    {

        msgBoxWnd.SetBlackMask(true, 0.5f, CB_ShowTitlePage);

    }
    private void CB_ShowTitlePage()
    {

        Main.Instance.backgroundMgr.Show("main_page");
        ChangeBgSize("main_page");
        msgBoxWnd.SetBlackMask(false, 0.5f, CB_ShowTitlePage2);

    }
    /// <summary>
    /// Turns on create logging for procs and windows, hides the dialog window (which creates it),
    /// then opens TitlePage with GAME_START as its open type.
    /// </summary>
    private void CB_ShowTitlePage2()
    {

        ProcBase.DebugShowProcCreate = true;
        WndBase.DebugShowWndCreate = true;
        dialogWnd.visible = false;
        
        ArrayList argu;
        argu = new ArrayList();
        argu.Add(DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_GAME_START);
        switchToProc(eProcID.TitlePage, argu);

    }
    //不知道為何工商的圖會被吃掉黑邊
    public void ChangeBgSize(string bgName = null)
    {
        // Fits the sprite's height to ManualHeight and scales its width by the same factor. For
        // example, a 640×960 sprite with ManualHeight 1137 gives fScale ≈ 1.184 and a width of
        // 758.
        UISprite uiSprite = backgroundWnd.GetBackground();
        float fScale = (float)ManualHeight / (float)uiSprite.atlas.GetSprite(uiSprite.spriteName).height;
        uiSprite.width = (int)(uiSprite.atlas.GetSprite(uiSprite.spriteName).width * fScale);
    }
    #endregion
    #region FONT
    private void PreSetting_InitSettingDefaultFont()
    {
        // Finds the bundled "DefaultFont" .ttf, stores it in FontMgr.TrueTypeFont and applies it
        // in one expression, so text can render before any language font is loaded.
        FontMgr.ApplyNewTrueTypeFont(FontMgr.TrueTypeFont = WndBase.FindFontDynamic("DefaultFont", string.Empty, ".ttf"));
    }

    private void PreSetting_LoadFontProc()
    {
        // Once fonts are marked ready, the language list load and the font load are both skipped.
        if (PreLoadingChecker.instance.bFontReady == PreLoadingChecker.PRELOADING_STATUS_FINISH)
        {
            PreSetting_LoadFontProcFinish();
        }
        else
        {
            Main.Instance.StartCoroutine(LanguageMgr.instance.loadLanguageList(PreSetting_LoadFontProc2));
        }

    }

    /// <summary>
    /// Runs after the language list loads; it decides whether a language-specific font has to be
    /// fetched.
    /// </summary>
    private void PreSetting_LoadFontProc2()
    {
        //沒有特別指定字體的語系就直接無視了
        if (string.IsNullOrEmpty(LanguageMgr.instance.getLanguageFont()))
        {
            PreSetting_LoadFontProcFinish();
            return;
        }


        // 如果document設為英文，但上次玩為日文，再玩
        string langF = LanguageMgr.instance.getLanguageDef();
        // A language saved by ChangeLanguage under "_dev/Lang" replaces the default one, so the
        // player's last choice decides the font.
        if (PlayerPrefsManager.HasPlayerPrefsData("_dev/Lang"))
            langF = PlayerPrefsManager.GetPlayerPrefsData("_dev/Lang");

        LanguageMgr.instance.setLanguageDef(langF);


        //玩家沒有特別指定字體時，也無視吧！
        if (LanguageMgr.instance.getLanguageFont() == "DefaultFont")
        {
            PreSetting_LoadFontProcFinish();
            return;
        }


        // The font is loaded from PatchHost + "_gui/gui_fonts/" + the language's font name, and
        // FontMgr.LoadFont calls PreSetting_LoadFontProcFinish when it is done.
        string fileName = AssetbundlePath.PatchHost + "_gui/gui_fonts/";
        fileName += LanguageMgr.instance.getLanguageFont();

        //讀取字型
        FontMgr.LoadFont(fileName, PreSetting_LoadFontProcFinish);
    }

    // 讀取完畢且設定並儲存語系後 執行
    private void PreSetting_LoadFontProcFinish()
    {
        // 改變字體總管 
        FontMgr.ApplyNewTrueTypeFont(FontMgr.TrueTypeFont);

        // Marking fonts ready lets a later pass through PreSetting_LoadFontProc go straight to
        // applying the font.
        PreLoadingChecker.instance.bFontReady = PreLoadingChecker.PRELOADING_STATUS_FINISH;
    }
    #endregion
    #region GameBefore Check Finish
    /// <summary>
    /// Turns the loading bar back on. If every stage is already done it continues at once;
    /// otherwise it starts the stages still at NONE and a repeating check.
    /// </summary>
    public void AfterShowTitlePage()
    {
        msgBoxWnd.SetLoadingBarCanShowFlag(true);
        if (CheckPreLoadingFinish())
        {
            ReadyAndStartGame();
            return;
        }
        // Each of these starts its stage only while the status is NONE, so calling
        // AfterShowTitlePage again does not restart a stage that is running or finished.
        LoadVersionHolderProcess(CB_LoadVHFinish);
        DownloadProcess(CB_DownloadABFinish);
        AssignMgrProcess(CB_AssignMgrProcessStart);

        //每個時間段去檢查，不要瘋狂打
        if (!Main.Instance.IkContain("WaitPreloading"))
        {
            // The IkContain check prevents a second registration under "WaitPreloading" while one
            // is active; the counter is reset only when a new registration is made.
            _waitPreloadingCounter = 0;
            Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("WaitPreloading", 0.1f, IK_WaitPreloading));
        }
    }
    private int _waitPreloadingCounter;
    /// <summary>
    /// Polling body. It unregisters itself when preloading either reports an error or finishes, and
    /// only the finished case goes on to ReadyAndStartGame.
    /// </summary>
    private void IK_WaitPreloading(System.Object args)
    {
        _waitPreloadingCounter++;
        // Wraps the counter: it counts up to 100 and is reset to 0 there, since 100 is the first
        // value that is both a multiple of 20 and at least 100.
        if (_waitPreloadingCounter % 20 == 0 && _waitPreloadingCounter >= 100)
        {
            _waitPreloadingCounter = 0;

        }

        if (PreLoadingChecker.instance.CheckPreloadingError())
        {
            UnityEngine.Debug.Log("preloading Error, stop IK_WaitPreloading");
            Main.Instance.IkUnRegInvoke("WaitPreloading");
            return;
        }
        if (CheckPreLoadingFinish())
        {
            Main.Instance.IkUnRegInvoke("WaitPreloading");
            ReadyAndStartGame();

        }
    }
    /// <summary>
    /// Ends preloading: hides the bar, sets CanLoadIn, and if the title page is the current proc,
    /// asks it to show its function window.
    /// </summary>
    private void ReadyAndStartGame()
    {

        MainBaseBehaviour.procMgr.HideLoadingBar();

        CanLoadIn = true;
        if (curProcID == eProcID.TitlePage)
        {
            ProcTitlePage nowTitles = curProc as ProcTitlePage;
            nowTitles.ShowTitlePageFunctionWnd();
        }

    }
	#endregion
    #region 檢查是否有新版本
    /// <summary>
    /// Shows the loading bar with "loading..." at 0 while the version holder initializes;
    /// AfterShowTitlePage passes CB_LoadVHFinish as cbFunc.
    /// </summary>
    private void LoadVersionHolderProcess(AbVersionHolder.refCompleteCallBack cbFunc = null)
    {
        if (PreLoadingChecker.instance.bVersionHolderStatus == PreLoadingChecker.PRELOADING_STATUS_NONE)
        {
            PreLoadingChecker.instance.bVersionHolderStatus = PreLoadingChecker.PRELOADING_STATUS_DOING;
            MainBaseBehaviour.procMgr.ShowLoadingBar("loading...", 0);
            Main.Instance.StartCoroutine(AbVersionHolder.Instance.init(cbFunc));
        }
        else
        {
            Debug.Log("[no need!!!!!] PreLoadingChecker.instance.bVersionHolderStatus");
        }

    }
    #endregion
    #region 檢查並下載檔案
    /// <summary>
    /// The download coroutine receives the show and hide loading-bar methods so it can report its
    /// own progress; it starts only when the status is NONE.
    /// </summary>
    private void DownloadProcess(AbVersionHolder.refCompleteCallBack cbFunc = null)
    {
        if (PreLoadingChecker.instance.bDownloadAbDataStatus == PreLoadingChecker.PRELOADING_STATUS_NONE)
        {
            PreLoadingChecker.instance.bDownloadAbDataStatus = PreLoadingChecker.PRELOADING_STATUS_DOING;
            Main.Instance.StartCoroutine(AbVersionHolder.Instance.DownloadProcess(
                MainBaseBehaviour.procMgr.ShowLoadingBarNoMask,
                MainBaseBehaviour.procMgr.HideLoadingBar,
                cbFunc));
        }
        else
        {
            Debug.Log("[no need!!!!!] PreLoadingChecker.instance.bDownloadAbDataStatus");
        }

    }
    #endregion
    #region 生成資料
    /// <summary>
    /// Moves the status from NONE to DOING; FINISH is set in CB_AssignMgrProcessFinish.
    /// </summary>
    private void AssignMgrProcess(MainBaseBehaviour.refCompleteCallBack cbFunc = null)
    {
        if (PreLoadingChecker.instance.bAssignMgrStatus == PreLoadingChecker.PRELOADING_STATUS_NONE)
        {
            PreLoadingChecker.instance.bAssignMgrStatus = PreLoadingChecker.PRELOADING_STATUS_DOING;
            Main.Instance.StartCoroutine(Main.Instance.AssignMgrProcess(cbFunc));
        }
        else
        {
            Debug.Log("[no need!!!!!] PreLoadingChecker.instance.bAssignMgrStatus");
        }
    }
    #endregion



	#region 讀取設計檔
    /// <summary>
    /// Progress and the final status come back through designLoadingHandler2; if the status is
    /// anything but NONE, this does nothing.
    /// </summary>
    private void LoadDesignData()
    {
        if (PreLoadingChecker.instance.bDesignFormStatus == PreLoadingChecker.PRELOADING_STATUS_NONE)
        {
            PreLoadingChecker.instance.bDesignFormStatus = PreLoadingChecker.PRELOADING_STATUS_DOING;
            DesignTableMgr.Instance.PreLoadDesign(designLoadingHandler2);
        }
        else
        {
        }
    }

    /// <summary>
    /// Fits the design resolution to the screen by height and, if that makes it too wide, raises
    /// manualHeight so the width fits instead. Example: manualHeight 960, GameInfo 640×960 and a
    /// 1080×1920 screen give a ratio of 2.0 and a fitted width of 1280 &gt; 1080, so
    /// fManualHeightScale = 0.84375 and manualHeight becomes (int)(960 / 0.84375) = 1137.
    /// </summary>
    private static void CalculateFullManualHeight()
    {
        if (bAlreadyCalculateManualHeight)
            return;
        // The flag is set before the lookups, so if the GUI root or either component is missing,
        // the calculation is not retried and nCurrentManualHeight is left unset by this method.
        bAlreadyCalculateManualHeight = true;

        _guiRoot = GameObject.Find("_GameEntry/2dGUIRoot");
        if (_guiRoot != null)
        {
            UIRoot uiRoot = _guiRoot.GetComponent<UIRoot>();
            GameInfo gameInfo = _guiRoot.GetComponent<GameInfo>();
            float fScreenRatio = 0f;
            int nFitWidth = 0;
            if (uiRoot != null && gameInfo != null)
            {
                nOrgManualHeight = uiRoot.manualHeight;
                fScreenRatio = (float)Screen.height / (float)gameInfo.height;
                nFitWidth = (int)(fScreenRatio * gameInfo.width);
                // When the fitted width is no wider than the screen, manualHeight stays as it is
                // and is only copied into nCurrentManualHeight.
                if (nFitWidth > Screen.width)
                {
                    fManualHeightScale = (float)Screen.width / (float)nFitWidth;
                    uiRoot.manualHeight = (int)(nOrgManualHeight / fManualHeightScale);
                    _bScreenAdjust = true;
                }
                nCurrentManualHeight = uiRoot.manualHeight;
            }
        }
    }

    /// <summary>
    /// Design load whose handler, designLoadingHandler, ends by setting CanLoadIn after about a
    /// second of waiting, without touching the preloading statuses.
    /// </summary>
    IEnumerator loading_step_1()
    {
        DesignTableMgr.Instance.PreLoadDesign(designLoadingHandler);
        yield return 1;
    }

	/// <summary>
	/// Two chained half-second waits before CanLoadIn becomes true.
	/// </summary>
	IEnumerator loading_step_2()
	{
		yield return new WaitForSeconds(0.5f);
		Main.Instance.StartCoroutine(loading_step_3());
	}

	IEnumerator loading_step_3()
	{
		yield return new WaitForSeconds(0.5f);
		CanLoadIn = true;
	}
    #endregion
    /// <summary>
    /// Fills PlayerData with fixed local test data in place of server replies; PCs are added before
    /// the decks whose values match their UIDs.
    /// </summary>
    public void simulateLoadingData()
	{
        initSetPCMgr();

        initSetSubzoneMgr();

        initSetDeckMgr();

        initSetPlayerData();

        initSetFriendData();

        initSetInvitationData();
	}
    /// <summary>
    /// Forty-one test PCs with UIDs 1 to 41; UIDs 1 to 10 are the ones the Team rows put into
    /// decks.
    /// </summary>
    private void initSetPCMgr()
    {
        TEST_SettingPCData(1, 1, 1, 1, 300, 100, true, true, true, true);
        TEST_SettingPCData(2, 121, 2, 2, 400, 50, false, false, true, true);
        TEST_SettingPCData(3, 5, 3, 3, 500, 0, false, false, false, true);
        TEST_SettingPCData(4, 6, 4, 4, 250, 125, true, false, false, false);
        TEST_SettingPCData(5, 8, 5, 5, 10, 245, true, true, false, true);
        TEST_SettingPCData(6, 11, 6, 6, 1000, 10, true, true, false, false);
        TEST_SettingPCData(7, 1, 50, 7, 1, 9999, true, true, true, false);
        TEST_SettingPCData(8, 2, 20, 1, 100, 100, true, false, true, false);

        TEST_SettingPCData(9, 1, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(10, 5, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(11, 8, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(12, 1, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(13, 6, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(14, 8, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(15, 2, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(16, 2, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(17, 1, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(18, 12, 1, 1, 100, 100, true, true, true, true);

        TEST_SettingPCData(19, 5, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(20, 4, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(21, 8, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(22, 6, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(23, 9, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(24, 9, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(25, 4, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(26, 2, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(27, 1, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(28, 1, 1, 1, 100, 100, true, true, true, true);

        TEST_SettingPCData(29, 10, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(30, 5, 4, 4, 250, 125, true, false, false, false);
        TEST_SettingPCData(31, 10, 1, 1, 100, 100, true, true, true, true);
        TEST_SettingPCData(32, 10, 1, 2, 100, 100, true, true, true, true);
        TEST_SettingPCData(33, 5, 1, 3, 100, 100, true, true, true, true);
        TEST_SettingPCData(34, 9, 1, 4, 100, 100, true, true, true, true);
        TEST_SettingPCData(35, 1, 1, 5, 100, 100, true, true, true, true);
        TEST_SettingPCData(36, 5, 1, 6, 100, 100, true, true, true, true);
        TEST_SettingPCData(37, 1, 1, 7, 100, 100, false, true, true, true);
        TEST_SettingPCData(38, 1, 1, 8, 100, 100, true, true, true, true);
        TEST_SettingPCData(39, 10, 1, 9, 100, 100, true, true, true, true);
        TEST_SettingPCData(40, 5, 4, 4, 250, 125, true, false, false, false);
        TEST_SettingPCData(41, 5, 4, 4, 250, 125, true, false, false, false);

    }
    /// <summary>
    /// Builds one PC with originalRare and skill02 fixed at 1 and adds it to pcMgr.
    /// </summary>
    private void TEST_SettingPCData(uint UID, uint CardID, int Level, int rareID,
            int HP, int AT, bool isLock, bool isInTeam1, bool isInTeam2, bool isInTeam3)
    {
        PC pc = new PC();
        pc.UID = UID;
        pc.CardID = CardID;
        pc.level = Level;
        pc.nowRare = rareID;
        pc.originalRare = 1;
        pc.skill02 = 1;
        pc.hp = HP;
        pc.attack = AT;
        pc.isLock = isLock;
        PlayerData.instance.pcMgr.AddPC(pc);
    }
    /// <summary>
    /// Four test subzones, IDs 1 to 4, each with pass count, daily pass count and evaluation all
    /// set to 1.
    /// </summary>
    private void initSetSubzoneMgr()
    {
        TEST_SettingSubZone(1, 1, 1, 1);
        TEST_SettingSubZone(2, 1, 1, 1);
        TEST_SettingSubZone(3, 1, 1, 1);
        TEST_SettingSubZone(4, 1, 1, 1);
    }
    private void TEST_SettingSubZone(int id, int passCount, int dailyPassCount, int evaluation)
    {
        SubZone subZone = new SubZone();
        subZone.ID = id;
        subZone.passCount = passCount;
        subZone.dailyPassCount = dailyPassCount;
        subZone.evaluation = evaluation;
        PlayerData.instance.subZoneMgr.AddSubZone(subZone);
    }
    private void initSetDeckMgr()
    {
        // The Team rows are passed as they are, then a fixed level-40 card with UID 999 and card
        // 15 is set as the temporary friend summon card.
        PlayerData.instance.deckMgr.SetDecks(Team);


        // 設定好友召喚卡
        PC tmpFriend = new PC();
        tmpFriend.UID = 999;
        tmpFriend.CardID = 15;
        tmpFriend.originalRare = 3;
        tmpFriend.nowRare = 3;
        tmpFriend.level = 40;
        tmpFriend.exp = 0;
        tmpFriend.hp = 5000;
        tmpFriend.attack = 2000;
        tmpFriend.isLock = false;
        tmpFriend.isInUse = false;
        tmpFriend.extraHp = 0;
        tmpFriend.extraAttack = 0;
        tmpFriend.skill02 = 2;
        tmpFriend.skillLevel02 = 1;
        tmpFriend.weapon = 0;
        tmpFriend.armor = 0;
        tmpFriend.accessory = 0;

        PlayerData.instance.deckMgr.setTmpFriendCard(tmpFriend);
    }
    /// <summary>
    /// Last-login, EP-update and BP-update times are all set to the current GameTime timestamp; EP
    /// starts at 70 of a maximum of 120.
    /// </summary>
    private void initSetPlayerData()
    {
        PlayerData.instance.UID = "999999";
        PlayerData.instance.nickName = "單機版－測試帳號";
        PlayerData.instance.lastLoginTime = GameTime.instance.getNowTimeStamp();

        PlayerData.instance.level = 1;
        PlayerData.instance.exp = 983;
        PlayerData.instance.ep = 70;
        PlayerData.instance.epMax = 120;
        PlayerData.instance.epLastUpdate = GameTime.instance.getNowTimeStamp();
        PlayerData.instance.bp = 120;
        PlayerData.instance.bpLastUpdate = GameTime.instance.getNowTimeStamp();
        PlayerData.instance.rank = 0;
        PlayerData.instance.gold = 50;
        PlayerData.instance.bean = 100;
        PlayerData.instance.vipLevel = 0;
        PlayerData.instance.beginnerGuideStatus = 2;
        PlayerData.instance.cardLimit = 50;
        PlayerData.instance.friendLimit = 20;
        PlayerData.instance.friendDataManager.Limit = 50;
    }
    /// <summary>
    /// Adds nine friends, then builds the battle friend list and marks friend "2" as used once;
    /// GetBattleFriendData("2") relies on that friend being in the list just loaded.
    /// </summary>
    private void initSetFriendData()
    {
        TEST_SettingFriendData("1", "我超強", 1, 1, 0, 0);
        TEST_SettingFriendData("2", "我超弱", 2, 10, 0, 0);
        TEST_SettingFriendData("3", "王大名", 3, 20, 0, 0);
        TEST_SettingFriendData("4", "哈哈哈", 4, 25, 0, 0);
        TEST_SettingFriendData("5", "有種選我", 5, 70, 0, 0);
        TEST_SettingFriendData("6", "千萬別選我", 6, 80, 0, 0);
        TEST_SettingFriendData("7", "我超強2", 7, 81, 0, 0);
        TEST_SettingFriendData("8", "我超牛", 8, 82, 0, 0);
        TEST_SettingFriendData("9", "我的名字只能放十個字", 9, 55, 0, 0);

        PlayerData.instance.battleFriendDataManager.LoadFriendBattlePCList();
        PlayerData.instance.battleFriendDataManager.GetBattleFriendData("2").useTimes = 1;
    }
    /// <summary>
    /// Derives the friend's card from the current friend count. The first friend gets CardID 1,
    /// level (1+5)%30+1 = 7, rarity (1+3)%5+1 = 5 and card UID 1 + 100 = 101. Levels stay within 1
    /// to 30 and rarities within 1 to 5, and Convert.ToUInt32 throws on a UID that is not a number.
    /// </summary>
    private void TEST_SettingFriendData(string _userUID, string _nickname, uint _level, uint _closeness, uint _joinTime, uint _lastConnectTime)
    {
        PC S_CardData = new PC();
        S_CardData.UID = Convert.ToUInt32(_userUID) + 100;
        S_CardData.CardID = (uint)(PlayerData.instance.friendDataManager.Count + 1);
        S_CardData.level = (int)((S_CardData.CardID + 5) % 30) + 1;
        S_CardData.nowRare = (int)((S_CardData.CardID + 3) % 5) + 1;

        FriendData tmpFriendData = new FriendData(_userUID, _nickname, _level, _closeness, _joinTime, _lastConnectTime, S_CardData);

        PlayerData.instance.friendDataManager.AddFriendData(tmpFriendData);
    }
    /// <summary>
    /// Seven test invitations with UIDs 991 to 997, each passing 1 as its expiration time.
    /// </summary>
    private void initSetInvitationData()
    {
        TEST_SettingInvitationData(991, "千萬別加我", 11, 1, 1, 1, 1);
        TEST_SettingInvitationData(992, "加我你只會佔空間", 12, 2, 2, 2, 1);
        TEST_SettingInvitationData(993, "如果你加我", 13, 3, 3, 3, 1);
        TEST_SettingInvitationData(994, "只能祝你好運", 14, 4, 4, 4, 1);
        TEST_SettingInvitationData(995, "因為我真的很爛", 15, 5, 5, 5, 1);
        TEST_SettingInvitationData(996, "哈哈哈", 16, 6, 6, 4, 1);
        TEST_SettingInvitationData(997, "我超爛喔", 17, 7, 7, 3, 1);
    }
    /// <summary>
    /// The numeric UID is turned into a string for the Invitation constructor.
    /// </summary>
    private void TEST_SettingInvitationData(uint uid_, string nickname_, uint level_,
                uint cardId_, uint cardLevel_, uint cardRarity_, uint expirationTime_)
    {
        Invitation invitation = new Invitation(uid_.ToString(), nickname_, level_,
                             cardId_, cardLevel_, cardRarity_, expirationTime_);
        PlayerData.instance.invitationMgr.AddInvitation(invitation);
    }
    /// <summary>
    /// Progress messages are ignored; done starts loading_step_2, and any other message does
    /// nothing.
    /// </summary>
    private void designLoadingHandler(AssetCacher.HandlerMsg msg, System.Object data, string loadUrl)
	{
		if (msg == AssetCacher.HandlerMsg.updateProgress)
		{
		}
		else if (msg == AssetCacher.HandlerMsg.done)
		{
			Main.Instance.StartCoroutine(loading_step_2());
		}
	}
    /// <summary>
    /// Progress is the share already loaded: with designTotalCount 40 and DLCount 10 still left,
    /// designCount is 30 and the bar shows 75. Done and error both go through
    /// CB_DesignDataLoadingFinish, with isError set to true on error.
    /// </summary>
    public void designLoadingHandler2(AssetCacher.HandlerMsg msg, System.Object data, string loadUrl)
    {
        if (msg == AssetCacher.HandlerMsg.updateProgress)
        {
            int totalCount = DesignTableMgr.Instance.designTotalCount;
            int designCount = totalCount - DesignTableMgr.Instance.DLCount;
            float f = ((float)designCount / (float)totalCount);
            f *= 100.0f;

            MainBaseBehaviour.procMgr.ShowLoadingBar("load Design\n " + loadUrl, (int)f);
            UnityEngine.Debug.Log("load Design\n " + loadUrl);
        }
        else if (msg == AssetCacher.HandlerMsg.done)
        {
            CB_DesignDataLoadingFinish();

        }
        else if (msg == AssetCacher.HandlerMsg.error)
        {
            CB_DesignDataLoadingFinish(true);
        }
    }



	#region 登入處理
    /// <summary>
    /// Requests that StartLogin sends, in list order. Because the list is static,
    /// NetRequest.instance is read when GameProcMgr's static fields are initialized.
    /// </summary>
    public static List<NetRequest.NetRequestProcess> initRequestDic = new List<NetRequest.NetRequestProcess>
    {
        new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadInfo)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadCardInfo)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadDeckInfo)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadSubZoneInfo)

        //最先使用快取後 再下載一次
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestUpdatePlayerCache)
        
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadFriendInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadInvitationInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadBattleFriendListInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadEventSubZoneInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadBuyLimitInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadBonusCardInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadBackpackInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadAchievementCommonInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadAchievementSpecialInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadBannerInfo)
        , new NetRequest.NetRequestProcess(NetRequest.instance.requestLoadEquipmentInfo)

        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestBattleReconnectCheck)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestGetDrawLots)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.requestGetCollectionBookData)
        ,new NetRequest.NetRequestProcess(NetRequest.instance.reuestGetRankBonusData)
    };
    /// <summary>
    /// Replies still awaited by the login or leave-battle flow; OnLoginReplyComplete lowers it, and
    /// OnLogin goes on only at zero.
    /// </summary>
    int _loginReplyNeedCount;

    /// <summary>
    /// Request sent by UpdateAllFriend on the way out of battle; the list's count seeds
    /// _loginReplyNeedCount.
    /// </summary>
    public static List<NetRequest.NetRequestProcess> leaveBattleRequestDic = new List<NetRequest.NetRequestProcess>
    {
        new NetRequest.NetRequestProcess(NetRequest.instance.requestUpdateFriendList)
    };

    /// <summary>
    /// Sends every login request without waiting, then starts waiting for the prefab download. The
    /// counter starts at Count - 1, so with the 20 requests listed it is 19, and the 19th
    /// OnLoginReplyComplete brings it to zero.
    /// </summary>
    public void StartLogin()
    {
        _loginReplyNeedCount = initRequestDic.Count - 1;
        for (int i = 0; i < initRequestDic.Count; i++)
        {
            NetRequest.NetRequestProcess requestProcess = initRequestDic[i];
            requestProcess();
        }
        Main.Instance.StartCoroutine(CheckPreLoadPrefabFinish());
    }

    /// <summary>
    /// Polls every 0.1 seconds until UIMgr.Instance.DLFinish, then marks prefabs as loaded and
    /// starts creating the resident windows.
    /// </summary>
    public IEnumerator CheckPreLoadPrefabFinish()
    {
        while (true)
        {
            if (UIMgr.Instance.DLFinish)
                break;
            yield return new WaitForSeconds(0.1f);
        }
        preLoadPrefabComplete = true;
        CreateRegularProc();
    }
   

    /// <summary>
    /// When the count reaches zero, the current proc decides what the replies were for: TitlePage
    /// or ServerList means login (try OnLogin), and None means the leave-battle refresh (fade back
    /// out). Any further call takes the counter below zero and does nothing.
    /// </summary>
    public void OnLoginReplyComplete(string msg=null)
    {
        _loginReplyNeedCount--;
        if (_loginReplyNeedCount == 0)
        {
            
            if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.TitlePage ||
                MainBaseBehaviour.procMgr.curProc.procID == eProcID.ServerList)
            {
                OnLogin();
            }
            else if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.None)
            {
                LeaveBattleFadeOut();
            }
        }
    }

    /// <summary>
    /// EmptyCall is made only to go through each lazy property, which creates any window not yet
    /// built; the coroutine then waits until all five report they are finished.
    /// </summary>
    void CreateRegularProc()
    {
        mainWnd.EmptyCall();
        backgroundWnd.EmptyCall();
		msgBoxWnd.EmptyCall();
		fightWnd.EmptyCall();
        dialogWnd.EmptyCall();


        Main.Instance.StartCoroutine(CheckRegularProcFinish());
    }
    
    /// <summary>
    /// Checks bCreateFinish on all five windows every 0.1 seconds; bEnd is reset on each pass, so a
    /// single unfinished window keeps the loop going.
    /// </summary>
    public IEnumerator CheckRegularProcFinish()
    {
        bool bEnd = true;

        while (true)
        {
            bEnd = true;

            if (!mainWnd.bCreateFinish)
            {
                bEnd = false;
            }
            if (!backgroundWnd.bCreateFinish)
            {
                bEnd = false;
            }
            if (!msgBoxWnd.bCreateFinish)
            {
                bEnd = false;
            }
            if (!fightWnd.bCreateFinish)
            {
                bEnd = false;
            }
            if (!dialogWnd.bCreateFinish)
            {
                bEnd = false;
            }

            if (bEnd)
            {
                break;
            }


            yield return new WaitForSeconds(0.1f);
        }

        // Set before OnLogin is called, because OnLogin would otherwise stop at its second check.
        createRegularProcComplete = true;

        OnLogin();
    }

    /// <summary>
    /// Called from both CheckRegularProcFinish and OnLoginReplyComplete. The three checks let
    /// whichever of them arrives last carry on, once all replies are in, the prefabs are loaded and
    /// the windows are built.
    /// </summary>
    public void OnLogin()
    {
        if (_loginReplyNeedCount != 0)
        {
            return;
        }
        if (!createRegularProcComplete)
        {
            return;
        }
        if (!preLoadPrefabComplete)
        {
            return;
        }

        HideLoadingCircle(true);

        if (!reconnectBattleFlag)
        {
            //creart this data in the beginning of game
            if (!UjApplicationSetting.PassTutorial)
            {
                PlayerData.instance.educationMgr.initEducation();
            }

			backgroundWnd.visible = true;

            //determign is whether first time in game or not
            if (PlayerData.instance.educationMgr.NowHasEducation)
            {
                // Education takes over the first screen, so the main window is hidden and no
                // MainPage switch is made here.
                mainWnd.Hide();
                PlayerData.instance.educationMgr.CheckNeedEducation();
            }
            else
            {
                ArrayList argu = new ArrayList();
                switchToProc(eProcID.MainPage, argu);
                mainWnd.Show();
            }

            // The stopwatch times only the check-list item lookup and creation.
            stopwatch.Reset();
            stopwatch.Start();

            GameObject check_BaseObj = WndBase.FindObjectDynamic("CheckList_Item_CheckItem", string.Empty);
            if (check_BaseObj != null)
            {
                CreateCheckListItem(check_BaseObj);
            }
            
            stopwatch.Stop();
        }
        else
        {
            // On reconnect, switching to MainPage triggers post_SwitchProcess, which starts the
            // fade into battle.
            ArrayList argu = new ArrayList();
            switchToProc(eProcID.MainPage, argu);
            mainWnd.Show();
        }

        Init();
	}

    private void Init()
    {
    }

    private void CreateCheckListItem(GameObject baseObj)
    {
    }
    #endregion

	/// <summary>
	/// Battle entry chain: loading circle, black mask in, switch to the empty None proc, wait for
	/// atlas downloads, mask out, then StartBattle.
	/// </summary>
	public void BlackFadeInToBattle()
	{
        ShowLoadingCircle(DefConst.DefString.NowLoading, false);


		msgBoxWnd.SetBlackMask(true, 0.5f, BlackFadeOutToBattle);
	}

	public void BlackFadeOutToBattle()
	{
		// eProcID.None builds a ProcEmpty, so no screen proc is shown during battle;
		// OnLoginReplyComplete later uses this ID to recognize the leave-battle refresh.
		switchToProc(eProcID.None, null);

		Main.Instance.StartCoroutine(CheckLoadBattleBackgroundFinish());
	}

	/// <summary>
	/// Checks every frame (yield 0) until AtlasFetcherMgr has no downloads left, then fades the
	/// mask out.
	/// </summary>
	IEnumerator CheckLoadBattleBackgroundFinish()
	{
        while (true)
        {
            if (AtlasFetcherMgr.Instance.DownloadListSize <= 0)
            {
                break;
            }
            yield return 0;
        }

		msgBoxWnd.SetBlackMask(false, 0.5f, StartBattle);
		yield break;
	}

    /// <summary>
    /// Hides the main UI and closes the input key listener for the fight; LeaveBattle reopens it.
    /// </summary>
    void StartBattle()
    {
        fightWnd.visible = true;
        HideUserInfo();
        HideMainButton();
        fightWnd.InitFightWnd();
        MainBaseBehaviour.procMgr.CloseInputKeyListener();

        HideLoadingCircle(false);
        Main.Instance.StartCoroutine(Main.Instance.fightMgr.FightProcess());
    }

    /// <summary>
    /// When fightSpeed is above 1, Time.timeScale is set back to 1 before the achievement display
    /// and the fades that follow.
    /// </summary>
    public void LeaveBattle()
	{
        if (Main.Instance.fightMgr.fightSpeed > 1)
            Time.timeScale = 1;

        MainBaseBehaviour.procMgr.OpenInputKeyListener();
        HideFullScreenReceiver();
        ShowAchievementComplete(AfterAchievementEffectComplete);
	}

    /// <summary>
    /// Locks input under "LeaveBattle" for the whole fade-in, refresh and fade-out; CB_LeaveBattle
    /// releases the same key.
    /// </summary>
    private void AfterAchievementEffectComplete()
    {
        Main.Instance.StartCoroutine(Main.Instance.fightMgr.EndEffect());
		LeaveBattleFadeIn();
        LockInput("LeaveBattle");
    }

    private void LeaveBattleFadeIn()
    {
        msgBoxWnd.SetBlackMask(true, 0.5f, UpdateAllFriend);
    }

    /// <summary>
    /// Reuses _loginReplyNeedCount, set to the leave-battle request count (1). Since the current
    /// proc is None by this point, OnLoginReplyComplete answers the reply with LeaveBattleFadeOut.
    /// </summary>
    private void UpdateAllFriend()
    {
        _loginReplyNeedCount = leaveBattleRequestDic.Count;
        for (int i = 0; i < leaveBattleRequestDic.Count; i++)
        {
            NetRequest.NetRequestProcess requestProcess = leaveBattleRequestDic[i];
            requestProcess();
        }
    }

    /// <summary>
    /// While the mask fades out, the fight window is hidden, the main window is shown and the
    /// "waveRewards1" to "waveRewards10" PlayerPrefs keys are deleted.
    /// </summary>
    private void LeaveBattleFadeOut()
    {
        msgBoxWnd.SetBlackMask(false, 0.5f, CB_LeaveBattle);

        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.DeleteKey("waveRewards" + i);
        }

        fightWnd.visible = false;
		mainWnd.visible = true;
		Main.Instance.backgroundMgr.ShowByProcID();
    }

    /// <summary>
    /// Returns to where the battle was entered from, according to enterSubzoneType: 1 opens Map at
    /// the stored zone, 2 opens Activity (or asks the server for new activities when CheckRelad
    /// returns true), 3 hands over to education, and any other value is logged as an error.
    /// </summary>
    private void CB_LeaveBattle()
    {
        UnLockInput("LeaveBattle");

        if (GlobalData.instance.enterSubzoneType == 1)
        {
            ArrayList argu;
            argu = new ArrayList();
            argu.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST);
            switchToProc(eProcID.Map, null);

            ProcSelectZone_DCat procSelectZone = MainBaseBehaviour.procMgr.getCurProc() as ProcSelectZone_DCat;
            procSelectZone.tmpZoneID = GlobalData.instance.enterZoneID;
            procSelectZone._zone.setZoneData(GlobalData.instance.enterZoneID);
        }
        else if (GlobalData.instance.enterSubzoneType == 2)
        {
            // 判斷是否有新活動
            if (Main.Instance.activityDataMgr.CheckRelad())
            {
                NetRequest.instance.requestUpdateActivity();
            }
            else
            {
                ArrayList argu;
                argu = new ArrayList();
                argu.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST);
                switchToProc(eProcID.Activity, null);

                ProcSelectActivity_DCat procSelectZone = MainBaseBehaviour.procMgr.getCurProc() as ProcSelectActivity_DCat;
                procSelectZone.tmpZoneID = GlobalData.instance.enterZoneID;
                procSelectZone._zone.setZoneData(GlobalData.instance.enterZoneID);
            }
        }
        else if (GlobalData.instance.enterSubzoneType == 3)
        {
            PlayerData.instance.educationMgr.CheckNeedEducation();
        }
        else
        {
            Debug.LogError("SubZoneType錯誤");
        }
    }

	/// <summary>
	/// Asks the player to confirm, then returns to the title page with the reload-design open type.
	/// </summary>
	public void ReLoginAndReLoadDesign()
	{
        MainBaseBehaviour.procMgr.ShowMsgBox(null,
            DefConst.DefString.ReLoadDesignMsg,
            new string[] { DefConst.DefString.Confirm },
            cbShowReLoadDesignMsg
            );
	}

    /// <summary>
    /// ResetMessageBox zeroes the lock counters, and ForceUnLockInput also restores the camera mask
    /// and clears the key lists, before the title page opens.
    /// </summary>
    void cbShowReLoadDesignMsg(DefConst.MsgBoxBtnID clickID)
    {
		ResetMessageBox();
        ForceUnLockInput();
        HideUserInfo();
        HideMainButton();

        ArrayList argu;
        argu = new ArrayList();
        argu.Add(DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_RELOAD_DESIGN);
        switchToProc(eProcID.TitlePage, argu);

    }

    /// <summary>
    /// direct skips the confirmation box and runs the follow-up at once, as if BTN1 had been
    /// pressed; msg_ defaults to defaultStr0095.
    /// </summary>
    public void ReLoginProcess(bool direct=false,string msg_=null)
    {
		if (Time.timeScale > 1)
		{
			Time.timeScale = 1;
		}       

		ResetMessageBox();
        if (msg_ == null)
        {
            msg_ = DefConst.DefString.defaultStr0095;
        }
        if (!direct)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(null,
                msg_,
                new string[] { DefConst.DefString.Confirm },
                afterShowReLoginMsg
                );
        }
        else
        {
            afterShowReLoginMsg(DefConst.MsgBoxBtnID.BTN1);
        }
    }

	/// <summary>
	/// Closes the message-box overlays and zeroes both lock counters; the key lists and the camera
	/// mask are left as they are, and ForceUnLockInput takes care of those.
	/// </summary>
	public void ResetMessageBox()
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle(false);
		MainBaseBehaviour.procMgr.HideLoadingBar();
		MainBaseBehaviour.procMgr.HideCardSimpleInfo();
		MainBaseBehaviour.procMgr.HideMsgBox(false);
		lockCounter = 0;
        lockInputKeyCounter = 0;
	}

    /// <summary>
    /// Stops any fight and clears input locks before returning to the title page; if the title page
    /// is already current, no switch is made.
    /// </summary>
    void afterShowReLoginMsg(DefConst.MsgBoxBtnID clickID)
    {
        ForceUnLockInput();
        HideUserInfo();
        HideMainButton();
		fightWnd.visible = false;
		Main.Instance.fightMgr.StopFight(true);

        if (curProcID != eProcID.TitlePage)
        {
            ArrayList argu;
            argu = new ArrayList();
            argu.Add(DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_GAME_ERROR_RELOGIN);
            switchToProc(eProcID.TitlePage, argu);
        }
    }

	// ==============================
	// Member variab
	// ==============================
	List<string> LockKeyList = new List<string>();
	/// <summary>
	/// Keys of outstanding LockInput and LockKeyInput calls, kept for the dump helpers; List.Remove
	/// takes out only the first match, so a key locked twice needs two unlocks.
	/// </summary>
	List<string> LockInputKeyList = new List<string>();

	/// <summary>
	/// Called by the base after each switch; only the reconnect case acts here, clearing the flag
	/// first so a later MainPage switch does not start another fight.
	/// </summary>
	protected override void post_SwitchProcess(eProcID fromProcID, eProcID toProcID)
	{
		// The fight the login's reconnect check rebuilt goes on once the main page is up.
		if (reconnectBattleFlag && toProcID == eProcID.MainPage)
		{
			reconnectBattleFlag = false;
			BlackFadeInToBattle();
		}
	}


	/// <summary>
	/// Builds the proc behind createProc. Several IDs share a class (four card-list IDs all build
	/// ProcCardList, for example), and procID is set afterwards on the shared class. An ID with no
	/// case logs an error and leaves procObj null, so the procID assignment then throws.
	/// </summary>
	protected override ProcBase V_createProc(eProcID procID)
	{
		ProcBase procObj = null;
		switch (procID)
		{
			case eProcID.None:                     procObj = new ProcEmpty();               break;
            case eProcID.TitlePage:                procObj = new ProcTitlePage();           break;
            case eProcID.Background:               procObj = new ProcBackground();          break;
			case eProcID.WarningScreen:            procObj = new ProcWarningWnd();          break;
			case eProcID.ServerList:               procObj = new ProcServerList();          break;
			case eProcID.CardList:
			case eProcID.TeamDeploy_CardList:
			case eProcID.CardUpgrade_CardList:
			case eProcID.CardUpgrade_CheckList:    procObj = new ProcCardList();            break;
			case eProcID.CardInfo:
			case eProcID.CardList_ViewCardInfo:
			case eProcID.CardList_CardInfoNoBtn:
			case eProcID.CheckList_CardInfoNoBtn:  procObj = new ProcCardInfo();            break;
            case eProcID.CardInfo_IconLongPress:   procObj = new ProcCardInfo();            break;
            case eProcID.DevTeamDeploy:            procObj = new ProcTeamDeploy();			break;

			case eProcID.Main:                     procObj = new ProcMain();                break;
            case eProcID.Map:                      procObj = new ProcSelectZone_DCat();     break;
            case eProcID.Activity:                 procObj = new ProcSelectActivity_DCat(); break;
            case eProcID.MailSys:                  procObj = new ProcMailSys();             break;
			case eProcID.Fight:                    procObj = new ProcFight();               break;
			case eProcID.FightEffectPlay:          procObj = new ProcFight();               break;
			case eProcID.Friend:                   procObj = new ProcFriend();              break;
			case eProcID.MessageBox:               procObj = new ProcMessageBox();          break;
			case eProcID.CardUpgrade:
			case eProcID.CardInfo_CardUpgrade:
			case eProcID.CardInfo_CardEvolve:
			case eProcID.CardInfo_CardSkillLearn:  procObj = new ProcCardList();          break;
			case eProcID.CheckList:                procObj = new ProcCheckList();           break;

            case eProcID.MainPage:                 procObj = new ProcMainPage();            break;
            case eProcID.Shop:                     procObj = new ProcShop();                break;
            case eProcID.Backpack:                 procObj = new ProcBackpack();            break;
            case eProcID.Config:                   procObj = new ProcConfig();				break;
            case eProcID.SoundSetting:             procObj = new ProcSoundSetting();        break;
            case eProcID.Achievement:              procObj = new ProcAchievement();         break;
            case eProcID.CollectionBook:           procObj = new ProcCollectionBook();      break;
            case eProcID.CollectionInfo:           procObj = new ProcCollectionInfo();      break;
            case eProcID.CodeInput:                procObj = new ProcCodeInput();           break;
            case eProcID.Dialog:                   procObj = new ProcDialog();              break;
            case eProcID.Congratulation:           procObj = new ProcCongratulation();      break;
            case eProcID.Education:                procObj = new ProcEducation();           break;
            case eProcID.ZoneInfo:                 procObj = new ProcZoneInfo();            break;
			case eProcID.CardMenu:                 procObj = new ProcCardMenu();            break;
			default:
				Debug.LogError("Error ! no this Proc : " + procID);
				break;
		}
		procObj.procID = procID;
		return procObj;
	}


    /// <summary>
    /// Decides whether a transition uses the black loading mask and stores the answer in
    /// _useLoadingMask, which is what callers read. First, the four listed pairs never use it.
    /// Otherwise, leaving or entering TitlePage, ServerList or DevTeamDeploy uses it unless
    /// education is active, and every other pair does not. For example, TitlePage to MainPage with
    /// no education gives true, while TitlePage to None gives false.
    /// </summary>
    private bool GetIfUseLoadingMask(eProcID nowProcID_, eProcID nextProcID_)
    {
        if ((nowProcID_ == eProcID.DevTeamDeploy && nextProcID_ == eProcID.None)
			|| (nowProcID_ == eProcID.ServerList    && nextProcID_ == eProcID.None)
            || (nowProcID_ == eProcID.TitlePage     && nextProcID_ == eProcID.None)
            || (nowProcID_ == eProcID.None          && nextProcID_ == eProcID.TitlePage))
        {
            _useLoadingMask = false;
			return _useLoadingMask;
        }

        switch (nowProcID_)
        {
            case eProcID.TitlePage:
            case eProcID.ServerList:
            case eProcID.DevTeamDeploy:

                if (PlayerData.instance.educationMgr.NowHasEducation)
                {
                    _useLoadingMask = false;
                }
                else
                {
                    _useLoadingMask = true;
                }

				return _useLoadingMask;
        }

        switch (nextProcID_)
        {
            // 為了要教學關的loading出現，所以跳板指引將關閉遮罩
            case eProcID.TitlePage:
            case eProcID.ServerList:
            case eProcID.DevTeamDeploy:
                if (PlayerData.instance.educationMgr.NowHasEducation)
                {
                    _useLoadingMask = false;
                }
                else
                {
                    _useLoadingMask = true;
                }
				return _useLoadingMask;
		}

		_useLoadingMask = false;
		return _useLoadingMask;
    }

    /// <summary>
    /// Records whether the latest ShowFullScreenBlackCover took a key lock, so
    /// HideFullScreenBlackCover releases one only in that case.
    /// </summary>
    private bool isLockInputKey = false;
	// ==============================
	// Member function
	// ==============================

    public bool IsLockInput()
    {
        // Either kind of lock counts, including key-only locks from LockKeyInput, ForceLock or the
        // black cover.
        if (lockCounter > 0)
            return true;
        if (lockInputKeyCounter > 0)
            return true;
        return false;
    }

    public void LockInput(string lockKey = "defaultKey")
    {
        // Each LockInput also takes a key lock under the same key, and UnLockInput releases it.
        LockKeyInput(lockKey);
        lockCounter++;
        LockKeyList.Add(lockKey);
        lastLockKey = lockKey;

        UICamera uiCamera = this.UICamera.GetComponent<UICamera>();
        // A mask already at 0 means input is already locked, so curProc.LockInput is not called a
        // second time.
        if (uiCamera.eventReceiverMask == 0)
            return;

        uiCamera.eventReceiverMask = 0;
        if (curProc != null)
        {
            curProc.LockInput();
        }
    }

    public void UnLockInput(string lockKey = null)
    {
        // Null means the latest key. Because lastLockKey is cleared below, a second null unlock
        // removes nothing from the list but still lowers both counters.
        if (lockKey == null)
            lockKey = lastLockKey;

        LockKeyList.Remove(lockKey);
        lastLockKey = string.Empty;

        // An unlock without a matching lock is logged, and the counter is set to 1 so the
        // decrement below lands on 0 and input is restored instead of the counter going negative.
        if (lockCounter <= 0)
        {
            Debug.LogError("不對稱UnLock! , Lock修正為1");
            lockCounter = 1;
        }
        UnLockKeyInput(lockKey);
        lockCounter--;
        // Nested locks: lock A and lock B give a count of 2; unlocking B leaves 1 and returns
        // here, and unlocking A reaches 0 and restores the camera mask.
        if (lockCounter >= 1)
            return;

        UICamera uiCamera = this.UICamera.GetComponent<UICamera>();
        uiCamera.eventReceiverMask = cameraEventReceiverMask;
        if (curProc != null)
        {
            curProc.UnlockInput();
        }
    }

    /// <summary>
    /// Takes a key lock and zeroes the camera mask without touching lockCounter, so it is undone
    /// with ForceUnLockInput rather than UnLockInput.
    /// </summary>
    public void ForceLock()
    {
        LockKeyInput("ForceLock");

        UICamera uiCamera = this.UICamera.GetComponent<UICamera>();
        if (uiCamera.eventReceiverMask == 0)
            return;

        uiCamera.eventReceiverMask = 0;
        if (curProc != null)
        {
            curProc.LockInput();
        }
    }

    /// <summary>
    /// Restores input whatever the counts are, then empties both counters and both key lists.
    /// </summary>
    public void ForceUnLockInput()
    {
        UICamera uiCamera = this.UICamera.GetComponent<UICamera>();
        uiCamera.eventReceiverMask = cameraEventReceiverMask;
        if (curProc != null)
        {
            curProc.UnlockInput();
        }
        lockCounter = 0;
        LockKeyList.Clear();
        lockInputKeyCounter = 0;
        LockInputKeyList.Clear();
    }

    public bool LockInputKeyState
    {
        get { return lockInputKeyCounter != 0; }
    }

    /// <summary>
    /// Key-only lock: leaves the camera mask alone and only raises lockInputKeyCounter, which
    /// IsLockInput and LockInputKeyState report.
    /// </summary>
    public void LockKeyInput(string LockInputKeyName = "defaultKey")
    {
        lockInputKeyCounter++;
        LockInputKeyList.Add(LockInputKeyName);
        lastLockInputKeyName = LockInputKeyName;
    }

    /// <summary>
    /// Same null-key and unmatched-unlock rules as UnLockInput, applied to the key-lock counter
    /// only.
    /// </summary>
    public void UnLockKeyInput(string LockInputKeyName = null)
    {
        if (LockInputKeyName == null)
            LockInputKeyName = lastLockInputKeyName;

        LockInputKeyList.Remove(LockInputKeyName);
        lastLockInputKeyName = string.Empty;

        if (lockInputKeyCounter <= 0)
        {
            Debug.LogError("不對稱UnLockInput! , LockInput修正為1");
            lockInputKeyCounter = 1;
        }
        lockInputKeyCounter--;
    }

    /// <summary>
    /// Debug helper that logs the outstanding LockInput keys in the form "size=N: a, b".
    /// </summary>
    private void DumpLockList()
    {
        string info = "[LockList Info] size=" + LockKeyList.Count + ": ";
        for (int i = 0; i < LockKeyList.Count; i++)
        {
            if (i != 0)
                info += ", ";
            info += LockKeyList[i];
        }
        Debug.Log(info);
    }

    private void DumpLockInputKeyList()
    {
        string info = "[LockInputKeyList Info] size=" + LockInputKeyList.Count + ": ";
        for (int i = 0; i < LockInputKeyList.Count; i++)
        {
            if (i != 0)
                info += ", ";
            info += LockInputKeyList[i];
        }
        Debug.Log(info);
    }

	//========= Lock ============
	public override void startTransformSceneOut()
	{
        // When SHOW_TRANS_TIME is on, the stopwatch is restarted at each transition step so each
        // step is timed on its own.
        if (GlobalData.instance.SHOW_TRANS_TIME)
		{
			stopwatch.Reset();
			stopwatch.Start();
		}
        // Locks input for the outgoing transition; the lock is released in finishTransformSceneOut
        // on the direct path, or in finishShowLoading on the masked path.
        LockInput("TransformSceneOut()");

        // Decided before base.startTransformSceneOut so that finishTransformSceneOut already knows
        // which path to take.
        GetIfUseLoadingMask(curProcID, nextProcID);

		base.startTransformSceneOut();
	}

	/// <summary>
	/// Without the mask, the lock is released and the base finish runs at once; with it, the black
	/// mask fades in first and finishShowLoading then unlocks and calls the base finish.
	/// </summary>
	public override void finishTransformSceneOut()
	{
        if (GlobalData.instance.SHOW_TRANS_TIME)
		{
			stopwatch.Stop();
			stopwatch.Reset();
			stopwatch.Start();
		}
        if (!_useLoadingMask)
        {
            UnLockInput("TransformSceneOut()");
            base.finishTransformSceneOut();
            return;
        }

        showLoading();
	}

	/// <summary>
	/// Decides the mask again from the previous and current proc, since the switch has happened by
	/// now; with the mask, the black cover fades out first and finishHideLoading then calls the
	/// base start.
	/// </summary>
	public override void startTransformSceneIn()
	{
        if (GlobalData.instance.SHOW_TRANS_TIME)
		{
			stopwatch.Stop();
			stopwatch.Reset();
			stopwatch.Start();
		}
		LockInput("TransformSceneIn()");

        GetIfUseLoadingMask(preProcID, curProcID);

        if (!_useLoadingMask)
        {
            base.startTransformSceneIn();
            return;
        }

        hideLoading();
	}

	/// <summary>
	/// Releases the incoming lock and clears _useLoadingMask so the next transition starts with the
	/// direct path until GetIfUseLoadingMask decides again.
	/// </summary>
	public override void finishTransformSceneIn()
	{
        if (GlobalData.instance.SHOW_TRANS_TIME)
		{
			stopwatch.Stop();
			stopwatch.Reset();
			stopwatch.Start();
		}
        UnLockInput("TransformSceneIn()");
        base.finishTransformSceneIn();
        _useLoadingMask = false;
	}

    public void showLoading()
    {
        showLoading(0.5f, null);
    }

    public void showLoading(float showSec)
    {
        showLoading(showSec, null);
    }

    public void showLoading(FuncPtr cbFunc)
    {
        showLoading(0.5f, cbFunc);

    }

    /// <summary>
    /// 個人化Loading
    /// </summary>
    /// <param name="showSec"></param>
    /// <param name="cbFunc"></param>
    public void showLoading(float showSec, FuncPtr cbFunc)
    {
        // Uses _msgBox directly rather than msgBoxWnd, so the message box must already exist; a
        // callback still pending from an earlier show or hide is replaced.
        _callBackFunc = cbFunc;
        _msgBox.SetBlackMask(true, 0.5f, finishShowLoading);
    }

    public void hideLoading()
    {
        hideLoading(0.5f, null);
    }

    public void hideLoading(float hideSec)
    {
        hideLoading(hideSec, null);
    }

    public void hideLoading(FuncPtr cbFunc)
    {
        hideLoading(0.5f, cbFunc);

    }

    /// <summary>
    /// 個人化Loading
    /// </summary>
    /// <param name="hideSec"></param>
    /// <param name="cbFunc"></param>
    public void hideLoading(float hideSec, FuncPtr cbFunc)
    {
        _callBackFunc = cbFunc;
        _msgBox.SetBlackMask(false, 0.5f, finishHideLoading);
    }

    /// <summary>
    /// One slot shared by showLoading and hideLoading; null means the finishing fade belongs to a
    /// scene transition.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    /// <summary>
    /// The callback is cleared before it runs, so it can start another fade with a new callback,
    /// and in that case the transition steps are skipped. Without a callback, on a masked
    /// transition, UnLockInput(null) releases lastLockKey, which is "TransformSceneOut()" when no
    /// other lock or unlock happened in between.
    /// </summary>
    public void finishShowLoading()
    {
        if (_callBackFunc != null)
        {
            FuncPtr tmpFunc = _callBackFunc;
            _callBackFunc = null;
            tmpFunc();
        }
        else
        {
            if (GlobalData.instance.SHOW_TRANS_TIME)
            {
                stopwatch.Stop();
                stopwatch.Reset();
                stopwatch.Start();
            }
            if (!_useLoadingMask)
                return;


            UnLockInput(null);
            base.finishTransformSceneOut();
        }

    }

    /// <summary>
    /// Mirror of finishShowLoading for the fade-out: it runs the pending callback or, on a masked
    /// transition, starts the base scene-in.
    /// </summary>
    public void finishHideLoading()
    {
        if (_callBackFunc != null)
        {
            FuncPtr tmpFunc = _callBackFunc;
            _callBackFunc = null;
            tmpFunc();
        }
        else
        {
            if (GlobalData.instance.SHOW_TRANS_TIME)
            {
                stopwatch.Stop();
                stopwatch.Reset();
                stopwatch.Start();
            }
            if (!_useLoadingMask)
                return;


            //show into gamescene
            base.startTransformSceneIn();
        }

    }
    //提示視窗－有遮罩
    public void ShowMsgBoxWithMask(string title, string content,
                         string[] btn = null, ProcMessageBox.CB_messageBoxBtn funcPtr = null,
                         ProcMessageBox.ShowMsgType showType = null, int closeTime = 0)
    {
        // Like most methods below, this forwards to msgBoxWnd or mainWnd through the lazy
        // properties, so the first call creates that window.
        msgBoxWnd.ShowMsgBoxWithMask(title, content, btn, funcPtr, showType, closeTime);
    }
    public void ShowMsgBox(string title, string content,
                                 string[] btn = null, ProcMessageBox.CB_messageBoxBtn funcPtr = null,
                                 ProcMessageBox.ShowMsgType showType = null, int closeTime = 0)
    {
        msgBoxWnd.ShowMsgBox(title, content, btn, funcPtr, showType, closeTime);
    }
    public void HideMsgBox(bool colseMask = false)
    {
        msgBoxWnd.CloseMsgBox(colseMask);
    }

    public void ShowLoadingBar(string title, int person, bool maskState = false)
    {
        msgBoxWnd.ShowLoadingBar(title, person, maskState);
    }

    public void ShowLoadingBarNoMask(string title, int person)
    {
        msgBoxWnd.ShowLoadingBar(title, person, false);
    }

    public void SetLoadingBarCanShowFlag(bool bValue)
    {
        msgBoxWnd.SetLoadingBarCanShowFlag(bValue);
    }

    /// <summary>
    /// The no-argument form passes false, so the mask is left in place.
    /// </summary>
    public void HideLoadingBar()
    {
        HideLoadingBar(false);
    }

    public void HideLoadingBar(bool closeMask)
    {
        msgBoxWnd.ColseLoadingBar(closeMask);
    }

    public void ShowLoadingCircle(string content, bool maskState = false)
    {
        msgBoxWnd.ShowLoadingCircle(content, maskState);
    }

    public void HideLoadingCircle(bool closeMask = false)
    {
        msgBoxWnd.CloseLoadingCircle(closeMask);
    }

    public bool GetLoadingCircleStatus()
    {
        return msgBoxWnd.GetLoadingCircleStatus();
    }

    public void ShowCardSimpleInfo(string iconName, string cardName, string cardLevel, string cardRare, string attackNum, string hpNum,
                                        string[] arrayBtn = null, ProcMessageBox.CB_messageBoxBtn funcPtr = null)
    {
        msgBoxWnd.ShowCardSimpleInfo(iconName, cardName, cardLevel, cardRare, attackNum, hpNum, arrayBtn, funcPtr);
    }

    public void HideCardSimpleInfo()
    {
        msgBoxWnd.CloseCardSimpleInfo();
    }


	public void ShowAchievementComplete(ProcMessageBox.CB_loadingScreen callBackFunc = null)
	{
		msgBoxWnd.ShowAchievementComplete(callBackFunc);
	}

    public void ShowEquipmentInfo(Equipment equipmentData, string[] arrayBtn, ProcMessageBox.CB_messageBoxBtn funcPtr = null)
    {
        msgBoxWnd.ShowEquipmentInfo(equipmentData, arrayBtn, funcPtr);
    }
    
    public void HideEquipmentInfo()
    {
        msgBoxWnd.CloseEquipmentInfo();
    }

    public void RefreshUserInfo()
    {
        mainWnd.refreshUIData();
    }

    public void RefreshUIHpRecoverTime()
    {
        mainWnd.refreshUIHpRecoverTime();
    }

    public void ShowUserInfo()
    {
        mainWnd.ShowUserInfo();
    }

    public void HideUserInfo()
    {
        mainWnd.HideUserInfo();
    }

    public void ShowMainButton()
    {
        mainWnd.ShowMainButton();
    }

    public void HideMainButton()
    {
        mainWnd.HideMainButton();
    }

    public void ShowMainButtonColliderMask()
    {
        mainWnd.ShowButtonColliderMask();
    }

    public void HideMainButtonColliderMask()
    {
        mainWnd.HideButtonColliderMask();
    }


    //BtnText : 跟BtnLeft一起用
    //btnSprite : 跟BtnLeft一起用
    public void ShowMainTitleBar(string title, string btnLeftText = "", bool btnLeftSprite = false, string btnRightText = "", bool btnRightSprite = false, MainTitleWnd.CB_Btn cb_BtnLeft = null, MainTitleWnd.CB_Btn cb_BtnRight = null)
    {
        mainWnd.ShowMainTitleBar(title, btnLeftText, btnLeftSprite, btnRightText, btnRightSprite, cb_BtnLeft, cb_BtnRight);
    }

    public void ShowMainTitleBarByType(string title, DefConst.TitleBtnType btnLeftType, DefConst.TitleBtnType btnRightType, MainTitleWnd.CB_Btn cb_BtnLeft = null, MainTitleWnd.CB_Btn cb_BtnRight = null)
    {
        mainWnd.ShowMainTitleBarByType(title, btnLeftType, btnRightType, cb_BtnLeft, cb_BtnRight);
    }

    public void HideMainTitleBar()
    {
        mainWnd.HideMainTitleBar();
    }

    public void MainTitleInitTransformSceneIn()
    {
        mainWnd.MainTitleInitTransformSceneIn();
    }

    public void MainTitleInitTransformSceneOut()
    {
        mainWnd.MainTitleInitTransformSceneOut();
    }

    public void MainTitleTransformIn(MainTitleWnd.CB_TitleTransform cb_Func = null)
    {
        mainWnd.MainTitleTransformIn(cb_Func);
    }

    public void MainTitleTransformOut(MainTitleWnd.CB_TitleTransform cb_Func = null)
    {
        mainWnd.MainTitleTransformOut(cb_Func);
    }

    public void OpenInputKeyListener()
    {
        mainWnd.OpenInputKeyListener();
    }

    public void CloseInputKeyListener()
    {
        mainWnd.CloseInputKeyListener();
    }

    public void ShowCatSay(CatSayType typeId)
    {
        mainWnd.ShowCatSay(typeId);
    }

    public void HideCatSay()
    {
        mainWnd.HideCatSay();
    }

    public DCatScrollViewUI GetScrollViewUI(int maxItemAmount = 30)
    {
        return mainWnd.GetScrollViewUI(maxItemAmount);
    }

    public void SetAddonForwardEventPanelGameObject(GameObject targetGameObject)
    {
        mainWnd.SetAddonForwardEventPanelGameObject(targetGameObject);
    }

    public void InitScrollView()
    {
        mainWnd.InitScrollView();
    }

    public void MoveScrollViewCameraToTop()
    {
        mainWnd.MoveToTop();
    }

    public void ScrollViewOnClickEvent(MainScrollViewWnd.CB_OnClick cb_OnClick)
    {
        mainWnd.OnClickEvent(cb_OnClick);
    }

    public void ScrollViewOnDragEvent(MainScrollViewWnd.CB_OnDrag cb_OnDrag)
    {
        mainWnd.OnDragEvent(cb_OnDrag);
    }

    public void ScrollViewOnDragEnable(bool state)
    {
        mainWnd.OnDragEnable(state);
    }

    public void SetScrolLViewDragAmount(float itemHeight)
    {
        mainWnd.SetScrolLViewDragAmount(itemHeight);
    }

    public void ScrollViewInitTransformSceneIn()
    {
        mainWnd.ScrollViewInitTransformSceneIn();
    }

    public void ScrollViewInitTransformSceneOut()
    {
        mainWnd.ScrollViewInitTransformSceneOut();
    }

    public void ScrollViewTransformSceneIn(string direction = "Right", MainScrollViewWnd.CB_ScrollViewTransform cbFunc = null)
    {
        mainWnd.ScrollViewTransformSceneIn(direction, cbFunc);
    }

    public void ScrollViewTransformSceneOut(string direction = "Right", MainScrollViewWnd.CB_ScrollViewTransform cbFunc = null)
    {
        mainWnd.ScrollViewTransformSceneOut(direction, cbFunc);
    }

    public void SetBlackMask(bool state, float fadeTime = 0, ProcMessageBox.CB_loadingScreen cbLoadingScreen = null)
    {
        msgBoxWnd.SetBlackMask(state, fadeTime, cbLoadingScreen);
    }

    /// <summary>
    /// Goes through _Main rather than mainWnd, so the main window must already have been created.
    /// </summary>
    public void SetBlackMaskLeftAndRightVisable(bool visable)
    {
        _Main.BlackMaskLeftAndRightVisable(visable);
    }

    public void ShowFullScreenReceiver(GameObject addonPanel)
    {
        msgBoxWnd.ShowFullScreenReceiver(addonPanel);
    }

    public void HideFullScreenReceiver()
    {
        msgBoxWnd.CloseFullScreenReceiver();
    }

    /// <summary>
    /// With lockInputKey true, a key lock is taken under "FullScreenBlackCover"; showing twice
    /// takes two locks, while isLockInputKey remembers only the latest choice.
    /// </summary>
    public void ShowFullScreenBlackCover(GameObject minDepthObj, float alphaValue = 0.5f, bool lockInputKey = true)
    {
        isLockInputKey = lockInputKey;
        if (isLockInputKey)
            LockKeyInput("FullScreenBlackCover");

        msgBoxWnd.ShowFullScreenBlackCover(minDepthObj, alphaValue);
    }

    /// <summary>
    /// Releases the key lock only if the latest show took one.
    /// </summary>
    public void HideFullScreenBlackCover()
    {
        if (isLockInputKey)
            UnLockKeyInput("FullScreenBlackCover");

        msgBoxWnd.HideFullScreenBlackCover();
    }

	public void CreateDialog()
	{
		dialogWnd.CreateDialogWnd();
	}

	public void SetDialogWaitTime(float time)
	{
		dialogWnd.SetWaitTima(time);
	}

	public void ShowBtnFunc(GameObject button, float aspect = 1, ProcDialog.CB_Dialog funcPtr = null)
	{
		dialogWnd.ShowBtnFunc(button, aspect, funcPtr);
	}

	public void DestroyBtn()
	{
		dialogWnd.DestroyBtn();
	}

	public void ShowDialog(int dialogID, ProcDialog.CB_Dialog funcPtr = null)
	{
		dialogWnd.ShowDialog(dialogID, funcPtr);
	}

	public void HideDialog()
	{
		dialogWnd.HideDialog();
	}
    /// <summary>
    /// Shows the message once and then zeroes both values, so it does not appear again until they
    /// are set anew.
    /// </summary>
    public void ShowObtainBeanCount()
    {
        if (PlayerData.instance.obtainBeanCount != 0)
        {
            string msgText = string.Format(DefConst.DefString.defaultStr0192, PlayerData.instance.obtainBeanCount, PlayerData.instance.obtainBeanAmount);
            ShowMsgBox(null, msgText, new string[] { "OK" });
            PlayerData.instance.obtainBeanCount = 0;
            PlayerData.instance.obtainBeanAmount = 0;
        }
    }

    /*==============更改語系===========*/
    public void ChangeLanguage(string lang)
    {
        // Choosing the current language returns at once, without reloading anything.
        if (lang == LanguageMgr.instance.getLanguageDef())
        {
            return;
        }

        LanguageMgr.instance.setLanguageDef(lang);
        // Saved under "_dev/Lang", the key that PreSetting_LoadFontProc2 reads at the next start.
        PlayerPrefsManager.SetPlayerPrefsData(lang, "_dev/Lang");


        string langPath = LanguageMgr.instance.getLanguagePath();
        ShowLoadingCircle(DefConst.DefString.NowLoading, false);
        DesignTableMgr.Instance.ChangeLanguage(langPath);

        // 這裡要讀取遊戲中的字型 把設定檔改好
        string fileName = AssetbundlePath.PatchHost + "_gui/gui_fonts/";
        fileName += LanguageMgr.instance.getLanguageFont();

        //沒有特別指定字體的語系就直接無視了
        if (LanguageMgr.instance.getLanguageFont() == "DefaultFont")
        {
            // DefaultFont is the bundled font, so it is set and applied at once and the loading
            // circle is closed; any other font is loaded from PatchHost and finishes in
            // LoadFontProcFinish.
            FontMgr.ApplyNewTrueTypeFont(FontMgr.TrueTypeFont = WndBase.FindFontDynamic("DefaultFont", string.Empty, ".ttf"));
            LoadFontProcFinish();
        }
        else
        {
            //讀取字型
            FontMgr.LoadFont(fileName, LoadFontProcFinish);
        }


    }

    /// <summary>
    /// Applies whatever font FontMgr now holds and closes the loading circle that ChangeLanguage
    /// opened.
    /// </summary>
    void LoadFontProcFinish()
    {
        //改變字體總管 
        FontMgr.ApplyNewTrueTypeFont(FontMgr.TrueTypeFont);
        HideLoadingCircle();

    }


    /// <summary>
    /// Thin wrappers over TweenScaleTool with a default duration of 0.1.
    /// </summary>
    public void TweenScaleShow(GameObject gobj, float duration = 0.1f, TweenScaleTool.TweenScaleCallback cb_ = null)
    {
        TweenScaleTool.TweenScaleShow(gobj, duration, cb_);
    }

    public void TweenScaleHide(GameObject gobj, float duration = 0.1f, TweenScaleTool.TweenScaleCallback cb_ = null)
    {
        TweenScaleTool.TweenScaleHide(gobj, duration, cb_);
    }
}
