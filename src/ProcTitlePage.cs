/*
 * Runs the title screen. InitSetting sets the background and then, by open type, starts the normal
 * game flow, shows the title controls for a re-login, or restarts with preloading; afterwards it
 * installs a fresh login network agent. Show watches three login-related replies. A token reply is
 * turned into a Login command carrying the session id, and a login reply saves the chosen login
 * type and starts the login flow. V_Proc_Destroy undoes the background width and side-mask changes
 * made for this screen.
 */
using System.Collections;
using EldaTor;
using UnityEngine;

public class ProcTitlePage : ProcBase
{
    TitlePageWnd _titlePageWnd;
	
	
	DefConst.TitlePageOpenType openType;
	/// <summary>
	/// Saved under "_dev/loginType" on the login reply; it stays -1 if nothing sets it first.
	/// </summary>
	public int loginTypeId = -1;
	
    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        _titlePageWnd = new TitlePageWnd(this);
        AddWnd("TitlePageWnd", _titlePageWnd);
        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }

    /// <summary>
    /// A null or empty list keeps openType as it was, so the previous open type drives InitSetting.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
		if(tmpParList == null)
			return;
		
		if(tmpParList.Count <= 0) 
			return;
		
		openType = (DefConst.TitlePageOpenType)tmpParList[0];
    }

    public override void InitSetting()
    {
		Main.Instance.backgroundMgr.Show("main_page", "a2d_ms0001", true);
		MainBaseBehaviour.procMgr.ChangeBgSize("main_page");
		#region DEBUG
		if(GlobalData.instance.DEBUG_DISABLE_MUSIC)
		{
            AudioMgr.Instance.musicVolume = 0;
            AudioMgr.Instance.soundVolume = 0;
		}
		#endregion
			
		
		switch(openType)
		{
			case DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_GAME_START:
			{
            	HideTitlePageFunctionWnd();
	            MainBaseBehaviour.procMgr.AfterShowTitlePage();
			}
			break;
			
			
			case DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_GAME_ERROR_RELOGIN:	
			{
				MainBaseBehaviour.procMgr.HideUserInfo();
				MainBaseBehaviour.procMgr.HideMainButton();
				ShowTitlePageFunctionWnd();
				MainBaseBehaviour.procMgr.SetBlackMaskLeftAndRightVisable(false);
			}
			break;
		
			case DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_RELOAD_DESIGN:
			{
            	HideTitlePageFunctionWnd();	            
				MainBaseBehaviour.procMgr.SetBlackMaskLeftAndRightVisable(false);
				MainBaseBehaviour.procMgr.ReStartGameWithPreloading();
			}
			break;
		}

        // create network agent when enter the proc
        EldaTor.LoginManager.network_agent = new LoginManagerNetworkAgent();
    }

    public override void Show()
    {
        _titlePageWnd.visible = true;
        ObserverLinker_Destroy();

        attachNetReplyObserver(
          NetReplyCollect.GetReplySubject(
            EldaTor.eNetCmd_Shared.SimulateToken_reply
            ).observer);
        attachNetReplyObserver(
          NetReplyCollect.GetReplySubject(
            EldaTor.eNetCmd_Shared.Login_reply
            ).observer);
        attachNetReplyObserver(
          NetReplyCollect.GetReplySubject(
            EldaTor.eNetCmd_Shared.ServiceError_reply
            ).observer);
    }

    public override void Hide()
    {
        _titlePageWnd.visible = false;

        ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
		UISprite Background = MainBaseBehaviour.procMgr.backgroundWnd.GetBackground();
		Background.width = MainBaseBehaviour.procMgr.backgroundWnd.GetBackgroundOrignalWidth();
		
		// The two non-start branches of InitSetting hide the side masks, so leaving restores them;
		// the first title shown leaves them as they were.
		if(openType != DefConst.TitlePageOpenType.TITLE_PAGE_OPEN_TYPE_GAME_START)		//非第一次顯示標題
		{
			MainBaseBehaviour.procMgr.SetBlackMaskLeftAndRightVisable(true);
		}
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        if (notifyKind == eSubjectKind.ON_SIMUALTE_TOKEN_REPLY)
        {
            // Because of the "as" cast, a non-string first argument gives a null session.
            string fid = args[0] as string;

            CmdDeliver cmd = new CmdDeliver(eNetCmd_Shared.Login);
            cmd.JsonSet["session"] = fid;
            cmd.Dispose();
        }
        else if (notifyKind == eSubjectKind.ON_LOGIN_WEB_REPLY)
        {
			PlayerPrefsManager.SetPlayerPrefsData(loginTypeId.ToString(), "_dev/loginType");
			MainBaseBehaviour.procMgr.StartLogin();
        }
    }

    public void ShowTitlePageFunctionWnd()
    {
        // show version and server status
        _titlePageWnd.ShowDisplay(TitlePageWnd.TitlePageWndType.MAIN_PAGE);

        // Checking first keeps a single LoadingScreenUpdate callback under "aLoadingScreen" across
        // repeated calls; HideTitlePageFunctionWnd removes it.
        if (!Main.Instance.FuContain("aLoadingScreen"))
            Main.Instance.FuRegCb("aLoadingScreen", _titlePageWnd.LoadingScreenUpdate);
    }

    public void HideTitlePageFunctionWnd()
    {
         _titlePageWnd.HideDisplay();

        if (Main.Instance.FuContain("aLoadingScreen"))
            Main.Instance.FuUnRegCb("aLoadingScreen");
    }
	
	private void cbAfterCheckAndDownload()
	{
		Debug.Log("TitlePage.cbAfterCheckAndDownload()");
	}

}
