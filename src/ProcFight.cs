/*
 * ProcFight is the battle-screen process: it builds five NGUI windows anchored to different screen
 * sides and forwards their clicks and three server replies to the shared Main.Instance.fightMgr.
 * V_Proc_Create registers the windows, V_Create_End hides the process, and V_TransformSceneIn
 * starts the fight coroutine. V_postVisible shows or hides every window together and attaches the
 * reply observers only while visible. The battle-result reply opens a settlement sequence, and
 * each later click in the center window moves settlementDisplay to its next step by setting
 * FightSettlementType and calling Show. InitFightWnd hands the five panel objects to fightMgr.
 */
using System.Collections;
using LitJson;
using EldaTor;
using UnityEngine;

public class ProcFight : ProcBase
{
	/// <summary>
	/// The five window fields are assigned only in V_Proc_Create, so V_postVisible and InitFightWnd
	/// need that method to have run first or they dereference null.
	/// </summary>
	private aFightTopWnd _FightTopWnd;
	private aFightTopRightWnd _FightTopRightWnd;
	private aFightBottomWnd _FightBottomWnd;
	private aFightBottomLeftWnd _FightBottomLeftWnd;
	private aFightCenterWnd _FightCenterWnd;

	/// <summary>
	/// All setup is deferred to the V_ overrides below; the constructor does nothing.
	/// </summary>
	public ProcFight()
	{

	}

	#region Describe all Wnd class
	/// <summary>
	/// Top-left window built from the Fight_TopLeftPanel prefab; apart from a click sound it only
	/// looks up a named child panel on request.
	/// </summary>
	class aFightTopWnd : WndBase
	{
		/// <summary>
		/// Holds only the result of the latest GetFightPanel call and is reset to null at the start
		/// of each call.
		/// </summary>
		GameObject _FightPanel;

		public aFightTopWnd(ProcBase proc)
			: base(proc)
		{
			// These settings are handed to WndBase: which prefab to load and which screen side to
			// anchor it to.
			_prefabName = "Fight_TopLeftPanel";
			_anchor = UIAnchor.Side.TopLeft;
			_bUIRoot = false;
			_pixelPerfect = false;
		}

		protected override void V_Create()
		{
		}

		protected override void V_Destroy()
		{
		}

		protected override void V_postVisible(bool bVisible)
		{
		}

		/// <summary>
		/// This handler does not check the event type, so every NGUI event that reaches it plays
		/// the click sound, not just clicks.
		/// </summary>
		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
			return false;
		}

