/*
 * Runs the main shell that stays around the other screens. It builds the top player-info bar, the
 * bottom button bar, the title bar, a shared scroll view, left and right black masks and three
 * cat-message windows, and other screens drive these through its pass-through methods. Player
 * stats are copied from PlayerData into fields and pushed to the info bar on Show and on
 * player-update and sale replies, while the energy recovery time is also refreshed by a tick
 * registered with Main. While shown it polls the Escape key each frame. Show and Hide are called
 * from V_postVisible, and Hide undoes each registration that Show makes.
 */
using UnityEngine;
using System.Collections;
using EldaTor;
using static DefConst;

public class ProcMain : ProcBase
{
	#region 視窗

	MainButtonWnd ButtonWnd;
	MainUserInfoWnd _TopWnd;
	MainTitleWnd _titleWnd;
	MainScrollViewWnd _scrollViewWnd;
	MainCatSayTopWnd _catSayTopWnd;
	MainCatSayCenterWnd _catSayCenterWnd;
	MainCatSayBottomWnd _catSayBottomWnd;
	MainLeftBlackWnd _leftBlackWnd;
	MainRightBlackWnd _rightBlackWnd;

	#endregion

	#region 變數

	/// <summary>
	/// Last valid values read from PlayerData. The refresh methods leave a field unchanged when its
	/// source value fails its check.
	/// </summary>
	string nickname = "";
	int level = 0;
	int ep = 0;
	int epMax = 0;
	int exp = 0;
	int nextLevelExp = 0;
	int ruby = 0;
	int gold = 0;
	int bean = 0;
	int vipLevel = 0;
	int epLastUpdate = 0;
	/// <summary>
	/// Suffix for the tick key "ProcMain"+n. It is raised after each unregister, so the next Show
	/// registers under a new key, e.g. ProcMain0 and then ProcMain1.
	/// </summary>
	int APCounterFlag = 0;
	/// <summary>
	/// Same scheme for the input callback key "MainInputKey"+n, raised in CloseInputKeyListener.
	/// </summary>
	int InputCounterFlag = 0;
	/// <summary>
	/// Escape state: 0 means idle, 1 means pressed, and 2 means released, which is when InputUpdate
	/// acts.
	/// </summary>
	int keyState = 0;
	/// <summary>
	/// Cycles through 0, 1 and 2 in Tick_ProcMain.
	/// </summary>
	int tmpCounter = 0;
	/// <summary>
	/// True from ShowCatSay until HideCatSay, so the out-animation runs once per showing.
	/// </summary>
	bool showCatSayFlag = false;

	#endregion

	#region 基本覆寫

	public ProcMain()
	{
	}

	protected override void V_Proc_Create()
	{
		// Window registration is open only between these two flag writes.
		bEnableAddWnd = true;

		_TopWnd = new MainUserInfoWnd(this);
		AddWnd("aTopWnd", _TopWnd);

		ButtonWnd = new MainButtonWnd(this);
		AddWnd("aMainWnd", ButtonWnd);

		_titleWnd = new MainTitleWnd(this);
		AddWnd("MainTitleWnd", _titleWnd);

		_scrollViewWnd = new MainScrollViewWnd(this);
		AddWnd("MainScrollViewWnd",_scrollViewWnd);

		_leftBlackWnd = new MainLeftBlackWnd(this);
		AddWnd("MainLeftBlackWnd", _leftBlackWnd);

		_rightBlackWnd = new MainRightBlackWnd(this);
		AddWnd("MainRightBlackWnd", _rightBlackWnd);

        _catSayTopWnd = new MainCatSayTopWnd(this);
        AddWnd("MainCatSayTopWnd", _catSayTopWnd);

        _catSayCenterWnd = new MainCatSayCenterWnd(this);
        AddWnd("MainCatSayCenterWnd", _catSayCenterWnd);

        _catSayBottomWnd = new MainCatSayBottomWnd(this);
        AddWnd("MainCatSayBottomWnd", _catSayBottomWnd);

		bEnableAddWnd = false;
	}

    protected override void V_Create_End()
    {
		// Side masks are sized from the scene's anchor positions once all windows exist.
		SetBlackMaskLeftAndRight();

		//必須等這些物件初始完成且奇數偶數根節點已架設完成，把ProcMain設定為不可視狀態，再進行後續活動
		visible = false;
    }

	public override void ReadParamater(ArrayList tmpParList)
	{
	}

