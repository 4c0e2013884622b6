/*
 * Drives the settings menu proc. It owns a main config window that pages between a function list
 * and sub-pages, and a detail window used for the VIP text. InitSetting builds the lists the
 * window reads (ConfigList, CollectionBookList, and BindList for manual-login players), and the
 * window calls back into the onSelect methods. Sub-pages inside this proc go through a lock,
 * animate-out, set-page, animate-in, unlock sequence keyed on _now_WindowType, while the audio,
 * redeem and collection-book entries push other procs. Account binding starts a Facebook login,
 * sends a bind request with the token, and handles the server reply through the observer attached
 * in Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class ProcConfig : ProcBase
{

    #region 宣告區
	/// <summary>
	/// Menu entry data; id holds a WindowType value and is also the ConfigList key. Because this is
	/// a struct, each Add stores a copy, which is why InitSetting can reuse one temp for every
	/// entry.
	/// </summary>
	public struct ConfigFunc
	{
		public int id;
		public int func;
		public string name;
		public string icon;
	}
	/// <summary>
	/// Values double as ConfigList keys and as the ids passed to onSelectFunctionItem; CHOOSE is
	/// the list page itself and has no menu entry.
	/// </summary>
	public enum WindowType
	{
		CHOOSE = 0,
		DRAW_REWARD = 1,
		COLLECTIONBOOK = 2,
		VIP_RANK = 3,
		AUDIO = 4,
		INVINTE = 5,
        BindingAccount = 6,

		
	}
    
    /// <summary>
    /// Bind target shown on the binding page; id holds a PlatformDefinition value and keys
    /// BindList.
    /// </summary>
    public class Binding
    {
        public int id;
        public string name;
    }

    /// <summary>
    /// Collection book category; id holds a CollectionBookType value and keys CollectionBookList.
    /// </summary>
    public class CollectionBook
    {
        public int id;
        public string name;
    }


    #endregion

    #region 欄位區

	private WndConfig _configWnd;
	private WndConfigDetail _detailWnd;

    /// <summary>
    /// Reset to CHOOSE on destroy and after a successful bind; Show and RefreshUIData pass it to
    /// setPage.
    /// </summary>
    public WindowType _now_WindowType = WindowType.CHOOSE;  //目前選單功能類型
    public Dictionary<int, ConfigFunc> ConfigList;
    public Dictionary<int, Binding> BindList;
    public Dictionary<int, CollectionBook> CollectionBookList;

    public int playerLoginTypeId;
    /// <summary>
    /// Set from the bind reply and read only after the player confirms the success message box.
    /// </summary>
    public bool isDoRestartGame = false;

    #endregion

    #region 方法區

	/// <summary>
	/// Both windows are registered while bEnableAddWnd is true, and the flag is cleared again right
	/// after, the same pattern the other procs use.
	/// </summary>
	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;

		_configWnd = new WndConfig(this);
		AddWnd("aConfigSystemWnd", _configWnd);

		_detailWnd = new WndConfigDetail(this);
		AddWnd("aConfigDetailWnd", _detailWnd);
		
		bEnableAddWnd = false;
	}

	/// <summary>
	/// The detail window starts hidden; in this proc only switchToVipRankWindow makes it visible.
	/// </summary>
	protected override void V_Create_End()
	{
		_detailWnd.visible = false;
	}
	
	public override void ReadParamater(ArrayList tmpParList)
	{
		
	}
	
	/// <summary>
	/// Rebuilds every list on each call, so entries never pile up across visits. Dictionary.Add
	/// would throw on a repeated key, which does not happen here because each entry uses a
	/// different WindowType.
	/// </summary>
	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();
		_configWnd.setConfigScrollView();

        ConfigList = new Dictionary<int, ConfigFunc>();
        ConfigFunc temp = new ConfigFunc();

        temp.id = (int)WindowType.COLLECTIONBOOK;
		temp.name = DesignTableMgr.Instance.GetOthersStrData(244).stringName;
	 	temp.icon = "other_collection_book_icon";
        ConfigList.Add(temp.id, temp);

        temp.id = (int)WindowType.DRAW_REWARD;
		temp.name = DesignTableMgr.Instance.GetOthersStrData(243).stringName;
		temp.icon = "other_draw_reward_icon";
        ConfigList.Add(temp.id, temp);

        CollectionBookList = new Dictionary<int, CollectionBook>();
        CollectionBook collectionBookTemp = new CollectionBook();

        collectionBookTemp.id = (int)DefConst.CollectionBookType.BUBBLE;
        collectionBookTemp.name = DesignTableMgr.Instance.GetOthersStrData(488).stringName; //泡泡的數值
        CollectionBookList.Add(collectionBookTemp.id, collectionBookTemp);

        // CollectionBook is a class, so the second entry needs a fresh instance; reusing the first
        // object would leave both keys pointing at one object holding the last id and name.
        collectionBookTemp = new CollectionBook();
        collectionBookTemp.id = (int)DefConst.CollectionBookType.GOOD_FRIEND;
        collectionBookTemp.name = DesignTableMgr.Instance.GetOthersStrData(489).stringName; //好友泡泡的數值
        CollectionBookList.Add(collectionBookTemp.id, collectionBookTemp);

        temp.id = (int)WindowType.VIP_RANK;
		temp.name = DesignTableMgr.Instance.GetOthersStrData(155).stringName;
		temp.icon = "other_vip_icon";
        ConfigList.Add(temp.id, temp);

        temp.id = (int)WindowType.AUDIO;
		temp.name = DesignTableMgr.Instance.GetOthersStrData(247).stringName; 
		temp.icon = "other_system_icon";
        ConfigList.Add(temp.id, temp);

        temp.id = (int)WindowType.INVINTE;
		temp.name = DesignTableMgr.Instance.GetOthersStrData(128).stringName; 
		temp.icon = "other_invitation_code_icon";
        ConfigList.Add(temp.id, temp);


        // The stored login type decides whether the binding entry appears; after a successful bind
        // the reply handler overwrites it with the bound platform id.
        playerLoginTypeId = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_dev/loginType"));

        // BindList is created only in this branch, so for other login types it keeps whatever it
        // held before, possibly null.
        if (playerLoginTypeId == (int)DefConst.LoginType.MANUAL) // 只有Login type 為 9 (guest) 才加入綁定腳色功能
        {
            temp.id = (int)WindowType.BindingAccount;
            temp.name = DesignTableMgr.Instance.GetOthersStrData(246).stringName;
            temp.icon = "other_bind_icon";
            ConfigList.Add(temp.id, temp);
            BindList = new Dictionary<int, Binding>();
            Binding bindTemp = new Binding();

            bindTemp.id = (int)PlatformDefinition.Facebook;
            bindTemp.name = PlatformDefinition.Facebook.ToString();
            BindList.Add(bindTemp.id, bindTemp);
        }
    }

    /// <summary>
    /// Previous observers are dropped before the bind-reply observer is attached, so only one
    /// subscription is live while the proc is shown; Hide drops it again.
    /// </summary>
    public override void Show()
	{
        _configWnd.visible = true;
        _configWnd.setPage(_now_WindowType);
        _detailWnd.visible = false;
        ObserverLinker_Destroy();

        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.RequestBindPlatform_reply).observer);
    }

	public override void Hide()
	{	
		_configWnd.visible = false;
		_detailWnd.visible = false;
		ObserverLinker_Destroy();
    }

    /// <summary>
    /// Resets the page so the next Show opens on the function list.
    /// </summary>
    protected override void V_Proc_Destroy() 
    {
        _now_WindowType = ProcConfig.WindowType.CHOOSE;
    }
	
	protected override void V_OnNguiEvent(aNguiEvent e)
    {

    }

    /// <summary>
    /// Handles the bind reply. On END_REPLY, args[0] is the error code; when it is 0 the reply also
    /// carries accountId, playerId, platformId and a restart flag at indexes 1 to 4.
    /// </summary>
    protected override void V_onNetReplySubjectNotify(EldaTor.UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        if ((int)notifyKind == (int)NetReplyCollect.eKind.END_REPLY)
        {
            int errorCode = -1;
            errorCode = (int)args[0];

            if (errorCode == 0)
            {
                string accountId = (string)args[1];
                string playerId = (string)args[2];
                int platformId = (int)args[3];
                int isGameRestart = (int)args[4];

                string output = string.Format("accountId: {0}, playerId: {1}, platformId: {2}, isGameRestart: {3} ",
                    accountId, playerId, platformId, isGameRestart);
                Debug.Log(output);

                // Saves the bound platform id as the new login type; CB_BindPlatformAchievement
                // reads it back.
                PlayerPrefsManager.SetPlayerPrefsData(platformId.ToString(), "_dev/loginType");
                // Any positive flag means restart: 1 sets true, while 0 leads to the achievement
                // path.
                isDoRestartGame = (isGameRestart > 0) ? true : false;

                // The follow-up runs in CB_BindPlatformSuccess once the player confirms this box.
                MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.BindPlatformSuccess
                    , new string[] { DefConst.DefString.Confirm }, new ProcMessageBox.CB_messageBoxBtn(CB_BindPlatformSuccess));
            }
            else
            {
                // An already-bound platform gets its own message. Any other code is shown as the
                // error-code label followed by the number, e.g. code 7 gives the label then ": 7".
                if (errorCode == (int)LoginManager.LoginRespondCode.PLATFORM_ALREADY_BIND)
                {
                    MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.BindPlatformFailed
                    , new string[] { DefConst.DefString.Confirm });
                }
                else
                {
                    string output = string.Format(DefConst.DefString.ErrorCode + ": {0}", errorCode);
                    MainBaseBehaviour.procMgr.ShowMsgBox(null, output, new string[] { DefConst.DefString.Confirm });
                }
            }
        }
    }

    private void RefreshUIData()
    {
        _configWnd.setPage(_now_WindowType);
    }

	/// <summary>
	/// The id is cast to WindowType, so CHOOSE (0) or any unknown value falls to the default branch
	/// and only logs an error.
	/// </summary>
	public void onSelectFunctionItem(uint iFunctionID_)
	{
		switch ((WindowType)iFunctionID_)
        {
			case WindowType.VIP_RANK:
				switchToVipRankWindow();
				break;
			
			case WindowType.AUDIO:
				switchToAudio();
				break;
				
			case WindowType.DRAW_REWARD:
                switchToDrawReward();
                break;

            case WindowType.INVINTE:
                switchToInvinte();
                break;

			case WindowType.COLLECTIONBOOK:
                switchToCollectionBook();
                break;

            case WindowType.BindingAccount:
                switchToBindingAccount();
                break;
			
			default:
	            Debug.LogError("沒有編號" + iFunctionID_ + "可以開啟的介面");
	            break;
		}

	}

    /// <summary>
    /// For Facebook the login events are subscribed before the login starts, so its result is not
    /// missed; TelveZa has a case but does nothing.
    /// </summary>
    public void onSelectBindingItem(uint iBindingID_)
    {
        switch ((PlatformDefinition)iBindingID_)
        {
            case PlatformDefinition.Facebook:
                AddListenr();
                LoginManager.BindFacebook();
                break;

            case PlatformDefinition.TelveZa:
                break;

            default:
                Debug.LogError("沒有編號" + iBindingID_ + "的綁定類型");
                break;
        }

    }

	/// <summary>
	/// Shows the loading circle first, then pushes the collection book proc with the back type and
	/// the chosen book id as its parameters.
	/// </summary>
	public void onSelectCollectionBookItem(int CollectionBookID_)
	{
        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading);
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CollectionBook, new ArrayList { DefConst.CollectionBookBackType.COLLECTION_BOOK_BACKFROM_TYPE_REPLY, CollectionBookID_ });
	}

	/// <summary>
	/// Back from a sub-page animates to the list; back from the list switches to the main page with
	/// an empty parameter list.
	/// </summary>
	public void onSelectBackBtn()
	{
		if(_now_WindowType != WindowType.CHOOSE)
		{
			switchToChooseWindow();	
		}
		else
		{
			ArrayList pars = new ArrayList();
            MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, pars);
		}
	}

    /// <summary>
    /// The restart path reloads the game. Otherwise the bind achievement is advanced by 1, and the
    /// achievement popup's callback removes the binding entry.
    /// </summary>
    private void CB_BindPlatformSuccess(DefConst.MsgBoxBtnID id)
    {
        Debug.Log("CB_BindPlatformSuccess~~~~~~~~~~");

        if (isDoRestartGame)
        {
            MainBaseBehaviour.procMgr.ReStartGameWithPreloading();
        }
        else
        {
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.BIND_PLATFORM, 1);
            MainBaseBehaviour.procMgr.ShowAchievementComplete(CB_BindPlatformAchievement);
        }
    }

    /// <summary>
    /// Rereads the login type just saved by the reply handler, removes the binding entry and
    /// redraws the list page, so the bind option stays gone until InitSetting rebuilds the list.
    /// </summary>
    private void CB_BindPlatformAchievement()
    {
        Debug.Log("CB_BindPlatformAchievement~~~~~~~~~~");

        playerLoginTypeId = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_dev/loginType"));
        ConfigList.Remove((int)WindowType.BindingAccount);
        _now_WindowType = ProcConfig.WindowType.CHOOSE;
        _configWnd.setPage(_now_WindowType);
    }

    #region Facebook

    /// <summary>
    /// Paired with RemoveListener. Each Facebook callback unsubscribes both handlers, so one bind
    /// attempt yields at most one response here.
    /// </summary>
    private void AddListenr()
    {
        FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
        FacebookManager.loginFailedEvent += loginFailedEvent;

    }

    private void RemoveListener()
    {
        FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
        FacebookManager.loginFailedEvent -= loginFailedEvent;

    }

    /// <summary>
    /// Only whether a token exists is logged, never the token. The bind request uses NO_REPLACE,
    /// and its reply arrives through the observer attached in Show.
    /// </summary>
    void sessionOpenedEvent()
    {
        Debug.Log("Successfully logged in to Facebook");
        string accessToken = FacebookAndroid.getAccessToken();
		Debug.Log("session token received: " + !string.IsNullOrEmpty(accessToken));

        LoginManager.RequestBindPlatform(PlatformDefinition.Facebook, accessToken, LoginManager.BindOption.NO_REPLACE);
        
        RemoveListener();
    }

    /// <summary>
    /// Logs the error fields, tells the player the login failed and unsubscribes; no bind request
    /// is sent.
    /// </summary>
    void loginFailedEvent(Prime31.P31Error error)
    {
        string output = string.Format("code:{0} , message:{1} , domain:{2}", error.code, error.message, error.domain);
        Debug.Log("Facebook login failed => " + output);

        MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.loginFailed
                    , new string[] { DefConst.DefString.Confirm });

        RemoveListener();
    }

    #endregion

    #region 切換ＵＩ

    /// <summary>
    /// Locks global and window input before the out animation. ReallySwitchToChooseWindow then
    /// changes the page and animates back in, and afterTransformSceneUnlockInput releases both
    /// locks. The binding and collection-book switches follow the same sequence.
    /// </summary>
    public void switchToChooseWindow()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _configWnd.LockInput();

		_configWnd.transformSceneOut(ReallySwitchToChooseWindow);
    }

    public void switchToBindingWindow()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _configWnd.LockInput();

        _configWnd.transformSceneOut(ReallySwitchToBindingAccountWindow);
    }

    public void switchToCollectionBookWindow()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _configWnd.LockInput();

		_configWnd.transformSceneOut(ReallyswitchToCollectionBookWindow);
    }

	/// <summary>
	/// Builds the VIP text for the detail window, and aborts with a log on level 0 or a missing
	/// table row. Below level 12 the current and next level rows feed a seven-argument template; at
	/// 12 or above only the current row feeds a four-argument template. For level 3 the arguments
	/// are 3, then row 3's vip1, vip2 and 110 plus vip3, then the same three values from row 4.
	/// </summary>
	private void switchToVipRankWindow()
	{
		uint tVipLevel = (uint)PlayerData.instance.vipLevel;
		
		if( tVipLevel == 0 )
		{
			Debug.LogError("Vip level can not be Zero !!!");
			return;
		}

        VipRow vipData = DesignTableMgr.Instance.GetVipRuleStrData((uint)tVipLevel);

		if(vipData == null)
		{
			Debug.LogError("Can not found Vip form !!!");
			return;
		}

		string vipText = string.Empty;
		object[] agrs = null;

		if(tVipLevel < 12)
        {
            VipRow vipNextData = DesignTableMgr.Instance.GetVipRuleStrData((uint)(tVipLevel+1));
            agrs = new object[] 
            { 
                          tVipLevel,
                vipData.vip1, vipData.vip2, (110 + vipData.vip3),
                vipNextData.vip1, vipNextData.vip2, (110 + vipNextData.vip3)
            };
			vipText = string.Format(DesignTableMgr.Instance.GetOthersStrData(156).stringName, agrs);
        }
		else
        {
            agrs = new object[]
            {
                tVipLevel,
                vipData.vip1, vipData.vip2, (110 + vipData.vip3)
            };

			vipText = string.Format(DesignTableMgr.Instance.GetOthersStrData(158).stringName, agrs);
        }

        // Sizes and positions the panel and gives it a single confirm button before showing it.
        _detailWnd.SetPanelSize(new int[] { 590, 782 }, new Vector3(0, -35));
        _detailWnd.SetContext(vipText);
        _detailWnd.SetBtnFunc_1(DefConst.DefString.Confirm, new Vector3(-2.3f, -316, 0));
        _detailWnd.SetBtnFunc_2(false);
        _detailWnd.visible = true;
	}

	private void switchToAudio()
	{
		MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.SoundSetting, null);
	}

	private void switchToDrawReward()
	{
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.RedeemCodeInput, new ArrayList { DefConst.CodeInputType.CODE_INPUT_TYPE_DRAW_REWARD });
	}

    private void switchToInvinte()
    {
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.RedeemCodeInput, new ArrayList { DefConst.CodeInputType.CODE_INPUT_TYPE_INVITE_PEOPLE });
	}

	private void switchToCollectionBook()
	{
        switchToCollectionBookWindow();
	}

    private void switchToBindingAccount()
    {
        switchToBindingWindow();
    }
	
	/// <summary>
	/// _now_WindowType is updated before setPage so that the window and onSelectBackBtn agree on
	/// the current page.
	/// </summary>
	private void ReallySwitchToChooseWindow()
    {
        _now_WindowType = WindowType.CHOOSE;
        _configWnd.setPage(_now_WindowType);

		_configWnd.transformSceneIn(afterTransformSceneUnlockInput);
    }
    private void ReallySwitchToBindingAccountWindow()
    {
        _now_WindowType = WindowType.BindingAccount;
        _configWnd.setPage(_now_WindowType);

        _configWnd.transformSceneIn(afterTransformSceneUnlockInput);
    }
    private void ReallyswitchToCollectionBookWindow()
	{
		_now_WindowType = WindowType.COLLECTIONBOOK;
		_configWnd.setPage(_now_WindowType);

		_configWnd.transformSceneIn(afterTransformSceneUnlockInput);
	}

	/// <summary>
	/// Releases both locks taken in the switchTo*Window methods; a page switch that never reaches
	/// this callback leaves input locked.
	/// </summary>
	private void afterTransformSceneUnlockInput()
	{
        MainBaseBehaviour.procMgr.UnLockInput(null);
		_configWnd.UnlockInput();
	}

	/// <summary>
	/// Any detail button just hides the detail window; funcID is not used.
	/// </summary>
	public void OnUseWndDetail(string funcID)
	{
		_detailWnd.visible = false;
	}
	
    #endregion

    #region panel被呼叫的callback

	/// <summary>
	/// Counts window animations still running during a scene transition. Each finish callback
	/// decrements it, and only the one that brings it to zero reports to the proc manager.
	/// </summary>
	int transformSceneCounter = 0;
	
	protected override void V_TransformSceneOut()
	{
		// Only _configWnd animates, so one finish callback completes the transition; animating
		// another window here would need a higher start count.
		transformSceneCounter = 1; // 共用panel使用裡面數量
		_configWnd.transformSceneOut(finishTransformSceneOut);
	}

	private void finishTransformSceneOut()
	{
		transformSceneCounter--;
		if(transformSceneCounter != 0)
			return;
	    
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}
	
	protected override void V_TransformSceneIn()
	{
		transformSceneCounter = 1; // 共用panel使用裡面數量
		_configWnd.transformSceneIn(finishTransformSceneIn);
	}
	
	/// <summary>
	/// Reports completion to the proc manager first, then runs the afterTransformSceneIn hook.
	/// </summary>
	private void finishTransformSceneIn()
	{
		transformSceneCounter--;
		if(transformSceneCounter != 0)
			return;
	    
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
		afterTransformSceneIn();
	}
	
	private void afterTransformSceneIn() 
	{

	}
	
	/// <summary>
	/// Only the main config window is locked and unlocked here; the detail window is not touched.
	/// </summary>
	protected override void V_LockInput()
	{
		_configWnd.LockInput();
	}
	
	protected override void V_UnlockInput()
	{
		_configWnd.UnlockInput();
	}
	#endregion
    #endregion
}
