/*
 * Runs the main team editing view: three team tabs over six card slots that can be clicked,
 * dragged onto each other and long-pressed. V_Create copies two atlases from the prefab into the
 * parent proc, labels the tabs and builds a TeamItemGroup over the six slots. All team state lives
 * on ProcTeamDeploy and is reached through forwarding properties, so edits made here are what the
 * proc sees. updateUI is the refresh path: it records the page as the deck in use, redraws each
 * slot and its preview, then raises the selected tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

// -----------------------------------------------------------
// file : TeamDeployWnd.cs
// desc : 角色装备主画面
// -----------------------------------------------------------
internal class TeamDeployWnd : WndBase
{	
#region Constant Number
	
#endregion
	
	// ---------------------------------------
	// 成员变量类
	// ---------------------------------------
#region Member Variable

    public   bool                   OnOpenCardInfo;

    /// <summary>
    /// Taken from the constructor's proc with as; every forwarding property below goes through it.
    /// </summary>
    private  ProcTeamDeploy            _parentProc;

    private  GameObject                 _teamBottonPanel;
    private  GameObject                 _teamPanel;

    /// <summary>
    /// Index i of the three tab arrays is team page i.
    /// </summary>
    private  GameObject[]               _btnTeam    = new GameObject[3];    // Team切换按钮
    private  UISprite[]                 sprite_btn  = new UISprite[3];
    /// <summary>
    /// Positions are taken once in V_Create. updateButtonUIPos offsets from them, so refreshing
    /// many times never moves a tab further.
    /// </summary>
    private  Vector3[]                  _btnOriginalPos = new Vector3[3];

    private  UILabel                    _labelRemind;       

    private  GameObject                 _team;
    private  GameObject                 _IconRootPanel;

    /// <summary>
    /// Each press sets this from the pressed object's key, and it then gates both drag and drop for
    /// that gesture.
    /// </summary>
    private  bool                       CanDragAndDrop = true;

    /// <summary>
    /// Parent of the icon at press down, used to put the icon back after a drag has moved it under
    /// _IconRootPanel.
    /// </summary>
    private  Transform                  oldPaObj; 

    private TeamItemGroup               uiItemGroup;

    // 父Proc使用的Data
    private  int[,]                     teamData
    {
        // teamData[page, slot] holds card UIDs: a positive value is an owned card, -1 is the
        // friend helper slot and 0 is empty.
        get { return _parentProc.teamData; }
        set { _parentProc.teamData = value; }
    }

    private  int                        nowPage
    {
        // Current team page, 0 to 2, used as the first index of teamData.
        get { return _parentProc.nowPage; }
        set { _parentProc.nowPage = value; }
    }

    private  PC                         helperPC
    {
        get { return _parentProc.helperPC; }
        set { _parentProc.helperPC = value; }
    }

    private  DefConst.TeamDeployOpenType        openType 
    {
        // Card list mode lets slots open member selection and hides the helper; friend list mode
        // shows the helper and its tag.
        get { return _parentProc.openType; }
        set { _parentProc.openType = value; }
    }

    private  UIAtlas                    teamDeployAtlas
    {
        get { return _parentProc.teamDeployAtlas; }
        set { _parentProc.teamDeployAtlas = value; }
    }

    private  UIAtlas                    textPicAtlas
    {
        get { return _parentProc.textPicAtlas; }
        set { _parentProc.textPicAtlas = value; }
    }
#endregion

	// ---------------------------------------
	// 成员方法
	// ---------------------------------------
#region Main Methods

	/** 构造&析构 */
    public TeamDeployWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "TeamDeploy_Bottom_SmallCard";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcTeamDeploy;
    }

	/** 成员变量初始化状态(继承基类) */
    protected override void V_Create()
    {
        _teamBottonPanel = _panelGameObj.transform.Find("TeamBottonPanel").gameObject;
        _teamPanel = _panelGameObj.transform.Find("TeamPanel").gameObject;

        // 获取Atlas
        GameObject spriteBackground = _teamPanel.transform.FindChild("Sprite_TeamBackground").gameObject;
        UISprite background  = spriteBackground.GetComponent<UISprite>();
        // The atlases are stored on the parent proc, where other windows of the same proc read
        // them.
        teamDeployAtlas = background.atlas;

        GameObject spriteIconBg = _teamPanel.transform.FindChild("Team/Icon0/Sprite_Icon/Sprite_IconBg").gameObject;
        UISprite iconBg  = spriteIconBg.GetComponent<UISprite>();
        textPicAtlas = iconBg.atlas;


        // Team按钮
        string[] btnDataRow = new string[]{
            DefConst.DefString.TeamNo1,
            DefConst.DefString.TeamNo2,
            DefConst.DefString.TeamNo3,
        };
        for (int i = 0; i < 3; i++)
        {
            // Tabs are named Botton_Team0 to Botton_Team2 in the prefab.
            _btnTeam[i] = _teamBottonPanel.transform.Find("Botton_Team"+i.ToString()).gameObject;
            sprite_btn[i] = _btnTeam[i].transform.Find("Background").GetComponent<UISprite>();

            UILabel btnlabel = _btnTeam[i].transform.Find("Label").GetComponent<UILabel>();
            btnlabel.text = btnDataRow[i];
            _btnOriginalPos[i] = _btnTeam[i].transform.localPosition;
        }

        // Label_Remind
        _labelRemind = _teamPanel.transform.Find("Label_Remind/Text").GetComponent<UILabel>();
        _labelRemind.text = DefConst.DefString.DragInstruction;

        _team = _teamPanel.transform.Find("Team").gameObject;
        _IconRootPanel = _team.transform.Find("IconRootPanel").gameObject;

        // Built after both atlases are read, because TeamItemGroup copies them when constructed.
        uiItemGroup = new TeamItemGroup(_team, teamDeployAtlas, textPicAtlas);

    }

    protected override void V_Destroy(){}

	/** 命令事件(继承基类)
	 *  @param [in] msg : 事件对象 
	 */
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // While input is locked, the event is refused and no press, drag or drop state changes.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        // ---------------------------------
        // OnClick事件
        if (e.eventType == NguiEventType.onClick && !OnOpenCardInfo)
        {
            // Clicks count only while OnOpenCardInfo is false, and the sound plays before the
            // sender is matched.
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            // A tab that is already selected fails its test and falls through. It matches no slot
            // below, so only the sound results.
            if (_btnTeam[0] != null && e.fromGameObj.Equals(_btnTeam[0]) && nowPage != 0)
            {
                updateUI(0);
            }
            else if (_btnTeam[1] != null && e.fromGameObj.Equals(_btnTeam[1]) && nowPage != 1)
            {
                updateUI(1);
            }
            else if (_btnTeam[2] != null && e.fromGameObj.Equals(_btnTeam[2]) && nowPage != 2)
            {
                updateUI(2);
            }
            else if (openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_CARDLIST)
            {
                // Only in card list mode do slot clicks open member selection, and a friend slot
                // is skipped.
                for(int num = 0; num < 6; num++)
                {
                    if(uiItemGroup._btnIcon[num] != null && e.fromGameObj.Equals(uiItemGroup._btnIcon[num]))
                    {
                        if (uiItemGroup._isFriend[num])
                        {
                            continue;
                        }


                        _parentProc.OpenCheckList_SelectTeamMember(num);
                        return true;
                    }  
                }
            }
        }

        var oldLastCollider = UICamera.lastHit.collider;


        // ---------------------------------
        // OnPress事件
        if (e.eventType == NguiEventType.onPress)
        {
            // The pressed object's key is the UID that setIconUID wrote for its slot.
            int iconUID = e.fromGameObj.transform.GetComponent<KeyDataScript>().key;
            Transform paObj = e.fromGameObj.transform.parent;

            // Owned and friend slots, with keys above or below zero, can be dragged. An empty
            // slot, key 0, turns drag and drop off until the next press.
            if(iconUID != 0)
            {
                CanDragAndDrop = true;
                if (e.value.Equals(true))
                {

                    // The saved parent lets release restore the icon. A 0.5 second hold then calls
                    // LongPressOpenCardInfo with this icon as its argument.
                    oldPaObj = paObj;
                    oldLastCollider = e.fromGameObj.collider;

                    if(oldLastCollider != null)
                    {
                        // Turning off the dragged icon's collider lets the raycast at drop time
                        // hit the slot beneath it rather than the icon itself.
                        oldLastCollider.enabled = false;
                    }

                    // IK，判斷長壓事件，長壓時間0.5秒
                    Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("OpenCardInfo", 0.5f, LongPressOpenCardInfo, e.fromGameObj));
                }
                else
                {
                    oldLastCollider = e.fromGameObj.collider;

                    if (oldLastCollider != null)
                    {
                        // On release the collider comes back, so the slot can be pressed again.
                        oldLastCollider.enabled = true;
                    }

                    oldLastCollider = null;


                    // 放下時，回到原位置
                    e.fromGameObj.transform.parent = oldPaObj.transform;
                    // The icon returns under the parent saved at press down. The parent's z is set
                    // to 0 and the icon is zeroed, so it snaps back into its slot whether or not a
                    // swap happened.
                    e.fromGameObj.transform.parent.localPosition = new Vector3(oldPaObj.transform.localPosition.x, oldPaObj.transform.localPosition.y, 0);
                    e.fromGameObj.transform.localPosition = Vector3.zero;

                    // The icon changed parent, so NGUI is told to update its widgets.
                    NGUITools.MarkParentAsChanged(e.fromGameObj);

                    // IK，判斷長壓事件，離開時解除長壓判斷
                    if (Main.Instance.IkContain("OpenCardInfo"))
                    {
                        // Releasing cancels a long press that has not yet fired.
                        Main.Instance.IkUnRegInvoke("OpenCardInfo");
                    }
                }
            }
            else
            {
                CanDragAndDrop = false;
            }
        }

        // ---------------------------------
        // onDrag事件
        if (e.eventType == NguiEventType.onDrag && !OnOpenCardInfo)
        {
            // IK，拖拽事件時，解除長壓判斷
            if (Main.Instance.IkContain("OpenCardInfo"))
            {
                // Any drag cancels the pending long press, even when the slot is not draggable.
                Main.Instance.IkUnRegInvoke("OpenCardInfo");
            }


            if (CanDragAndDrop)
            {
                oldLastCollider = UICamera.lastHit.collider;

                // 計算Delta
                Vector2 dragDelta = (Vector2)e.value;

                // 設定Button的World位置
                e.fromGameObj.transform.localPosition = new Vector3(e.fromGameObj.transform.localPosition.x, e.fromGameObj.transform.localPosition.y, -10);


                // Moving the icon under IconRootPanel takes it out of its slot. Unity's parent
                // setter keeps the world position, so the icon stays where it was.
                e.fromGameObj.transform.parent = _IconRootPanel.transform;
                // NGUI gives the left mouse button id -1 and touches ids from 0, so this moves the
                // icon for those and not for the other mouse buttons.
                if (UICamera.currentTouchID > -2)
                {
                    // 螢幕移動的固定場合計算
                    float manualHeight = GameProcMgr.ManualHeight;
                    float aspectRatio = (float)Screen.width / Screen.height;
                    // The pixel delta is scaled to UI units. With a manual height of 960 on a 1280
                    // by 720 screen, both factors are 960 / 720, so a 30 pixel drag moves the icon
                    // 40 units.
                    e.fromGameObj.transform.localPosition += new Vector3(dragDelta.x * manualHeight * aspectRatio / Screen.width, dragDelta.y * manualHeight / Screen.height, 0);
                }

                NGUITools.MarkParentAsChanged(_teamPanel);
            }
            
        }

        // ---------------------------------
        // OnDrop 事件
        if (e.eventType == NguiEventType.onDrop && CanDragAndDrop)
        {
            // For onDrop, e.value is the object under the pointer when the dragged icon was let
            // go.
            GameObject tarGameObj = (GameObject)e.value;
            if (tarGameObj == null)
            {
                return false;
            }

            if (tarGameObj.gameObject.collider == null)
            {
                return false;
            }

            // Only a drop on another slot's Sprite_Icon changes the team. Any other target leaves
            // teamData as it is, and the release puts the icon back.
            if (tarGameObj.name == "Sprite_Icon")
            {
                int num1 = 0;
                int num2 = 0;

                // Both indices start at 0, so a target or source that matches no slot is taken as
                // slot 0.
                for (int i = 0; i < 6; i++)
                {
                    if (e.fromGameObj == uiItemGroup._btnIcon[i])
                    {
                        num1 = i;
                    }
                    else if (tarGameObj == uiItemGroup._btnIcon[i])
                    {
                        num2 = i;
                    }
                }

                // Dragging slot 2 onto slot 4 swaps teamData[nowPage, 2] and teamData[nowPage, 4],
                // friend entry included.
                int temp = teamData[nowPage, num2];
                teamData[nowPage, num2] = teamData[nowPage, num1];
                teamData[nowPage, num1] = temp;

                // Redraws the same page from the swapped data.
                updateUI();
            }

            NGUITools.MarkParentAsChanged(_teamPanel);
        }

        // ---------------------------------
        return true;
    }
    
    /** 記算開啟Card Info */
    private void LongPressOpenCardInfo(object args)
    {
        // The flag is raised first, so clicks and drags in this window are ignored while card info
        // opens.
        OnOpenCardInfo = true;
        Main.Instance.IkUnRegInvoke("OpenCardInfo");


        // args is the icon passed when the timer was registered.
        GameObject go = args as GameObject;
        int key = go.transform.GetComponent<KeyDataScript>().key;

        // A negative key is the friend slot, so no card info opens and the flag is lowered. Key 0
        // never gets here, since only nonzero keys start the timer.
        if (key < 0)
        {
            OnOpenCardInfo = false;
            return;
        }

        uint uid = Convert.ToUInt32(key);
        PC openPC = PlayerData.instance.pcMgr.GetPC(uid);

        // 要開啟Card Info的角色
        List<PC> allPCs = new List<PC>();
        // The list is the owned cards of the current page in slot order, skipping the friend and
        // empty slots. For example, a teamData row of 5, -1, 0, 8, 0, 3 gives cards 5, 8 and 3.
        for(int i = 0; i < 6; i++)
        {
            int tair = teamData[nowPage, i];

            if(tair > 0)
            {
                allPCs.Add(PlayerData.instance.pcMgr.GetPC(Convert.ToUInt32(tair)));
            }
        }
        

        // 設定參數，打開CardInfo
        ArrayList paramAl;
        paramAl = new ArrayList()
        {
            DefConst.CardInfoParamType.CHECKLIST,
            openPC,
            allPCs,
            DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE,
            DefConst.CardInfoOpenWndType.CARDINFO,
        };
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo_IconLongPress, paramAl);


        // 恢復Collider
        Collider collider = go.collider;
        // Re-enables the collider that press down turned off.
        if(collider != null)
        {
            collider.enabled = true;
        }
       collider = null;
    }