	public override void InitSetting()
	{
	}

	public override void Show()
	{
		// The button and info bars are forced visible here, while Hide later sets their plain
		// visible flag to false.
		this.ButtonWnd.forceVisible = true;
		this._TopWnd.forceVisible = true;

		// Stats are refreshed before the observers attach, so the bar is current even before any
		// reply arrives.
		refreshUIData();
		refreshUIHpRecoverTime();

		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_UPDATE_PLAYER_DATA_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_UPDATE_MONEY_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_SELL_CARD_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_STORE_INFO_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_SELL_EQUIPMENT_REPLY).observer);

		//使用TICK計算回AP時間
		if (GlobalData.instance.USE_NETWORK && !Main.Instance.IkContain("ProcMain" + APCounterFlag.ToString()))
		{
			// Registered only with networking on and only when the key is not already present, so
			// repeated Show calls do not add a second tick; the interval argument is 1.
			Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("ProcMain" + APCounterFlag.ToString(), 1, new NetLibBehaviour.IK_Func(Tick_ProcMain)));
		}
		// Starts the per-frame Escape polling.
		OpenInputKeyListener();
	}

	public override void Hide()
	{
		this.ButtonWnd.visible = false;
		this._TopWnd.visible = false;

		ObserverLinker_Destroy();

		//使用TICK計算回AP時間
		if (GlobalData.instance.USE_NETWORK && Main.Instance.IkContain("ProcMain" + APCounterFlag.ToString()))
		{
			// Unregisters the tick and moves to a new key suffix, so a later Show registers a
			// fresh one.
			Main.Instance.IkUnRegInvoke("ProcMain" + APCounterFlag.ToString());
			APCounterFlag++;
		}

		CloseInputKeyListener();
	}

	protected override void V_Proc_Destroy()
	{
	}

	#endregion

	#region 按鍵監聽

	//監聽按鍵
	private void InputUpdate()
	{
		/* ----------------提早離開更新----------------- */

		if (MainBaseBehaviour.procMgr.IsLockInput())
		{
			return;
		}

		// Each early return leaves keyState untouched, so a press that began before a lock is
		// still pending when polling resumes.
		if (PlayerData.instance.educationMgr.NowHasEducation)
		{
			return;
		}

		if (MainBaseBehaviour.procMgr.LockInputKeyState)
		{
			return;
		}

		/* --------------------------------------------- */





		/* -------------------- 監聽符合的鍵 -------------------- */

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			keyState = 1;
		}

		// Stops here until Escape has gone down; once armed, state 1 lasts across frames until the
		// key comes up.
		if (keyState != 1)
		{
			return;
		}

		/* -------------------------------------------------------- */





		/* ------------------ 因為想要該按鍵在放開時在更動，所以達成此作法 ----------------- */

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			keyState = 2;
		}

		// The action fires on the frame Escape is released. If the key goes down and up in the
		// same frame, both steps pass at once.
		if (keyState != 2)
		{
			return;
		}

		/* ------------------------------------------------------------------------ */





		/* -------------------------- 真正動作區 ---------------------- */
		if (MainBaseBehaviour.procMgr.curProcID != eProcID.MainPage)
		{
			// Away from the main page, Escape acts as the title bar's left button.
			_titleWnd.CallBtn(MainTitleWnd.TitleBtnType.Left);
		}
		else
		{
			// On the main page it asks whether to quit, with Confirm and Cancel buttons, and
			// QuitGame receives the answer.
			MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.AskToLeaveGame,
				new string[] { DefString.Confirm, DefString.Cancel },
				QuitGame);
		}
		/* --------------------------------------------------------- */

		keyState = 0;
	}

	private void QuitGame(MsgBoxBtnID btnId)
	{
		// Quits only on the LEFT button; any other answer keeps the game running.
		if (btnId == MsgBoxBtnID.LEFT)
		{
			Application.Quit();
		}
	}

	public void OpenInputKeyListener()
	{
		// Polling is registered only with networking on, so in offline mode Escape is not handled
		// here.
		if (GlobalData.instance.USE_NETWORK && !Main.Instance.FuContain("MainInputKey" + InputCounterFlag.ToString()))
		{
			Main.Instance.FuRegCb("MainInputKey" + InputCounterFlag.ToString(), InputUpdate);
		}
	}

	public void CloseInputKeyListener()
	{
		if (GlobalData.instance.USE_NETWORK && Main.Instance.FuContain("MainInputKey" + InputCounterFlag.ToString()))
		{
			Main.Instance.FuUnRegCb("MainInputKey" + InputCounterFlag.ToString());
			// New suffix for the next OpenInputKeyListener call.
			InputCounterFlag++;
		}
	}
	#endregion

	/// <summary>
	/// Measures the bars and caches layout metrics in GlobalData for other screens: the bottom
	/// bar's world position, the three bar heights, the title sprite and its atlas, and the scroll
	/// area's corners and size in the title panel's local space.
	/// </summary>
	public void ScrollViewBottonRightPos()
	{
		//找到時間不動之上底板及下底板還有讀取transform座標
		GameObject TopBackground = _TopWnd.getTopBackground();
		GameObject BottonSeparateBar = ButtonWnd.getBottonSeparateBar();

		Vector3 BottonRightPos = BottonSeparateBar.transform.position;

		GlobalData.instance.BottonRightPos = BottonRightPos;
		GlobalData.instance.TopBackgroundScaleY = TopBackground.GetComponent<UISprite>().height;
		GlobalData.instance.BottomBackgroundScaleY = BottonSeparateBar.GetComponent<UISprite>().height;

		// The title is put into its out-scene starting state before it is measured and into its
		// in-scene starting state at the end.
		MainTitleInitTransformSceneOut();

		//找到Title背景物件及暫存service object*****CommonAtlas也存取進來這邊
		GameObject TitleBackground = _titleWnd.getMainTitleBackground();
		UISprite TitleBg = TitleBackground.transform.FindChild("Background").GetComponent<UISprite>();

		GlobalData.instance.TitleBg = TitleBg;
		GlobalData.instance.CommonAtlas = TitleBg.atlas;
		GlobalData.instance.TitleBackgroundScaleY = TitleBg.height;

		//ScrollViewWnd的panel的transform座標利用TopBackground的座標算出實際在畫面上的相對位置取得左上角的Transform在給TopLeftLocalPos存取
		GameObject gameObj = _titleWnd.GetPanelGameObj();

		// Both corners are converted into the title panel's local space, so the size below is in
		// that panel's units.
		Vector3 TopLeftLocalPos = gameObj.transform.InverseTransformPoint(TopBackground.transform.position);
		Vector3 BottomRightLocalPos = gameObj.transform.InverseTransformPoint(GlobalData.instance.BottonRightPos);

		// The top edge is lowered by half the title height, using integer division, so a height of
		// 101 lowers it by 50.
		TopLeftLocalPos = new Vector3(TopLeftLocalPos.x, TopLeftLocalPos.y - TitleBg.height / 2, TopLeftLocalPos.z);

		GlobalData.instance.TopLeftLocalPos = TopLeftLocalPos;

		//ScrollView的panel大小
		GlobalData.instance.BottomRightLocalPos = BottomRightLocalPos;

		// Worked case: a top-left y of 400 with a title height of 100 gives 350, and with a
		// bottom-right y of -450 the height is 800. The difference is truncated to int before Abs.
		GlobalData.instance.ScrollViewHeight = Mathf.Abs((int)(TopLeftLocalPos.y - BottomRightLocalPos.y));
		GlobalData.instance.ScrollViewWidth = Mathf.Abs((int)(TopLeftLocalPos.x - BottomRightLocalPos.x));

		MainTitleInitTransformSceneIn();
	}

	public void SetBlackMaskLeftAndRight()
	{
		// Any width between the left and right anchors beyond GameInfo.width is split equally
		// between the two masks. For example, 1280 against a 1136 layout gives 72 per side. If the
		// screen is not wider, the masks are left as they are.
		GameObject leftBG = GameObject.Find("2dGUI_Anchor-Left");
		GameObject rightBG = GameObject.Find("2dGUI_Anchor-Right");

        float GameResiveWidth = rightBG.transform.localPosition.x - leftBG.transform.localPosition.x;
        float GameInitWidth = GameObject.Find("_GameEntry/2dGUIRoot").GetComponent<GameInfo>().width;

        if (GameResiveWidth > GameInitWidth)
        {
            float blackMaskWidth = (GameResiveWidth - GameInitWidth) / 2;

            _leftBlackWnd.SetBlackMaskWidth(blackMaskWidth);
            _rightBlackWnd.SetBlackMaskWidth(blackMaskWidth);
        }
	}

	public void BlackMaskLeftAndRightVisable(bool visable)
	{
		// Both masks are always shown or hidden together.
		_leftBlackWnd.visible = visable;
		_rightBlackWnd.visible = visable;
	}

	#region APTick
	private void Tick_ProcMain(object args)
	{
		// tmpCounter steps through 0, 1 and 2 and then resets, but the recovery time is refreshed
		// on every tick.
		if (tmpCounter++ > 1)
		{
			tmpCounter = 0;

		}
		refreshUIHpRecoverTime();
	}
	#endregion

	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		// A player update refreshes both the stats and the recovery time.
		if (notifyKind == eSubjectKind.ON_UPDATE_PLAYER_INFO_REPLY)
		{
			this.refreshUIData();
			this.refreshUIHpRecoverTime();
		}
		else if((notifyKind == eSubjectKind.ON_SELL_CARD_REPLY) || (notifyKind == eSubjectKind.ON_SELL_EQUIPMENT_REPLY))
		{
            // args[0] is the gold from the sale, added to PlayerData.gold locally before the
            // refresh; it must be a boxed int or the cast throws.
            int addGold = (int)args[0];
            PlayerData.instance.gold += addGold;
            refreshUIData();
		}
		else if (notifyKind == eSubjectKind.ON_LOAD_STORE_INFO_REPLY)
		{
			// A store-info reply opens the shop screen with empty parameters.
			ArrayList param = new ArrayList();
			MainBaseBehaviour.procMgr.switchToProc(eProcID.Shop, param);
		}
	}

	protected override void V_postVisible(bool bVisible)
	{
		// Ties Show and Hide to visibility changes of this proc.
		if (bVisible)
		{
			this.Show();
		}
		else
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Copies energy and its maximum from PlayerData, keeping the old field when a value fails its
	/// check, then sends them to the info bar together with the cooldown.
	/// </summary>
	public void refreshUIHpRecoverTime()
	{
		//體力
		if (PlayerData.instance.ep < 0)
		{
			Debug.LogError("體力不能小於0");
		}
		else
		{
			ep = PlayerData.instance.ep;
		}

		//體力上限
		if (PlayerData.instance.epMax <= 0)
		{
			Debug.LogError("體力最大值不能小於或等於0");
		}
		else
		{
			epMax = PlayerData.instance.epMax;
		}

		//體力恢復時間
		int cd;
		// Offline the cooldown is 0. A negative cooldown online is only warned about and is still
		// passed on.
		if (GlobalData.instance.USE_NETWORK)
		{
			cd = PlayerData.instance.getEpCoolDownTime();

			if (cd < 0)
			{
				Debug.LogWarning("回復時間錯誤!");
			}
		}
		else
		{
			cd = 0;
		}

		//設定畫面
		_TopWnd.setHpRecoverTime(cd, ep, epMax);
	}

	/// <summary>
	/// Applies the same pattern to name, level, exp, next-level exp, gold, ruby, bean and VIP: an
	/// invalid source value is logged and the field keeps its previous value.
	/// </summary>
	public void refreshUIData()
	{
		//名字
		if (PlayerData.instance.nickName == null)
		{
			Debug.LogWarning("nickName is null!");
		}
		else
		{
			nickname = PlayerData.instance.nickName;
		}

		//等級
		if (PlayerData.instance.level <= 0)
		{
			Debug.LogError("等級不能小於和等於0");
		}
		else
		{
			level = PlayerData.instance.level;
		}

		//經驗
		if (PlayerData.instance.exp < 0)
		{
			Debug.LogError("經驗不能小於0");
		}
		else
		{
			// Exp is validated on exp, but the value shown is showExp.
			exp = PlayerData.instance.showExp;
		}

		//下一級所需經驗
		if (PlayerData.instance.nextLevelExp < 0)
		{
			Debug.LogError("下一級所需經驗不能小於0");
		}
		else
		{
			nextLevelExp = PlayerData.instance.nextLevelExp;
		}

		//金幣
		if (PlayerData.instance.gold < 0)
		{
			Debug.LogError("金幣不能小於0");
		}
		else
		{
			gold = PlayerData.instance.gold;
		}

		//寶石
		if (PlayerData.instance.ruby < 0)
		{
			Debug.LogError("寶石不能小於0");
		}
		else
		{
			ruby = PlayerData.instance.ruby;
		}

		//喵豆
		if (PlayerData.instance.bean < 0)
		{
			Debug.LogError("喵豆不能小於0");
		}
		else
		{
			bean = PlayerData.instance.bean;
		}

		//VIP
		if (PlayerData.instance.vipLevel < 0)
		{
			Debug.LogError("VIP不能小於0");
		}
		else if (PlayerData.instance.vipLevel == 0)
		{
			Debug.Log("VIP目前為零");
		}
		else
		{
			vipLevel = PlayerData.instance.vipLevel;
		}

		// Before creation finishes only the fields are updated, and nothing is sent to the info
		// bar.
		if (bCreateFinish)
		{
			//設定畫面
			_TopWnd.setPlayerData(nickname, level, exp, nextLevelExp, ruby, gold, bean, vipLevel);
		}
	}

	public void ShowUserInfo()
	{
		this._TopWnd.visible = true;
	}

	public void HideUserInfo()
	{
		this._TopWnd.visible = false;
	}

	public void ShowMainButton()
	{
		this.ButtonWnd.visible = true;
	}

	public void HideMainButton()
	{
		this.ButtonWnd.visible = false;
	}

	public void ShowButtonColliderMask()
	{
		ButtonWnd.ShowColliderMask();
	}

	public void HideButtonColliderMask()
	{
		ButtonWnd.HideColliderMask();
	}

	/// <summary>
	/// Pass-throughs to the title bar, so other screens can set its text, buttons and callbacks.
	/// </summary>
	public void ShowMainTitleBar(string title, string btnLeftText = "", bool btnLeftSprite = false, string btnRightText = "", bool btnRightSprite = false, MainTitleWnd.CB_Btn cb_BtnLeft = null, MainTitleWnd.CB_Btn cb_BtnRight = null)
	{
		_titleWnd.ShowTitleBar(title, btnLeftText, btnLeftSprite, btnRightText, btnRightSprite,cb_BtnLeft,cb_BtnRight);
	}

	public void ShowMainTitleBarByType(string title, TitleBtnType btnLeftType, TitleBtnType btnRightType, MainTitleWnd.CB_Btn cb_BtnLeft = null, MainTitleWnd.CB_Btn cb_BtnRight = null)
	{
		_titleWnd.ShowTitleBar(title, btnLeftType, btnRightType, cb_BtnLeft, cb_BtnRight);
	}

	public void HideMainTitleBar()
	{
		_titleWnd.HideTitleBar();
	}

	public void MainTitleInitTransformSceneIn()
	{
		_titleWnd.InitTransformSceneIn();
	}

	public void MainTitleInitTransformSceneOut()
	{
		_titleWnd.InitTransformSceneOut();
	}

	public void MainTitleTransformIn(MainTitleWnd.CB_TitleTransform cb_Func = null)
	{
		_titleWnd.TransformSceneIn(cb_Func);
	}

	public void MainTitleTransformOut(MainTitleWnd.CB_TitleTransform cb_Func = null)
	{
		// Leaving the scene with the title also closes any cat message.
		_titleWnd.TransformSceneOut(cb_Func);
		HideCatSay();
	}

	public DCatScrollViewUI GetScrollViewUI(int maxItemAmount)
	{
		// Pass-throughs to the one scroll view window shared by the screens.
		return _scrollViewWnd.GetScrollViewUI(maxItemAmount);
	}

	public void SetAddonForwardEventPanelGameObject(GameObject targetGameObject)
	{
		// Points the target's forward-events component at the scroll panel; nothing changes if
		// either of them is missing.
		GameObject tmpPanel = _scrollViewWnd.GetPanelGameObj();

		UjAddon_ForwardEvents tmpFE = targetGameObject.GetComponent<UjAddon_ForwardEvents>();

		if (tmpFE != null && tmpPanel != null)
		{
			tmpFE.panelGameobj = tmpPanel;
		}
	}

	public void InitScrollView()
	{
		_scrollViewWnd.InitScrollView();
	}

	public void MoveToTop()
	{
		_scrollViewWnd.MoveToTop();
	}

	public void OnClickEvent(MainScrollViewWnd.CB_OnClick cb_OnClick)
	{
		_scrollViewWnd.OnClickEvent(cb_OnClick);
	}

	public void OnDragEvent(MainScrollViewWnd.CB_OnDrag cb_OnDrag)
	{
		_scrollViewWnd.OnDragEvent(cb_OnDrag);
	}

	public void OnDragEnable(bool state)
	{
		_scrollViewWnd.OnDragEnable(state);
	}

	public void SetScrolLViewDragAmount(float itemHeight)
	{
		_scrollViewWnd.SetScrolLViewDragAmount(itemHeight);
	}

	public void ScrollViewInitTransformSceneIn()
	{
		_scrollViewWnd.InitTransformSceneIn();
	}

	public void ScrollViewInitTransformSceneOut()
	{
		_scrollViewWnd.InitTransformSceneOut();
	}

	/// <summary>
	/// The direction defaults to "Right" for both entering and leaving.
	/// </summary>
	public void ScrollViewTransformSceneIn(string direction = "Right", MainScrollViewWnd.CB_ScrollViewTransform cbFunc = null)
	{
		_scrollViewWnd.TransformSceneIn(direction, cbFunc);
	}

	public void ScrollViewTransformSceneOut(string direction = "Right", MainScrollViewWnd.CB_ScrollViewTransform cbFunc = null)
	{
		_scrollViewWnd.TransformSceneOut(direction, cbFunc);
	}

    //貓說話
    public void ShowCatSay(CatSayType typeId)
    {
        // No case sets this to false, so the accessories are shown for every message type.
        bool mailVisibleCheck = true;

		string tmpName = "c005c";
		string tmpMsg = "Default_Msg";

        // HD use is forced only while the cat windows are set up, and it is reset at the end.
        WndBase.bForceUseHD = true;

        switch (typeId)
        {
            case CatSayType.NO_DAILY_ACHIEVEMENT:
				tmpName = CatSayData.SpriteName.NO_DAILY_ACHIEVEMENT;
				tmpMsg = CatSayData.Message.NO_DAILY_ACHIEVEMENT;
                mailVisibleCheck = true;
                break;
            case CatSayType.NO_EQUIPMENT:
				tmpName = CatSayData.SpriteName.NO_EQUIPMENT;
				tmpMsg = CatSayData.Message.NO_EQUIPMENT;
                break;
            case CatSayType.NO_ITEM:
				tmpName = CatSayData.SpriteName.NO_ITEM;
				tmpMsg = CatSayData.Message.NO_ITEM;
                break;
            case CatSayType.NO_FRIEND:
				tmpName = CatSayData.SpriteName.NO_FRIEND;
				tmpMsg = CatSayData.Message.NO_FRIEND;
                break;
            case CatSayType.NO_INVITATION:
				tmpName = CatSayData.SpriteName.NO_INVITATION;
				tmpMsg = CatSayData.Message.NO_INVITATION;
                break;
            case CatSayType.NO_MAIL:
				tmpName = CatSayData.SpriteName.NO_MAIL;
				tmpMsg = CatSayData.Message.NO_MAIL;
                mailVisibleCheck = true;
                break;
            case CatSayType.NO_RANK:
				tmpName = CatSayData.SpriteName.NO_RANK;
				// Ranking uses a DefString text instead of a CatSayData message.
				tmpMsg = DefString.NoRankingData;
                break;
            // Unknown types fall back to the daily-achievement picture and text.
            default:
				tmpName = CatSayData.SpriteName.NO_DAILY_ACHIEVEMENT;
				tmpMsg = CatSayData.Message.NO_DAILY_ACHIEVEMENT;
                break;
        }

        _catSayCenterWnd.SetCard(tmpName);

        _catSayCenterWnd.SetAccessorysVisible(mailVisibleCheck);

        _catSayCenterWnd.SetMessage(tmpMsg);

        // All three windows animate in together, and the flag set next lets HideCatSay animate
        // them out once.
        _catSayTopWnd.TransformSceneIn();
        _catSayCenterWnd.TransformSceneIn();
        _catSayBottomWnd.TransformSceneIn();

        showCatSayFlag = true;

        WndBase.bForceUseHD = false;
    }

    //關閉貓說話的背景遮罩、貓說話
    public void HideCatSay()
    {
        //若沒顯示貓說話則直接return
        if (!showCatSayFlag)
        {
            return;
        }
        showCatSayFlag = false;

        _catSayTopWnd.TransformSceneOut();
        _catSayCenterWnd.TransformSceneOut();
        _catSayBottomWnd.TransformSceneOut();
    }

    public override void SetEducationButton(string name)
    {
		// Forwarded to the button bar.
		ButtonWnd.SetEducationButton(name);
    }
}