		/// <summary>
		/// Only NormalPanel is mapped to a child object; any other enum value falls through the
		/// switch and returns null, so callers must handle a null result.
		/// </summary>
		public GameObject GetFightPanel(gDefines.FightPanel panelType)
		{
			_FightPanel = null;
			switch (panelType)
			{
				case gDefines.FightPanel.NormalPanel:
					// Transform.FindChild matches a child by name or path under the panel, so the
					// prefab must contain a child named exactly TopFightPanel_0.
					_FightPanel = _panelGameObj.transform.FindChild("TopFightPanel_0").gameObject;
					break;
			}
			return _FightPanel;
		}
	}

	/// <summary>
	/// Bottom-right counterpart of the top window: same behaviour, but it loads
	/// Fight_BottomRightPanel and resolves NormalPanel to the child BottomFightPanel_0.
	/// </summary>
	class aFightBottomWnd : WndBase
	{
		GameObject _FightPanel;

		public aFightBottomWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "Fight_BottomRightPanel";
			_anchor = UIAnchor.Side.BottomRight;
			_bUIRoot = false;
			_pixelPerfect = false;
		}

		protected override void V_Create()
		{
		}

		protected override void V_Destroy()
		{
		}

		protected override void V_postVisible(bool bVisible)
		{
		}

		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
			return false;
		}

		/// <summary>
		/// As with the top window, any value other than NormalPanel gives null.
		/// </summary>
		public GameObject GetFightPanel(gDefines.FightPanel panel)
		{
			_FightPanel = null;
			switch (panel)
			{
				case gDefines.FightPanel.NormalPanel:
					_FightPanel = _panelGameObj.transform.FindChild("BottomFightPanel_0").gameObject;
					break;
			}
			return _FightPanel;
		}
	}

	/// <summary>
	/// Top-right window holding the back, skip, speed-up and education buttons, plus a test panel
	/// for playing skill effects by number.
	/// </summary>
	class aFightTopRightWnd : WndBase
	{
        /// <summary>
        /// V_Create looks this object up by the name in _strRootName, and only if it is found does
        /// it point a UIAnchor below it at the UI camera.
        /// </summary>
        GameObject _Root = null;
        string _strRootName;

        /// 測試用: 輸入欲顯示的技能編號
        UILabel _csSkillInput = null;

        /// 測試用: 技能播放&暫停按鈕
		GameObject _TestCtrlPanel = null;

        public aFightTopRightWnd(ProcBase proc)
            : base(proc)
		{
			_prefabName = "Fight_TopRightPanel";
			_anchor = UIAnchor.Side.TopRight;
			_bUIRoot = false;
			_pixelPerfect = false;
		}

		protected override void V_Create()
        {
            // When GameObject.Find finds nothing, the camera assignment is skipped and V_Create
            // goes on to the test panel.
            _Root = GameObject.Find(_strRootName);
            if (_Root)
            {
                UIAnchor csAnchor = _Root.GetComponentInChildren<UIAnchor>();
                if (csAnchor)
                {
                    // The first UIAnchor among the root's children is pointed at the process
                    // manager's UI camera.
                    csAnchor.uiCamera = MainBaseBehaviour.procMgr.UICamera;
                }
            }

			// The test panel is turned on only by the double-click branch in V_OnNguiWndEvent;
			// nothing in this file turns it off.
			_TestCtrlPanel = GetPanelGameObj().transform.FindChild("TestCtrlPanel").gameObject;

            /// 尋找技能編號輸入欄位
            GameObject obj = _TestCtrlPanel.transform.FindChild("BtnPlay_InputText").gameObject;
            if( obj != null)
            {
                // The UILabel on this Label child supplies the text that the BtnPlay_FtArea click
                // parses as a skill number.
                obj = obj.transform.FindChild("Label").gameObject;
                _csSkillInput = obj.transform.GetComponent<UILabel>();
            }
		}


		protected override void V_Destroy()
		{
		}


		protected override void V_postVisible(bool bVisible)
		{
		}


		protected override bool V_OnNguiWndEvent(aNguiEvent e)
		{
			// Only clicks that come with a source object are handled here; the sound plays before
			// the name checks, so even a click on an unnamed child makes the sound.
			if (e.eventType == NguiEventType.onClick && e.fromGameObj)
			{
				AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
				// Buttons are identified by GameObject name, so renaming one in the prefab
				// disconnects it from its branch.
				if (e.fromGameObj.name == "BtnBack_FtArea")
				{
                        // The back button ends an active fight through fightMgr.ExitFight when
                        // RetrunFighting is true; otherwise it leaves the battle through the
                        // process manager.
                        if(Main.Instance.fightMgr.RetrunFighting())
                        {
                            Main.Instance.fightMgr.ExitFight();
                        }
                        else
                        {
						    MainBaseBehaviour.procMgr.LeaveBattle();
					    }
				}
				else if (e.fromGameObj.name == "BtnPlay_FtArea")
				{
                    if(_csSkillInput != null)
                    {
                        int nSkill = 0;
                        // The label text must be a plain integer, for example "15", which plays
                        // skill effect 15.
                        nSkill = int.Parse(_csSkillInput.text);
					    Main.Instance.fightMgr.PlayEffect(nSkill);
                    }

				}
                else if (e.fromGameObj.name == "BtnStop_FtArea")
				{
					Main.Instance.fightMgr.StopEffect(true);
				}
                else if (e.fromGameObj.name == "SkipButton")
                {
                    // Unlike the back button, skip does nothing when RetrunFighting returns false.
                    if (Main.Instance.fightMgr.RetrunFighting())
                    {
                        Main.Instance.fightMgr.ExitFight();
                    }
                }
                else if (e.fromGameObj.name == "SpeedUpButton")
                {
                    // Speed cycles 1 → 2 → 3 → 1: a speed below 3 is incremented, and 3 (or
                    // anything higher) resets to 1. From speed 2 one click gives 3, the next gives
                    // 1.
                    int fightSpeed = Main.Instance.fightMgr.fightSpeed;
                    if (fightSpeed < 3)
                    {
                        Main.Instance.fightMgr.fightSpeed++;
                    }
                    else
                    {
                        Main.Instance.fightMgr.fightSpeed = 1;
                    }
                    Main.Instance.fightMgr.SetFightSpeedLabel(Main.Instance.fightMgr.fightSpeed);
                    // Time.timeScale is global in Unity, so every scaled-time animation and timer
                    // in the game runs at this multiple, e.g. 3 makes Time.deltaTime three times
                    // larger, until something sets it back.
                    Time.timeScale = Main.Instance.fightMgr.fightSpeed;
                }
                else if (e.fromGameObj.name == "BtnEducation_FtArea")
                {
                    // The same button has two roles: with FightWaitFlag false it starts education
                    // step 1, and with the flag set it resumes the waiting fight process.
                    if (!Main.Instance.fightMgr.FightWaitFlag)
                    {
                        Main.Instance.fightMgr.EducationStep1();
                    }
                    else
                    {
                        Main.Instance.fightMgr.ContinueFightProcess();
                    }
                }
                else if (e.fromGameObj.name == "BtnUnite_FtArea")
                {
                    // The unite button always goes straight to education step 2, without checking
                    // FightWaitFlag.
                    Main.Instance.fightMgr.EducationStep2();
                }
				
			}

			// Double-clicking TestButton shows the test panel only when the game mode is Develop
			// and the stored pref "_dev/showDevBtn" exists and equals exactly "1"; any other value
			// or a missing key leaves the panel as it is.
			if(e.eventType == NguiEventType.onDoubleClick && e.fromGameObj )
			{
				if( e.fromGameObj.name == "TestButton" && gDefines.GameMode == gDefines.eGameMode.Develop  )
				{
					if( PlayerPrefsManager.HasPlayerPrefsData( "_dev/showDevBtn") )
					{
						string strTmp = PlayerPrefsManager.GetPlayerPrefsData("_dev/showDevBtn");
						if( strTmp.Equals( "1" ) )
						{
							_TestCtrlPanel.SetActive(true);
						}
					}
				}
			}


			// Every event path, including the handled ones, returns false.
			return false;
		}
	}

    /// <summary>
    /// Bottom-left window: its only work is the root-anchor camera setup in V_Create; it ignores
    /// events and plays no sound.
    /// </summary>
    class aFightBottomLeftWnd : WndBase
    {
        GameObject _Root = null;
        string _strRootName;

        public aFightBottomLeftWnd(ProcBase proc)
            : base(proc)
        {
            _prefabName = "Fight_BottomLeftPanel";
            _anchor = UIAnchor.Side.BottomLeft;
            _bUIRoot = false;
            _pixelPerfect = false;
        }

        protected override void V_Create()
        {
            // Same lookup as the top-right window: if nothing is found under _strRootName, no
            // anchor camera is set.
            _Root = GameObject.Find(_strRootName);
            if (_Root)
            {
                UIAnchor csAnchor = _Root.GetComponentInChildren<UIAnchor>();
                if (csAnchor)
                {
                    csAnchor.uiCamera = MainBaseBehaviour.procMgr.UICamera;
                }
            }
        }

        protected override void V_Destroy()
        {
        }

        protected override void V_postVisible(bool bVisible)
        {
        }

        /// <summary>
        /// No click sound here, unlike the other windows.
        /// </summary>
        protected override bool V_OnNguiWndEvent(aNguiEvent e)
        {
            return false;
        }
    }

    /// <summary>
    /// Center window that advances the post-battle settlement screens one step per click, using
    /// settlementDisplay's current FightSettlementType and flags.
    /// </summary>
    class aFightCenterWnd : WndBase
    {
        GameObject _Root = null;
        string _strRootName;

        /// <summary>
        /// Center-anchored and loaded from Fight_CenterPanel; the settlement screens receive their
        /// clicks through this window.
        /// </summary>
        public aFightCenterWnd(ProcBase proc)
            : base(proc)
        {
            _prefabName = "Fight_CenterPanel";
            _anchor = UIAnchor.Side.Center;
            _bUIRoot = false;
            _pixelPerfect = false;
        }

        protected override void V_Create()
        {
            _Root = GameObject.Find(_strRootName);
            if (_Root)
            {
                UIAnchor csAnchor = _Root.GetComponentInChildren<UIAnchor>();
                if (csAnchor)
                {
                    csAnchor.uiCamera = MainBaseBehaviour.procMgr.UICamera;
                }
            }
        }

        protected override void V_Destroy()
        {
        }

        protected override void V_postVisible(bool bVisible)
        {
        }

        protected override bool V_OnNguiWndEvent(aNguiEvent e)
        {
            // Only clicks with a source object are handled; the sound plays whether the click
            // advances a step or only skips an animation.
            if (e.eventType == NguiEventType.onClick && e.fromGameObj)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                // While CanDoNextStep is false, a click only sets SkipAnimation (see the else
                // branch), so the first click during an animation cuts it short and a later click
                // advances.
                if (Main.Instance.fightMgr.settlementDisplay.CanDoNextStep)
                {
                    // The type is read once, and all four switches below test this snapshot. Each
                    // value matches at most one case, so a step that changes the type in one
                    // switch cannot be handled again by a later switch in the same click:
                    // VICTORY_GET_CARD_INFO switching to BATTLE_EVENT_INFO still leaves the second
                    // switch seeing VICTORY_GET_CARD_INFO.
                    DefConst.FightSettlementType settlementType = Main.Instance.fightMgr.settlementDisplay.FightSettlementType;
                    switch (settlementType)
                    {
                        // Victory flow: settlement info, then level-up info only if IsLevelup,
                        // then the won-card pages.
                        case DefConst.FightSettlementType.VICTORY_SETTLEMENTINFO:
                            {
                                if (Main.Instance.fightMgr.settlementDisplay.IsLevelup)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.LEVEL_UP_INFO;
                                }
                                else
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_GET_CARD_INFO;
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.LEVEL_UP_INFO:
                            {
                                Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_GET_CARD_INFO;
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.VICTORY_GET_CARD_INFO:
                            {
                                // 如果獲得的卡牌只有一頁則顯示對方戰鬥隊伍資訊
                                if (Main.Instance.fightMgr.settlementDisplay.NowCardPage >= Main.Instance.fightMgr.settlementDisplay.CardTotalPage)
                                {
                                    // 如果是否夥伴不是本人
                                    if (GlobalData.instance.battleHelperUID != "0")
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_FIGHT_FRIEND_INFO;
                                    }
                                    else
                                    {
                                        // 判斷是否是事件戰鬥
                                        if (Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
                                        {
                                            Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
                                        }
                                        else
                                        {
                                            // NONE paired with IsFinish = true marks the end of
                                            // the settlement sequence; the same pair appears in
                                            // every end branch of the victory, ranking and
                                            // network-reply paths.
                                            Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                            Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
                                        }
                                    }
                                    Main.Instance.fightMgr.settlementDisplay.Show();
                                }
                                else
                                {
                                    // 還有其他卡牌尚未顯示則繼續顯示後續的卡牌
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_GET_CARD_INFO;
                                    Main.Instance.fightMgr.settlementDisplay.Show();
                                }
                            }
                            break;

                        case DefConst.FightSettlementType.VICTORY_FIGHT_FRIEND_INFO:
                            {
                                // 如果此對方是玩家好友則直接切下個流程
                                if (!Main.Instance.fightMgr.settlementDisplay.FightFriendData.isFriend)
                                {
                                    // 不是好友則顯示是否申請好友的對話框
                                    if (e.fromGameObj == Main.Instance.fightMgr.fightFriendInfo.decideBtn)
                                    {
                                        // 按下確定則對戰鬥玩家傳送申請好友是否成功
                                        NetRequest.instance.requestSendFriendInvitation(GlobalData.instance.battleHelperUID);
                                    }
                                    else if (e.fromGameObj == Main.Instance.fightMgr.fightFriendInfo.cancelBtn)
                                    {
                                        // 切換顯示下個流程的資訊顯示
                                        if (Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
                                        {
                                            Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
                                        }
                                        else
                                        {
                                            Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                            Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
                                        }
                                        Main.Instance.fightMgr.settlementDisplay.Show();
                                    }
                                }
                                else
                                {
                                    // 切換顯示下個流程的資訊顯示
                                    if (Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
                                    }
                                    else
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                        Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
                                    }
                                    Main.Instance.fightMgr.settlementDisplay.Show();
                                }
                            }
                            break;
                    }

                    switch (settlementType)
                    {
                        case DefConst.FightSettlementType.BATTLE_EVENT_INFO:
                            {
                                // The event-info screen reacts only to clicks on the prize box
                                // object; it sets the same type again and calls Show, and clicks
                                // elsewhere do nothing.
                                if (e.fromGameObj == Main.Instance.fightMgr.battleEventSettlement.eventPrizeBox.gameObject)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
                                    Main.Instance.fightMgr.settlementDisplay.Show();
                                }
                            }
                            break;

                        case DefConst.FightSettlementType.BATTLE_EVENT_GET_ATTRIBUTE:
                            {
                                // Priority after attributes: level-up info, then cards, then
                                // items, then NONE. For example, no level-up but IsEventHaveCard
                                // true goes to BATTLE_EVENT_GET_CARD.
                                if (Main.Instance.fightMgr.settlementDisplay.IsLevelup)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_LEVEL_UP_INFO;
                                }
                                else if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveCard)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD;
                                }
                                else if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveItem)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM;
                                }
                                else
                                {
                                    // The battle-event end branches set NONE without setting
                                    // IsFinish, unlike the victory and ranking end branches.
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.BATTLE_EVENT_LEVEL_UP_INFO:
                            {
                                // Same order as after attributes, without the level-up step:
                                // cards, then items, then NONE.
                                if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveCard)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD;
                                }
                                else if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveItem)
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM;
                                }
                                else
                                {
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD:
                            {
                                // Same page rule as the victory cards; after the last card page,
                                // items are shown if IsEventHaveItem is set, otherwise the flow
                                // ends.
                                if (Main.Instance.fightMgr.settlementDisplay.NowCardPage >= Main.Instance.fightMgr.settlementDisplay.CardTotalPage)
                                {
                                    // 如果有獲得道具則顯示獲得道具的資訊
                                    if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveItem)
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM;
                                    }
                                    else
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                    }
                                }
                                else
                                {
                                    // 還有其他卡牌尚未顯示則繼續顯示後續的卡牌
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD;
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM:
                            {
                                // Items are the last battle-event step, so any click here goes to
                                // NONE.
                                Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;
                    }

                    switch (settlementType)
                    {
                        // Defeat board: btn1 revives by paying bean, btn2 by paying gem, and btn3
                        // gives up and goes to the defeat settlement.
                        case DefConst.FightSettlementType.DEFEAT_RESURRECTION_BOARD:
                            {
                                if (e.fromGameObj == Main.Instance.fightMgr.defeatAskBoard.btn1)
                                {
                                    // A single-button label array shared by the message boxes
                                    // below.
                                    string[] aN = new string[1] { DefConst.DefString.Confirm };

                                    int vipLevel = PlayerData.instance.vipLevel;
                                    // The cap comes from the vip2 column of the VIP rule row for
                                    // the player's VIP level, and the remaining count is that cap
                                    // minus buyResurrectionLimitCount_Bean. Example: cap 3, used 3
                                    // gives 0, so the quota message is shown and nothing is sent.
                                    int nDayLimit = DesignTableMgr.Instance.GetVipRuleStrData((uint)vipLevel).vip2;
                                    int nRemainCount = nDayLimit - PlayerData.instance.buyResurrectionLimitCount_Bean;
                                    if (nRemainCount <= 0)
                                    {
                                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.ReachAddEnergyBeanQuotaLimit, aN, null, null, 0);
                                        // Returning early leaves the defeat board up and the
                                        // settlement type unchanged, so the player can choose
                                        // again.
                                        return false;
                                    }

                                    // 點數檢查：青豆
                                    int nBean = PlayerData.instance.bean;
                                    // Row 1 of the service deduct table holds the revive cost; the
                                    // bean column is used here. Example: 50 bean against a cost of
                                    // 60 gives -10, which shows NoEnoughBean.
                                    ServiceDeductRow serServiceDeductRow = DesignTableMgr.Instance.GetServiceDeductData(1);
                                    int nUsedBean = serServiceDeductRow.bean;
                                    if ((nBean - nUsedBean) < 0)
                                    {
                                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.NoEnoughBean, aN, null, null, 0);
                                        return false;
                                    }

                                    // Only after both checks pass is the continue request sent;
                                    // the board and mask are then hidden, and the background and
                                    // music are restored without waiting for the server reply.
                                    NetRequest.instance.requestContinueBattle(GlobalData.instance.enterSubzoneID, DefConst.PAY_TYPE_BEAN);
                                    // The chosen pay type is stored globally alongside the
                                    // request.
                                    GlobalData.instance.payType = DefConst.PAY_TYPE_BEAN;
                                    Main.Instance.fightMgr.HideDefeatResurrectionBoard();
                                    Main.Instance.fightMgr.HideBlackMask();
                                    Main.Instance.fightMgr.SetBackgroundAndMusic();
                                }
                                else if (e.fromGameObj == Main.Instance.fightMgr.defeatAskBoard.btn2)
                                {
                                    string[] aN = new string[1] { DefConst.DefString.Confirm };

                                    // 點數檢查：魔石
                                    int nRuby = PlayerData.instance.ruby;
                                    // The gem revive reads the gem column of the same row 1 and
                                    // has no daily-count check, unlike the bean path.
                                    ServiceDeductRow serServiceDeductRow = DesignTableMgr.Instance.GetServiceDeductData(1);
                                    int nUsedRuby = serServiceDeductRow.gem;
                                    if ((nRuby - nUsedRuby) < 0)
                                    {
                                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.NoEnoughGem, aN, null, null, 0);
                                        return false;
                                    }

                                    NetRequest.instance.requestContinueBattle(GlobalData.instance.enterSubzoneID, DefConst.PAY_TYPE_GEM);
                                    GlobalData.instance.payType = DefConst.PAY_TYPE_GEM;
                                    Main.Instance.fightMgr.HideDefeatResurrectionBoard();
                                    Main.Instance.fightMgr.HideBlackMask();
                                    Main.Instance.fightMgr.SetBackgroundAndMusic();
                                }
                                else if (e.fromGameObj == Main.Instance.fightMgr.defeatAskBoard.btn3)
                                {
                                    // Giving up switches to the defeat settlement screen; the next
                                    // click there sends the leave request.
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.DEFEAT_SETTLEMENTINFO;
                                    Main.Instance.fightMgr.settlementDisplay.Show();
                                }
                            }
                            break;

                        case DefConst.FightSettlementType.DEFEAT_SETTLEMENTINFO:
                            {
                                // Any click on the defeat settlement asks the server to leave the
                                // battle; the ON_BATTLE_LEAVE_REPLY handler then ends the
                                // settlement.
                                NetRequest.instance.requestLeaveBattle();
                            }
                            break;
                    }

                    switch (settlementType)
                    {
                        // Ranking flow: settlement, won-card pages, ranking info, then the same
                        // helper/event/end choice as the victory flow.
                        case DefConst.FightSettlementType.RANKING_SETTLEMENT:
                            {
                                Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.RANKING_GET_CARD_INFO;
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.RANKING_GET_CARD_INFO:
                            {
                                // Same page comparison as the victory cards; after the last page
                                // the flow moves to the score ranking screen.
                                if (Main.Instance.fightMgr.settlementDisplay.NowCardPage >= Main.Instance.fightMgr.settlementDisplay.CardTotalPage)
                                {
                                    // 切換至積分排名畫面
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.RANKING_INFO;
                                }
                                else
                                {
                                    // 還有其他卡牌尚未顯示則繼續顯示後續的卡牌
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.RANKING_GET_CARD_INFO;
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;

                        case DefConst.FightSettlementType.RANKING_INFO:
                            {
                                // 如果是否夥伴不是本人
                                if (GlobalData.instance.battleHelperUID != "0")
                                {
                                    // The ranking flow reuses the victory friend-info step, so
                                    // that step's decide and cancel handling applies here too.
                                    Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_FIGHT_FRIEND_INFO;
                                }
                                else
                                {
                                    // 判斷是否是事件戰鬥
                                    if (Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
                                    }
                                    else
                                    {
                                        Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
                                        Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
                                    }
                                }
                                Main.Instance.fightMgr.settlementDisplay.Show();
                            }
                            break;
                    }
                }
                else
                {
                    // The click is spent on skipping the current animation; a later click advances
                    // once CanDoNextStep is true.
                    Main.Instance.fightMgr.settlementDisplay.SkipAnimation = true;
                }
            }
            return false;
        }
    }
    #endregion Describe all Wnd class

    /// <summary>
    /// Windows are created and registered by name in this order: top, top-right, bottom,
    /// bottom-left, center. The name strings are the keys passed to AddWnd.
    /// </summary>
    protected override void V_Proc_Create()
	{
		// bEnableAddWnd is true only around the AddWnd calls below and is set back to false right
		// after them.
		bEnableAddWnd = true;

		_FightTopWnd = new aFightTopWnd(this);
		AddWnd("aFightTopWnd", _FightTopWnd);

		_FightTopRightWnd = new aFightTopRightWnd(this);
		AddWnd("aFightTopRightWnd", _FightTopRightWnd);

		_FightBottomWnd = new aFightBottomWnd(this);
		AddWnd("aFightBottomWnd", _FightBottomWnd);

        _FightBottomLeftWnd = new aFightBottomLeftWnd(this);
		AddWnd("aFightBottomLeftWnd", _FightBottomLeftWnd);

        _FightCenterWnd = new aFightCenterWnd(this);
        AddWnd("aFightCenterWnd", _FightCenterWnd);
        
		bEnableAddWnd = false;
	}

	protected override void V_Create_End()
	{
		// The process starts hidden once creation ends.
		visible = false;
	}

	protected override void V_TransformSceneIn()
	{
		// The fight coroutine runs on Main's MonoBehaviour, so it is tied to that object rather
		// than to this process, and finishTransformSceneIn is called at once without waiting for
		// the coroutine to progress.
		Main.Instance.StartCoroutine(Main.Instance.fightMgr.FightProcess());
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}

	protected override void V_onProcUpdate()
	{
	}

	protected override void V_Proc_Destroy()
	{
	}

	protected override void V_postVisible(bool bVisible)
	{
		// All five windows follow the process's visibility together.
		_FightTopWnd.forceVisible = bVisible;
		_FightTopRightWnd.forceVisible = bVisible;
		_FightBottomWnd.forceVisible = bVisible;
		_FightBottomLeftWnd.forceVisible = bVisible;
        _FightCenterWnd.forceVisible = bVisible;
		// ObserverLinker_Destroy runs on every call, before any attach. The three reply observers
		// are attached only when bVisible is true, so replies reach this process only after it has
		// been made visible.
		ObserverLinker_Destroy();

		if (bVisible)
		{
			attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_SEND_FRIEND_INVITATION_REPLY).observer);
			attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BATTLE_RESULT_REPLY).observer);
            attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_BATTLE_LEAVE_REPLY).observer);
		}
	}

	/// <summary>
	/// Turns server replies into settlement steps; these are the same FightSettlementType and Show
	/// calls that the center window's clicks use.
	/// </summary>
	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		switch (notifyKind)
		{
			case eSubjectKind.ON_SEND_INVITATION_REPLY:
				{
					// The invitation reply is not inspected: whatever the server answered, the
					// flow moves to the battle-event screen or ends.
					if (Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
					{
						Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_INFO;
					}
					else
					{
						Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
						Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
					}
					Main.Instance.fightMgr.settlementDisplay.Show();
				}
				break;

			case eSubjectKind.ON_BATTLE_RESULT_REPLY:
				{
					// args[0] is cast to JsonData and battleType is read before any branch, so
					// even the battle-event path needs a reply whose first argument carries
					// battleType.
					JsonData csJsonData = (JsonData)args[0];
					int nBattleType = (int)csJsonData["battleType"];
					if (!Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent)
					{
						// Battle types 1 and 2 open the victory settlement and 4 opens the ranking
						// settlement; any other value only logs a warning, so no settlement screen
						// appears. When IsGetFightEvent is set, battleType is not consulted.
						if ((nBattleType == 2) || (nBattleType == 1))
						{
							// The data is stored first, then the type and state are set, then Show
							// runs, so Show sees the fresh data and the new state.
							Main.Instance.fightMgr.ReceiveSettlementData(args);
							Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.VICTORY_SETTLEMENTINFO;
                            Main.Instance.fightMgr.settlementDisplay.SetState(new VictorySettlementState());
							Main.Instance.fightMgr.settlementDisplay.Show();
						}
						else if (nBattleType == 4)
						{
							Main.Instance.fightMgr.ReceiveRankingSettlementData(args);
							Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.RANKING_SETTLEMENT;
                            Main.Instance.fightMgr.settlementDisplay.SetState(new RankingSettlementState());
							Main.Instance.fightMgr.settlementDisplay.Show();
						}
						else
						{
							string strError = string.Format("BattleType is not correct.=>{0}", nBattleType);
							Debug.LogWarning(strError);
						}
					}
					else
					{
						Main.Instance.fightMgr.ReceiveBattleEventSettlementData(args);
						// First step priority: attributes, then cards, then items. If none of the
						// three flags is set, the type is left as it was, while SetState and Show
						// still run.
						if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveAttribute)
						{
							Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ATTRIBUTE;
						}
						else if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveCard)
						{
							Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD;
						}
						else if (Main.Instance.fightMgr.settlementDisplay.IsEventHaveItem)
						{
							Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM;
						}
                        // The battle-event state object is installed whichever first step was
                        // chosen above.
                        Main.Instance.fightMgr.settlementDisplay.SetState(new BattleEventGetAttributeState());
						Main.Instance.fightMgr.settlementDisplay.Show();
					}
				}
				break;

			case eSubjectKind.ON_BATTLE_LEAVE_REPLY:
				{
					// The leave reply ends the settlement whatever step it was on.
					Main.Instance.fightMgr.settlementDisplay.FightSettlementType = DefConst.FightSettlementType.NONE;
					Main.Instance.fightMgr.settlementDisplay.IsFinish = true;
					Main.Instance.fightMgr.settlementDisplay.Show();
				}
				break;
		}
	}

	/// <summary>
	/// Must run after V_Proc_Create has created the windows. fightMgr.InitFightWnd takes the panels
	/// in the order bottom, bottom-left, top, top-right, center, which is not the creation order,
	/// so any new window must be added to both lists in matching positions.
	/// </summary>
	public void InitFightWnd()
	{
		Main.Instance.fightMgr.InitFightWnd(_FightBottomWnd.GetPanelGameObj(), _FightBottomLeftWnd.GetPanelGameObj(), 
			_FightTopWnd.GetPanelGameObj(), _FightTopRightWnd.GetPanelGameObj(), _FightCenterWnd.GetPanelGameObj());
	}
}