#endregion

#region Local Usage Methods

    /// <summary>
    /// The default -1 keeps the current page, so updateUI() redraws it and updateUI(2) switches to
    /// the third team.
    /// </summary>
    public void updateUI(int nowPage_ = -1)
    {
        if(nowPage_ != -1)
        {
            nowPage = nowPage_;
        }


        // The shown page is also stored as the deck to use.
        GlobalData.instance.useDeckID = nowPage;

        // UI資料更新
        updateUITeamData();
        updateButtonUIPos();
    }

    //角色資料更新
    private void updateUITeamData()
    {
        PC helpPC = helperPC;
        // In card list mode the helper is not shown, so the friend slot is drawn as an empty
        // friend slot.
        if (_parentProc.openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_CARDLIST)
        {
            helpPC = null;
        }

        for (int iconPos = 0; iconPos < 6; iconPos++)
        {
            // 初始化
            int cardUID = teamData[nowPage, iconPos];
            PC pc;
            bool isFriend;

            // Only -1 takes the helper; every other value, 0 included, is looked up in the PC
            // manager.
            if (cardUID != -1)
            {
                pc = PlayerData.instance.pcMgr.GetPC(Convert.ToUInt32(cardUID));
                isFriend = false;
            }
            else
            {
                pc = helpPC;
                isFriend = true;
            }

            // The key written here is what press, drop and long press read back from the icon.
            uiItemGroup.setIconUID(iconPos, cardUID);
            uiItemGroup.setItemInfo(iconPos, pc, isFriend, openType);


            //プレビュー更新
            _parentProc.updatePreviewUI(pc, cardUID, iconPos);
        }
    }

    //切換按鍵數值更新
    private void updateButtonUIPos()
    {
        // 設定按鈕是否陷入
        for (int i = 0; i < 3; i++)
        {
            // Every tab gets the same sprite; only color and height mark the selected one.
            UISprite sprite = sprite_btn[i];
            sprite.spriteName = "contingent";
            sprite.depth = 0;
            sprite.color = (i == nowPage) ? Color.white : Color.gray;


            GameObject temp = _btnTeam[i];
            Vector3 pos = new Vector3(_btnOriginalPos[i].x, _btnOriginalPos[i].y, _btnOriginalPos[i].z);

            // The selected tab is raised 10 units above its original position, e.g. from y -20 to
            // -10; the others sit at the original.
            int addPos = (i == nowPage) ? 10 : 0;

            temp.transform.localPosition = new Vector3(pos.x, pos.y + addPos, pos.z);
        }
    }

#endregion

	// ---------------------------------------
	// 共有 : NGUIEducation專用
	// ---------------------------------------
#region NGUIEducation

    public void SetEducationButton(string name)
    {
        EducationManager eduMgr = PlayerData.instance.educationMgr;
        // Slot 1's icon is registered with OpenCheckList_SelectTeamMember as its callback.
        eduMgr.NeedToTouch(uiItemGroup._btnIcon[1], _parentProc.OpenCheckList_SelectTeamMember);
    }

#endregion

	// ---------------------------------------
	// 共通 : 標題管理
	// ---------------------------------------
#region TitleBar

    public void setTitleUIData(string titleText, bool isUseBack)
    {
        MainBaseBehaviour.procMgr.MainTitleInitTransformSceneOut();
        if (isUseBack)
        {
            MainBaseBehaviour.procMgr.ShowMainTitleBarByType(titleText, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, BackBtn, null);
        }
        else
        {
            MainBaseBehaviour.procMgr.ShowMainTitleBarByType(titleText, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, BackBtn, null);
        }
    }

    private void BackBtn()
    {
        // Return pops back through the parent proc.
        _parentProc.popAndSwitcToProc();
    }

#endregion
       
    /// <summary>
    /// 子クラス　アイコングループ
    /// </summary>
    public class TeamItemGroup
    {
        /// <summary>
        /// Every array below is indexed by slot, 0 to 5, matching the Icon0 to Icon5 children.
        /// </summary>
        public GameObject gameObj;

        public GameObject[] _btnIcon;
        public UISprite[] _iconSprite;
        public UILabel[] _label_CardLV;
        public UISprite[] _sprite_IconBg;
        public GameObject[] _fightFriendTag;   //戦闘支援タグ
        public UISprite[] _sprite_EmptyIcon;    //空のアイコン
        private UILabel _fightFriendTagLabel;   //戦闘支援タグラベル

        /// <summary>
        /// The key of each component is the UID drawn in that slot, and the window's event handler
        /// reads it from the pressed object.
        /// </summary>
        private KeyDataScript[] _cardUID;  //カードのUIDオブジェクト
        /// <summary>
        /// Set by setItemInfo; the window skips a click on a friend slot.
        /// </summary>
        public bool[] _isFriend;

        private UIAtlas teamDeployAtlas;
        private UIAtlas textPicAtlas;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TeamItemGroup(GameObject _gameObj, UIAtlas tmpTeamDeployAtlas_, UIAtlas tmpTextPicAtlas_)
        {
            gameObj = _gameObj;
            teamDeployAtlas = tmpTeamDeployAtlas_;
            textPicAtlas    = tmpTextPicAtlas_;

            _btnIcon = new GameObject[6];
            _iconSprite = new UISprite[6];
            _label_CardLV = new UILabel[6];
            _sprite_IconBg = new UISprite[6];

            _fightFriendTag = new GameObject[6];    //戦闘支援タグ
            _sprite_EmptyIcon = new UISprite[6];    //空のアイコン

            _cardUID = new KeyDataScript[6];
            _isFriend = new bool[6];


            // 隊員の作成
            for (int i = 0; i < 6; i++)
            {
                // The clickable and draggable object is IconN/Sprite_Icon; the icon sprite itself
                // is its child of the same name.
                _btnIcon[i] = gameObj.transform.Find("Icon" + i.ToString() + "/Sprite_Icon").gameObject;
                addKeyScript(_btnIcon[i], i);
                _iconSprite[i] = _btnIcon[i].transform.Find("Sprite_Icon").GetComponent<UISprite>();
                _label_CardLV[i] = gameObj.transform.Find("Icon" + i.ToString() + "/Sprite_Icon/Label_CardLV").GetComponent<UILabel>();
                _sprite_IconBg[i] = gameObj.transform.Find("Icon" + i.ToString() + "/Sprite_Icon/Sprite_IconBg").GetComponent<UISprite>();
                _sprite_EmptyIcon[i] = gameObj.transform.Find("Icon" + i.ToString() + "/Sprite_Icon/Sprite_EmptyIcon").GetComponent<UISprite>();
                _isFriend[i] = false;

                _fightFriendTag[i] = gameObj.transform.Find("Icon" + i.ToString() + "/Sprite_Icon/FightFriendTag").gameObject;    //戦闘支援タグ
                _fightFriendTag[i].SetActive(false);
                // This field is overwritten on each pass and ends up holding slot 5's label; each
                // label gets its text on its own pass.
                _fightFriendTagLabel = _fightFriendTag[i].transform.Find("Label").GetComponent<UILabel>();
                if (_fightFriendTagLabel != null)
                {
                    _fightFriendTagLabel.text = DefConst.DefString.BattleFriend;
                }
            }


        }

        /// <summary>
        /// UIオブジェクトにスクリプトアタッチ
        /// </summary>
        public void addKeyScript(GameObject gameObj,int iconNum)
        {
            // The component is added only when missing, so each icon carries one key.
            if (gameObj.GetComponent<KeyDataScript>() == null)
            {
                gameObj.AddComponent("KeyDataScript");
            }
            _cardUID[iconNum] = gameObj.GetComponent<KeyDataScript>();
        }

        /// <summary>
        /// UIオブジェクトから、描画されている角色UIDを取得(ドラッグ&ドロップで使用)
        /// </summary>
        public int getIconUID(int iconPos)
        {
            return (_cardUID[iconPos].key);
        }

        /// <summary>
        /// UIオブジェクトに角色UID割り当て
        /// </summary>
        public void setIconUID(int iconPos, int cardUID)
        {
            _cardUID[iconPos].key = cardUID;
        }

        /// <summary>
        /// 角色UIDから、UIオブジェクトに詳細情報を割り当て
        /// </summary>
        public void setItemInfo(int iconPos,PC setPC,bool isFriend,DefConst.TeamDeployOpenType openType)
        {
            UISprite sprite = _iconSprite[iconPos];
            UILabel label = _label_CardLV[iconPos];

            _isFriend[iconPos] = isFriend;
            
            // With no PC, a friend slot shows the friend background from textPicAtlas. An own slot
            // shows the add background, plus the empty icon in friend list mode. Any other
            // openType leaves those sprites unchanged.
            if (setPC == null)
            {
                if (isFriend)
                {
                    sprite.enabled = false;
                    _sprite_IconBg[iconPos].enabled = true;
                    _sprite_IconBg[iconPos].atlas = textPicAtlas;
                    _sprite_IconBg[iconPos].spriteName = "contingent_friend";
                    _sprite_EmptyIcon[iconPos].enabled = false;
                }
                else
                {
                    if (openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_CARDLIST)
                    {
                        sprite.enabled = false;
                        _sprite_IconBg[iconPos].enabled = true;
                        _sprite_IconBg[iconPos].atlas = teamDeployAtlas;
                        _sprite_IconBg[iconPos].spriteName = "contingent_add";
                        _sprite_EmptyIcon[iconPos].enabled = false;
                    }
                    else if (openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST)
                    {
                        sprite.enabled = false;
                        _sprite_IconBg[iconPos].enabled = true;
                        _sprite_IconBg[iconPos].atlas = teamDeployAtlas;
                        _sprite_IconBg[iconPos].spriteName = "contingent_add";
                        _sprite_EmptyIcon[iconPos].enabled = true;
                    }

                }
                
                label.text = string.Empty;
            }
            else
            {
                // With a PC, the slot shows its small icon and level text, e.g. LV followed by 35,
                // on the add background.
                string Spritename = setPC.smallIconID;

                sprite.enabled = true;
                Main.SetIconUISprite(Spritename, sprite);

                label.text = DefConst.DefString.LV + setPC.level.ToString();
                _sprite_IconBg[iconPos].enabled = true;
                _sprite_IconBg[iconPos].atlas = teamDeployAtlas;
                _sprite_IconBg[iconPos].spriteName = "contingent_add";
                _sprite_EmptyIcon[iconPos].enabled = false;
            }


            // The fight friend tag shows only for the friend slot in friend list mode. Card list
            // mode always hides it, and other modes leave it as it was.
            if (openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_CARDLIST)
            {
                _fightFriendTag[iconPos].SetActive(false);
            }
            else if (openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST)
            {
                if (isFriend)
                {
                    _fightFriendTag[iconPos].SetActive(true);
                }
                else
                {
                    _fightFriendTag[iconPos].SetActive(false);
                }
            }
        }
    }
}
