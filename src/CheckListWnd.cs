/*
 * Shows the player's cards in a scrolling checklist, styles each entry for the current open mode,
 * and passes taps back to the owning ProcCheckList. The card list, open type, selected UIDs, main
 * card and the lock and in-use lists all live on the parent proc and are reached through the
 * wrapper properties, so proc and window always read the same objects. A sort or filter call
 * replaces the card list from the card manager, RefreshUIData records the lock and in-use UIDs,
 * and setPage clears the ScrollList and requests one item per card. The ScrollList fills each item
 * back through SetItemData, which tags it with the card UID and styles it. V_Create must run
 * before V_Create_End, because the layout step uses the ScrollList and anchor points found during
 * creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using EldaTor;
using static DefConst;
using UnityEngine;

/// <summary>
/// Implements the scroll list callback interface so the ScrollList found in setCheckScrollView can
/// hand each built item back to SetItemData.
/// </summary>
public class CheckListWnd : WndBase, IScrillListCB
{
    /// <summary>
    /// Signature for the one-shot callbacks passed to transformSceneIn and transformSceneOut.
    /// </summary>
    public delegate void FuncPtr();
    private const int  GEN_ITEM_ONCE_AMOUNT      = 1;
    private const int  GEN_ITEM_ONCE_DELAY_FRAME = 1;


    /// <summary>
    /// The base proc cast to ProcCheckList. Every wrapper property below goes through it, so the
    /// window must be built with a ProcCheckList; any other proc leaves this null and the first
    /// property access throws.
    /// </summary>
    private ProcCheckList           _parentProc;
    /// <summary>
    /// Holds the callback from the most recent transition call until a finish handler takes it and
    /// clears it, so each callback runs at most once.
    /// </summary>
    private FuncPtr                 _callBackFunc = null;

    /// <summary>
    /// Root of the scroll area. Its vertical offset is used again in V_Create_End to place the clip
    /// region and the collider.
    /// </summary>
    private GameObject              _scrollObj;
    /// <summary>
    /// Anchor points placed at the global corner positions in V_Create. V_Create_End reads the
    /// top-left point to position the list.
    /// </summary>
    private GameObject              _topLeftPoint;
    private GameObject              _bottomRightPoint;
    /// <summary>
    /// Template entry that is hidden and handed to the ScrollList in setCheckScrollView.
    /// </summary>
    private GameObject              _checkItem;
    /// <summary>
    /// Holds the ScrollList component and is the object the enter and leave tweens move, so the
    /// list slides together with its items.
    /// </summary>
    private GameObject              _Offset;

    private string                  screenProportion = ((double)Screen.height / (double)Screen.width).ToString("0.00"); // 螢幕長寬比(字串, 小數點第二位)

    /// <summary>
    /// Resting position of the list, recorded in V_Create_End after the half-item shift. The enter
    /// tween moves to it and the leave tween starts from it.
    /// </summary>
    private Vector3 _startCheckLsitOffsetPosition = Vector3.zero;
    /// <summary>
    /// Off-screen position 1000 units to the right of the list's position at layout time. Both
    /// transitions slide between this and the resting position.
    /// </summary>
    private Vector3 _endCheckListOffsetPosition = Vector3.zero;
    public static List<GameObject> checkListItemList = null;
    /// <summary>
    /// One tween parameter set is shared by both transitions. Each call sets the target property
    /// again before starting, so the last call decides the destination.
    /// </summary>
    private TweenParms              tweenCheckListOffset;
    /// <summary>
    /// Set by setAllunSelectIconDark and cleared by setAllIconLight. setCheckItemInfo reads it so
    /// that items built after the list was dimmed get the same bright-when-checked styling.
    /// </summary>
    private bool                    isSetAllIconDark;
    /// <summary>
    /// Bottom panel that shows the "owned/limit" count. It is created once in setAmountPanel and
    /// its visibility follows this window's.
    /// </summary>
    private aAmountWnd              _AmountWnd;
    
    private ScrollList                  _ViewCheckListWindow;

    /// <summary>
    /// 是否開啟中:CardInfo
    /// </summary>
    public bool OnOpenCardInfo = false;

    /// <summary>
    /// endSetPage returns at once while this is false.
    /// </summary>
    private bool setPageProcessFlag = false;
    private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
    private int                 genItemIndex;
    private int                 tmpCounter   = 0;
    private bool                draggableItemAmountFlag = true;

    /// <summary>
    /// Lazily built maps from a UI slot index to a sort order or a filter code, one pair each for
    /// the general, member and lock lists. Keys that are missing throw KeyNotFoundException when
    /// looked up.
    /// </summary>
    private Dictionary<int, PCManager.CardListOrderType> dicSort;
    private Dictionary<int, int>                         dicFilter;
    private Dictionary<int, PCManager.CardListOrderType> dicMemberSort;
    private Dictionary<int, int>                         dicMemberFilter;
    private Dictionary<int, PCManager.CardListOrderType> dicLockSort;
    private Dictionary<int, int>                         dicLockFilter;

    /// <summary>
    /// Assigning this replaces the proc's list reference, so the result of a sort or filter becomes
    /// the proc's list as well.
    /// </summary>
    private List<PC> _cardList
    {
        get { return this._parentProc._cardList;  }
        set { this._parentProc._cardList = value; }
    }

    /// <summary>
    /// The open mode decides the title, the click handling, the check marks and the brightness
    /// rules throughout this window.
    /// </summary>
    private CheckListOpenType _openType
    {
        get { return this._parentProc._openType;  }
        set { this._parentProc._openType = value; }
    }

    private CardInfoOpenWndType selectFunction
    {
        get { return this._parentProc._SelectFunction;  }
        set { this._parentProc._SelectFunction = value; }
    }

    /// <summary>
    /// Selected cards are stored as int UIDs, so the comparisons here convert each card's UID with
    /// Convert.ToInt32 before looking it up.
    /// </summary>
    private List<int> selectCardUID
    {
        get { return this._parentProc.selectCardUID;    }
    }

    /// <summary>
    /// Read-only here. The material modes compare every card's UID against it to keep the main card
    /// from being chosen.
    /// </summary>
    private uint _mainCardUID
    {
        get { return this._parentProc._mainCardUID;     }

    }

    /// <summary>
    /// Both UID lists are emptied and refilled by recordLockCardUID. setAllIconLight uses them to
    /// decide which entries are dimmed.
    /// </summary>
    private List<uint> lockCardUIDS
    {
        get { return this._parentProc.lockCardUIDS;    }
        set { this._parentProc.lockCardUIDS = value;   }
    }

    private List<uint> useCardUIDS
    {
        get { return this._parentProc.useCardUIDS;     }
        set { this._parentProc.useCardUIDS = value;    }
    }

    /// <summary>
    /// The selection cap. When the number of selected UIDs reaches it, unchecked entries are dimmed
    /// and isSelectMax is set on the proc.
    /// </summary>
    private int selectMax
    {
        get { return this._parentProc._selectMax;       }
    }

    private bool isSelectMax
    {
        get { return this._parentProc.isSelectMax;      }
        set { this._parentProc.isSelectMax = value;     }
    }

    /// <summary>
    /// Main cards the click handler compares against. Each must be set on the proc before a click
    /// arrives in its mode, or reading .UID throws.
    /// </summary>
    private PC param_EvoluctionMainCard
    {
        get { return this._parentProc.param_EvoluctionMainCard; }
    }

    private PC param_SkillLearnMainCard
    {
        get { return this._parentProc.param_SkillLearnMainCard; }
    }
    
    private PC param_HelperPC
    {
        get { return this._parentProc.param_HelperPC; }
        set { this._parentProc.param_HelperPC = value; }
    }
    
    private int param_NowPage
    {
        get { return this._parentProc.param_NowPage;   }
        set { this._parentProc.param_NowPage = value;  }
    }
    
    private int param__TeamPosition
    {
        get { return this._parentProc.param__TeamPosition;   }
        set { this._parentProc.param__TeamPosition = value;  }
    }
    
    /// <summary>
    /// Declares which prefab this window loads and anchors it to the top of the screen.
    /// </summary>
    public CheckListWnd(ProcBase proc) : base(proc)
    {
        _prefabName     = "CheckList_Top";
        _anchor         = UIAnchor.Side.Top;
        _bUIRoot        = false;
        _pixelPerfect   = false;
        _parentProc     = (this._proc as ProcCheckList);
    }
    /// <summary>
    /// 勾選面版的開啟設定
    /// </summary>
    private void setAmountPanel()
    {
        // Returns early so that repeated calls do not create or register a second amount panel
        // under the same name.
        if (_AmountWnd != null) return;
        _AmountWnd = new aAmountWnd(_parentProc);
        this._parentProc.AddWnd("aAmountWnd", _AmountWnd);
    }

    /** -----------------------------------------------------------------------------------------------
     *  當UIPanel被產生之後
     -------------------------------------------------------------------------------------------------*/
    protected override void V_Create()
    {
        // Child lookups by fixed path. A renamed or missing child makes Find return null, and
        // .gameObject then throws.
        this._scrollObj     = _panelGameObj.transform.Find("ScrollPanel").gameObject;
        this._topLeftPoint  = _scrollObj.transform.Find("Background_V/$2_TopLeft").gameObject;
        this._bottomRightPoint = _scrollObj.transform.Find("Background_V/$1_BottomRight").gameObject;
        
        this._checkItem     = _scrollObj.transform.Find("CheckList_Item_CheckItem").gameObject;
        // The template stays inactive; only entries produced through the ScrollList are shown.
        this._checkItem.SetActive(false);

        // Moves the anchor points to the globally computed corners. V_Create_End then measures the
        // layout from these positions.
        this._topLeftPoint.transform.localPosition = GlobalData.instance.TopLeftLocalPos;
        this._bottomRightPoint.transform.localPosition = GlobalData.instance.BottomRightLocalPos;
        
        //----------------------------------------------------------
        this._Offset        = _panelGameObj.transform.Find("ScrollPanel/ScrollView").gameObject;
        // 設定勾選介面的外掛
        setCheckScrollView();
        // 設定勾選物件數量的外掛
        setAmountPanel();

        // Created last. initTransformSceneIn and both transitions check it is not null before
        // tweening.
        this.tweenCheckListOffset               = new TweenParms();
    }

    /// <summary>
    /// When hidden, any page-building step is ended first so that brightness and the selection cap
    /// are applied again. The amount panel is then shown or hidden to match.
    /// </summary>
    protected override void V_postVisible(bool bVisible)
    {
        if (false == bVisible)
        {
            this.endSetPage();
        }
        this._AmountWnd.visible = bVisible;
    }

    /// <summary>
    /// 當icon長按時的反應
    /// </summary>
    /// <param name="args"></param>
    private void LongPressOpenCardInfo(object args)
    {
        // 設定正在點選cardInfo正在打開
        _parentProc.isFromCardInfo = true;
        // While this flag is set, onClick events are ignored. finishTransformSceneOut clears it
        // again.
        this.OnOpenCardInfo = true;
        // Removes the pending timer so the long press opens card info only once.
        Main.Instance.IkUnRegInvoke("OpenCardInfo");
        PC pData = args as PC;
        // Arguments in a fixed order: the source type, the pressed card, the whole current list,
        // the disabled open type and the CARDINFO window type.
        ArrayList arglist = new ArrayList() { CardInfoParamType.CHECKLIST, pData, this._cardList, CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, DefConst.CardInfoOpenWndType.CARDINFO };
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo_IconLongPress, arglist);

    }

    #region Nguievent事件
    /// <summary>
    /// ngui滑鼠事件
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // While the proc manager locks input, every event is dropped. The method returns false on
        // every path.
        if (MainBaseBehaviour.procMgr.IsLockInput())        
            return false;       
       //> ngui事件
        switch (e.eventType)
        {
            //>拖拉時要取消長按cardInfo
            case NguiEventType.onDrag:
                {
                    // A drag cancels a pending long press, so scrolling with a finger on an icon
                    // does not open card info.
                    if (Main.Instance.IkContain("OpenCardInfo"))
                        Main.Instance.IkUnRegInvoke("OpenCardInfo");
                }
                break;
            //>當按下時
            case NguiEventType.onPress:
                {
                    // The key was written by SetItemData as the card UID and is converted back to
                    // uint here for the card manager lookup.
                    KeyDataScript eKeyData = (e.fromGameObj.GetComponent<KeyDataScript>());
                    uint key = Convert.ToUInt32(eKeyData.key);
                    PC pData = PlayerData.instance.pcMgr.GetPC(key);
                    
                    // A UID that the card manager does not know produces an error box that shows
                    // the key, and the event stops here.
                    if (pData == null)
                    {
                        string[] str = new string[] { DefString.Confirm };
                        MainBaseBehaviour.procMgr.ShowMsgBox(DefString.Error, "玩家資料裡沒這張牌:" + key, str, null, null, 0);

                        return false;
                    }

                    // The event value is a boxed bool. True (pressed) starts a 0.5 second timer
                    // that runs LongPressOpenCardInfo with the card. False (released) cancels the
                    // timer if it has not fired yet, so only a hold longer than half a second
                    // opens card info.
                    if ((bool)e.value == true)
                        Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("OpenCardInfo", .5f, new NetLibBehaviour.IK_Func(this.LongPressOpenCardInfo), pData));
                    else if (Main.Instance.IkContain("OpenCardInfo"))
                        Main.Instance.IkUnRegInvoke("OpenCardInfo");

                }
                break;
            //>始點擊事件
            case NguiEventType.onClick:
                {
                    // Clicks are swallowed while card info is open, which stops a second action on
                    // the same tap.
                    if (OnOpenCardInfo) break;    //>cardInfo打開狀態忽略input

                    AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                    KeyDataScript eKeyData = (e.fromGameObj.GetComponent<KeyDataScript>());
                    uint key    = Convert.ToUInt32(eKeyData.key);
                    PC pData    = PlayerData.instance.pcMgr.GetPC(key);

                    if (pData == null)
                    {
                        string[] str = new string[] { DefString.Confirm };
                        MainBaseBehaviour.procMgr.ShowMsgBox(DefString.Error, "玩家資料裡沒這張牌:" + key, str, null, null, 0);
                        return false;

                    }
                    //>
                    switch (_openType)
                    {
                        case CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:  // (進入卡片資訊欄 or 進入進化)
                            {
                                this._parentProc.OnClickCardIcon(pData);
                            }
                            break;
                        // The checks run in order, in use, then locked, then main card, and the
                        // first match wins. For example, a card that is both in use and locked
                        // shows the in-use warning. The warning box replaces the click, so the
                        // proc never sees it.
                        case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION: // (選擇可進化的母卡)
                            {
                                string warningCantSelect = string.Empty;
                                if (pData.isInUse)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseInUse;
                                }
                                else if (pData.isLock)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseLock;
                                }
                                else if (pData.UID == this.param_EvoluctionMainCard.UID)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseMainCard;
                                }

                                if (warningCantSelect != string.Empty)
                                {
                                    MainBaseBehaviour.procMgr.ShowMsgBox(null, warningCantSelect, null, null, null, 2);
                                    return false;
                                }
                                this._parentProc.onClickIcon(e.fromGameObj, key);
                            }
                            break;
                        case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:   // (選擇寵物背包) 
                            {
                                this._parentProc.onClickSelectEquipmentCard(key);
                            }
                            break;

                        // Every check here can overwrite the message, so the last match wins:
                        // locked beats in use, and in use beats main card. A card that is both the
                        // main card and locked shows the lock warning.
                        case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:        // (技能學習)
                            {
                                string warningCantSelect = string.Empty;
                                
                                //被選到的人如果是主卡
                                if (pData.UID == this.param_SkillLearnMainCard.UID)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseMainCard;
                                }
                                
                                if (pData.isInUse)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseInUse;
                                }

                                if (pData.isLock)
                                {
                                    warningCantSelect = DefString.CantSelectBecauseLock;
                                }

                                if (warningCantSelect != string.Empty)
                                {
                                    MainBaseBehaviour.procMgr.ShowMsgBox(null, warningCantSelect, null, null, null, 2);
                                    return false;
                                }
                                this._parentProc.onClickIcon(e.fromGameObj, key);
                            }
                            break;          

                        // The remaining modes forward the click without any checks; the proc
                        // decides what selecting means.
                        default:
                            this._parentProc.onClickIcon(e.fromGameObj, key);
                            break;
                    }
                }
                break;
        }


        return false;
    }
    #endregion Nguievent事件 結束
    
    /// <summary>
    /// 設定可捲動式勾選介面的內容物
    /// </summary>
    private void setCheckScrollView()
    {        
        // The ScrollList sits on the ScrollView object, so moving _Offset also moves every list
        // item.
        this._ViewCheckListWindow                     = this._Offset.GetComponent<ScrollList>();
        // Registers this window so the ScrollList calls SetItemData for each item it builds.
        this._ViewCheckListWindow.SetCallback(this);

        this._ViewCheckListWindow._scrollWidth        = GlobalData.instance.ScrollViewWidth;
        // The row count is the global view height divided by one item's height. Scroll height is
        // then rows times item height, and V_Create_End later overwrites it with the full global
        // height.
        this._ViewCheckListWindow._itemRows           = GlobalData.instance.ScrollViewHeight / _ViewCheckListWindow._itemHeight;
        this._ViewCheckListWindow._scrollHeight       = this._ViewCheckListWindow._itemRows * this._ViewCheckListWindow._itemHeight;
        
        // Passes the hidden template to the ScrollList.
        this._ViewCheckListWindow.WndRouser(this._checkItem);
    }
    
    protected override void V_Create_End()
    {
        // Starts from the top-left anchor and shifts right by half an item width and down by half
        // an item height. For example, with the anchor at (-300, 400) and 100×120 items, the list
        // ends up at (-250, 340).
        this._ViewCheckListWindow.gameObject.transform.localPosition = _topLeftPoint.transform.localPosition;
        var width                   = (this._ViewCheckListWindow._itemWidth / 2);
        var height                  = (this._ViewCheckListWindow._itemHeight / 2);
        var positionX               = (this._ViewCheckListWindow.transform.localPosition.x + width);
        var positionY               = (this._ViewCheckListWindow.transform.localPosition.y - height);
        // The absolute vertical offset of the scroll root. It is subtracted from both the clip
        // centre and the collider centre so that both stay aligned with the shifted root.
        var offsetPositionY         = System.Math.Abs(this._scrollObj.transform.localPosition.y);
        Vector3 newPosition         = new Vector3(positionX, positionY, this._ViewCheckListWindow.transform.localPosition.z);
        this._ViewCheckListWindow.gameObject.transform.localPosition = newPosition;

        //>記錄起始位置
        this._startCheckLsitOffsetPosition = this._ViewCheckListWindow.gameObject.transform.localPosition;
        // _Offset is the same object the list was just moved, so the end position is the new
        // resting position pushed 1000 units to the right.
        this._endCheckListOffsetPosition = new Vector3(this._Offset.transform.localPosition.x + 1000f, this._Offset.transform.localPosition.y, this._Offset.transform.localPosition.z);

        this._ViewCheckListWindow._scrollHeight = GlobalData.instance.ScrollViewHeight;

        UIPanel _clipPanel = this._panelGameObj.GetComponent<UIPanel>();
        BoxCollider _boxCollider = this._Offset.GetComponent<BoxCollider>();

        // The clip region is centred at x 0 and at y = top-left y − half the view height − the
        // root offset, with the scroll width and view height as its size. For example, with a
        // top-left y of 400, a height of 800 and an offset of 50, the centre y is −50.
        _clipPanel.clipRange = new Vector4(0.0f, this._topLeftPoint.transform.localPosition.y - GlobalData.instance.ScrollViewHeight / 2 - offsetPositionY, this._ViewCheckListWindow._scrollWidth, GlobalData.instance.ScrollViewHeight);
        // The list object has been moved to newPosition, so negating it puts the drag collider
        // back over the clip region in the list's local space. The collider uses the same size as
        // the clip region.
        _boxCollider.center = new Vector3(-newPosition.x, -newPosition.y - offsetPositionY, 1.0f);
        _boxCollider.size = new Vector3(_clipPanel.clipRange.z, _clipPanel.clipRange.w);

    }

    #region IScrollListCB 成員

    //--------------------------------
    // Scroll Call Back接口
    //--------------------------------    
    public void SetItemData(int nItemIndex, GameObject item)
    {
        // The ScrollList supplies an index into _cardList, so the list must not change size
        // between setPage and the item callbacks.
        var pcData = this._cardList[nItemIndex];

        // 把編號存進ObjKeyData
        #region KeyData
        if (item.GetComponent<KeyDataScript>() == null)
        {
            // Added only once per item and disabled, because it is used as a data holder. Reused
            // items keep the component and only have their keys rewritten below.
            item.AddComponent<KeyDataScript>();
            item.GetComponent<KeyDataScript>().enabled = false;
        }

        var keydata = item.GetComponent<KeyDataScript>();

        if (keydata)
        {
            // Stores the UID both as an int and as a string. The press, click and selection code
            // reads the int key back as the card identity.
            keydata.key = (int)pcData.UID;
            keydata.stringKey = pcData.UID.ToString();
        }
        #endregion KeyData

        // Added and named only on first use. A reused item keeps the name it had when the
        // component was created.
        if (item.GetComponent<StringDataScript>() == null)
        {
            item.AddComponent<StringDataScript>();
            item.GetComponent<StringDataScript>().enabled = false;
            StringDataScript sd = item.GetComponent<StringDataScript>();
            sd.key = item.name;
        }

        // Checks that the item still exists before styling it.
        if (item)
        {
            // 設置卡片資料
            setCheckItemInfo(item, pcData);
        }
    }

    /// <summary>
    /// Selection is handled through NGUI click events in V_OnNguiWndEvent, not through this
    /// callback.
    /// </summary>
    public void OnSelectItem(int nItemIndex, GameObject item)
    {
        // 空的函數                
    }
    #endregion IScrollListCB 結束

    #region public 方法
    /// <summary>
    /// 當重新整理畫面
    /// </summary>
    /// <param name="openType">開啟畫面的方式</param>
    public void RefreshUIData(CheckListOpenType openType)
    {
        // Refreshes the lock and in-use lists for the given mode. setPage or setAllIconLight must
        // run afterwards for the brightness to change.
        recordLockCardUID(openType);
    }

    /// <summary>
    /// 紀錄被鎖定&被使用的卡片UID
    /// </summary>
    /// <param name="openType"></param>
    private void recordLockCardUID(CheckListOpenType openType)
    {
        // Both lists are emptied first so repeated refreshes do not pile up duplicate UIDs.
        this.lockCardUIDS.Clear();
        this.useCardUIDS.Clear();


        // Modes where locked and in-use cards are not dimmed leave both lists empty. The material,
        // sell, evolution and skill-learn modes scan the whole current list. Any other mode logs
        // an error and leaves both lists empty.
        switch (openType)
        {
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:   // (選擇寵物背包)
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:     //(選擇材料進化)
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:    // (技能學習)
                {
                    foreach (PC pcData in this._cardList)
                    {
                        if (pcData.isLock)
                            this.lockCardUIDS.Add(pcData.UID);

                        if (pcData.isInUse)
                            this.useCardUIDS.Add(pcData.UID);
                    }
                }
                break;
            default:
                Debug.LogError("沒有" + openType + "紀錄「被鎖定的卡」的方法");
                break;
        }
    }

    /// <summary>
    /// 設置清單的資訊
    /// </summary>
    public void setPage()
    {
        // Sets the title, then asks the ScrollList for one new item per card in the current list,
        // in list order.
        setTitleInfo(this._openType);
        
        //>建立放置卡片資料的gameObject
        this._ViewCheckListWindow.ClearItems();

        foreach (var pcData in _cardList)
        {
            this._ViewCheckListWindow.NewItem();

        }

        // Shows owned against the limit. For example, 45 cards with a limit of 100 gives "45/100".
        // The count is taken after any filtering, so it reflects the shown list.
        var n_cardListText = _cardList.Count.ToString() + "/" + PlayerData.instance.cardLimit.ToString();
        _AmountWnd.setData(n_cardListText);
        
        // Brightness is always reset first, then the cap is checked. With selectMax 5 and 5 UIDs
        // selected, unchecked entries are dimmed and the proc is marked as full; with 4 selected,
        // all entries stay lit.
        this.setAllIconLight();
        if (this.selectCardUID.Count >= this.selectMax)
        {
            this.setAllunSelectIconDark();
            this.isSelectMax = true;
        }
        else
        {
            this.isSelectMax = false;
        }
        
    }

    /// <summary>
    /// 執行篩選 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecFilter(CheckListOpenType openType, int sorttype = 0, bool[] filterNowChecked = null)
    {
        // The sort slot must be 0, 1 or 2 (rare, level, time). Any other value throws
        // KeyNotFoundException. The card list is always replaced by the ordered list before any
        // filtering.
        int _idx = sorttype;

        if (this.dicSort == null)
        {
            this.dicSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }

        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicSort[_idx]);

        // The filter array must have at least 9 entries: slots 0 to 5 match ability codes and
        // slots 6 to 8 match card IDs.
        if (filterNowChecked != null)
        {
            List<PC> tmpFilterCardList = new List<PC>();
            // The map is built on first use, so the card IDs chosen for slots 6 to 8 follow the
            // openType of that first call and stay in place for later calls.
            if (this.dicFilter == null)
            {
                this.dicFilter = new Dictionary<int, int>();
                this.dicFilter.Add(0, 1);
                this.dicFilter.Add(1, 2);
                this.dicFilter.Add(2, 3);
                this.dicFilter.Add(3, 4);
                this.dicFilter.Add(4, 5);
                this.dicFilter.Add(5, 6);

                if (openType != CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL)
                {
                    this.dicFilter.Add(6, 3001);
                    this.dicFilter.Add(7, 3002);
                    this.dicFilter.Add(8, 3003);
                }
                else
                {
                    this.dicFilter.Add(6, 3004);
                    this.dicFilter.Add(7, 3005);
                    this.dicFilter.Add(8, 3006);
                }

            }

            bool bFoundFilter = false;
            bool bAdded = false;
            // A card is kept if any ticked slot from 6 to 8 matches its CardID, or else if any
            // ticked slot from 0 to 5 equals either of its two ability codes. For example, with
            // slots 1 and 7 ticked, a card whose CardID equals the slot-7 value is kept, a card
            // with ability code 2 is kept, and every other card is dropped.
            for (int i_cards = 0; i_cards < _cardList.Count; ++i_cards)
            {
                for (int i_filter = 6; i_filter <= 8; ++i_filter)
                {
                    if (filterNowChecked[i_filter])
                    {
                        bFoundFilter = true;
                        if (_cardList[i_cards].CardID == this.dicFilter[i_filter])
                        {
                            tmpFilterCardList.Add(_cardList[i_cards]);
                            bAdded = true;
                            break;
                        }
                    }
                }
                // bAdded is reset for the next card, and the ability check is skipped because the
                // card is already in the result.
                if (bAdded)
                {
                    bAdded = false;
                    continue;
                }

                for (int i_filter = 0; i_filter <= 5; ++i_filter)
                {
                    if (filterNowChecked[i_filter])
                    {
                        bFoundFilter = true;
                        if (_cardList[i_cards].abilityCode01 == this.dicFilter[i_filter] ||
                            _cardList[i_cards].abilityCode02 == this.dicFilter[i_filter])
                        {
                            tmpFilterCardList.Add(_cardList[i_cards]);
                            break;
                        }
                    }
                }
            }

            // bFoundFilter is only set once a ticked slot is met while scanning a card. If nothing
            // is ticked, the sorted list is left whole instead of being emptied.
            if (bFoundFilter)
            {
                _cardList.Clear();
                _cardList.AddRange(tmpFilterCardList);
            }

            // An empty result, whether from the filter or from having no cards at all, shows the
            // no-result message. The empty list is still kept.
            if (_cardList.Count == 0)
            {
                string[] str = new string[] { DefString.Confirm };
                MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.NoFilterResault, str, null, null, 0);
            }
        }
    }

    /// <summary>
    /// 執行排序 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecSort(int sorttype = 0)
    {
        // Uses the same lazily built map as ExecFilter. Only the order changes and no filter is
        // applied.
        if (this.dicSort == null)
        {
            this.dicSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }

        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicSort[sorttype]);
    }

    /// <summary>
    /// 執行篩選 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:HP、3:AT、4:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecMemberFilter(int sorttype = 0, bool[] filterNowChecked = null)
    {
        // Member sort slots run from 0 to 4 (rare, level, HP, AT, time). Any other value throws
        // KeyNotFoundException.
        int _idx = sorttype;

        if (this.dicMemberSort == null)
        {
            this.dicMemberSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicMemberSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicMemberSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicMemberSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP);
            this.dicMemberSort.Add(3, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT);
            this.dicMemberSort.Add(4, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }
        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicMemberSort[_idx]);

        if (filterNowChecked != null)
        {
            List<PC> tmpFilterCardList = new List<PC>();
            if (this.dicMemberFilter == null)
            {
                this.dicMemberFilter = new Dictionary<int, int>();
                this.dicMemberFilter.Add(0, 1);
                this.dicMemberFilter.Add(1, 2);
                this.dicMemberFilter.Add(2, 3);
                this.dicMemberFilter.Add(3, 4);
                this.dicMemberFilter.Add(4, 5);
                this.dicMemberFilter.Add(5, 6);
                this.dicMemberFilter.Add(6, 1);
                this.dicMemberFilter.Add(7, 1);
            }
            bool bFoundFilter = false;

            // Slot 6 keeps locked cards and slot 7 keeps unlocked ones, so the array needs at
            // least 8 entries. Ticking both keeps every card whatever the ability slots say.
            bool bOpenLockCardFilter = filterNowChecked[6];
            bool bOpenUnLockCardFilter = filterNowChecked[7];


            // A card is kept by the first rule that matches: locked with slot 6 ticked, unlocked
            // with slot 7 ticked, or else any ticked slot from 0 to 5 equal to either ability
            // code. For example, with slots 6 and 2 ticked, a locked card is kept, and an unlocked
            // card is kept only if one of its ability codes is 3.
            for (int i_cards = 0; i_cards < _cardList.Count; ++i_cards)
            {

                if (bOpenLockCardFilter)
                {
                    bFoundFilter = true;
                    if (_cardList[i_cards].isLock)
                    {
                        tmpFilterCardList.Add(_cardList[i_cards]);
                        continue;
                    }
                }

                if (bOpenUnLockCardFilter)
                {
                    bFoundFilter = true;
                    if (_cardList[i_cards].isLock == false)
                    {
                        tmpFilterCardList.Add(_cardList[i_cards]);
                        continue;
                    }
                }

                for (int i_filter = 0; i_filter <= 5; ++i_filter)
                {
                    if (filterNowChecked[i_filter])
                    {
                        bFoundFilter = true;
                        if (_cardList[i_cards].abilityCode01 == this.dicMemberFilter[i_filter] ||
                            _cardList[i_cards].abilityCode02 == this.dicMemberFilter[i_filter])
                        {
                            tmpFilterCardList.Add(_cardList[i_cards]);
                            break;
                        }
                    }
                }
            }

            // As in ExecFilter, the list is narrowed only when at least one slot was ticked.
            if (bFoundFilter)
            {
                _cardList.Clear();
                _cardList.AddRange(tmpFilterCardList);
            }

            if (_cardList.Count == 0)
            {
                string[] str = new string[] { DefString.Confirm };
                MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.NoFilterResault, str, null, null, 0);
            }
        }
    }

    /// <summary>
    /// 執行排序 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:HP、3:AT、4:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecMemberSort(int sorttype = 0)
    {
        // Shares its map with ExecMemberFilter, so both use the same five slot meanings.
        if (this.dicMemberSort == null)
        {
            this.dicMemberSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicMemberSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicMemberSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicMemberSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP);
            this.dicMemberSort.Add(3, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT);
            this.dicMemberSort.Add(4, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }
        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicMemberSort[sorttype]);

    }

    /// <summary>
    /// 執行篩選 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:HP、3:AT、4:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecLockFilter(int sorttype = 0, bool[] filterNowChecked = null)
    {
        // Uses its own pair of maps, but the slots and rules are the same as ExecMemberFilter: 0
        // to 4 for sorting, 6 and 7 for the lock state, and 0 to 5 for ability codes.
        int _idx = sorttype;

        if (this.dicLockSort == null)
        {
            this.dicLockSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicLockSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicLockSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicLockSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP);
            this.dicLockSort.Add(3, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT);
            this.dicLockSort.Add(4, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }
        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicLockSort[_idx]);

        if (filterNowChecked != null)
        {
            List<PC> tmpFilterCardList = new List<PC>();
            if (this.dicLockFilter == null)
            {
                this.dicLockFilter = new Dictionary<int, int>();
                this.dicLockFilter.Add(0, 1);
                this.dicLockFilter.Add(1, 2);
                this.dicLockFilter.Add(2, 3);
                this.dicLockFilter.Add(3, 4);
                this.dicLockFilter.Add(4, 5);
                this.dicLockFilter.Add(5, 6);
                this.dicLockFilter.Add(6, 1);
                this.dicLockFilter.Add(7, 1);
            }

            bool bFoundFilter = false;

            bool bOpenLockCardFilter = filterNowChecked[6];
            bool bOpenUnLockCardFilter = filterNowChecked[7];


            // Each card goes through the lock rule, then the unlock rule, then the ability slots,
            // and the first match adds it once.
            for (int i_cards = 0; i_cards < _cardList.Count; ++i_cards)
            {

                if (bOpenLockCardFilter)
                {
                    bFoundFilter = true;
                    if (_cardList[i_cards].isLock)
                    {
                        tmpFilterCardList.Add(_cardList[i_cards]);
                        continue;
                    }
                }

                if (bOpenUnLockCardFilter)
                {
                    bFoundFilter = true;
                    if (_cardList[i_cards].isLock == false)
                    {
                        tmpFilterCardList.Add(_cardList[i_cards]);
                        continue;
                    }
                }

                for (int i_filter = 0; i_filter <= 5; ++i_filter)
                {
                    if (filterNowChecked[i_filter])
                    {
                        bFoundFilter = true;
                        if (_cardList[i_cards].abilityCode01 == this.dicLockFilter[i_filter] ||
                            _cardList[i_cards].abilityCode02 == this.dicLockFilter[i_filter])
                        {
                            tmpFilterCardList.Add(_cardList[i_cards]);
                            break;
                        }
                    }
                }
            }

            if (bFoundFilter)
            {
                _cardList.Clear();
                _cardList.AddRange(tmpFilterCardList);
            }

            if (_cardList.Count == 0)
            {
                string[] str = new string[] { DefString.Confirm };
                MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.NoFilterResault, str, null, null, 0);
            }
        }
    }

    /// <summary>
    /// 執行排序 (不用傳入user.card_limit，內部會自己去取)
    /// sorttype: 指定用哪一種排序器。 0:Rare、1:Level、2:HP、3:AT、4:Time。
    /// </summary>
    /// <param name="sorttype">自訂義排序</param>
    public void ExecLockSort(int sorttype = 0)
    {
        // Uses the same lock-list map as ExecLockFilter.
        if (this.dicLockSort == null)
        {
            this.dicLockSort = new Dictionary<int, PCManager.CardListOrderType>();
            this.dicLockSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
            this.dicLockSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
            this.dicLockSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP);
            this.dicLockSort.Add(3, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT);
            this.dicLockSort.Add(4, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
        }
        this._cardList = PlayerData.instance.pcMgr.getCardListByOrder(this.dicLockSort[sorttype]);

    }

    #region 換頁方法
    /// <summary>
    /// 終止正在換頁的過程
    /// </summary>
    public void endSetPage()
    {
        // Returns immediately unless a page-building step is marked as running.
        if (!this.setPageProcessFlag)
            return;

        this.setPageProcessFlag = false;
        // Removes the frame callback registered under this key, if it is present, so no further
        // page-building step runs after this point.
        if (Main.Instance.FuContain("CheckListRegKey"))
            Main.Instance.FuUnRegCb("CheckListRegKey");


        // Brightness and the selection cap are applied again exactly as at the end of setPage.
        this.setAllIconLight();
        if (this.selectCardUID.Count >= this.selectMax)
        {
            this.setAllunSelectIconDark();
            this.isSelectMax = true;
        }
        else
        {
            this.isSelectMax = false;
        }
    }
    #endregion 換頁方法 結束

    #region 戰鬥隊伍換人
    /// <summary>
    /// 取出被打勾的icon,回傳卡片UID
    /// </summary>
    /// <returns></returns>
    public List<int> getCheckCard()
    {
        // Reads the check state from the check-mark sprite of each built item, not from
        // selectCardUID. Items the ScrollList has not built are skipped, so only visible or built
        // entries can be reported.
        List<int> uidList = new List<int>();
        foreach (var pcData in _cardList)
        {
            // 取得物件
            var item = _ViewCheckListWindow.GetItem(_cardList.IndexOf(pcData));
            
            // 防止結束topFadeScrollList後還去讀值
            if (item == null)
            {
                continue;
            }

            var itemObj = item.gameObject;
            if (itemObj == null)
                continue;

            bool isChecked = itemObj.transform.Find("Check_Icon/Icon").GetComponent<UISprite>().enabled;

            if (isChecked)
            {
                // The key holds the UID written by SetItemData.
                int uid = itemObj.GetComponent<KeyDataScript>().key;
                uidList.Add(uid);
            }
        }
        return uidList;
    }

    /// <summary>
    /// 傳回check icon是否被打勾
    /// </summary>
    /// <param name="itemObj"></param>
    /// <returns></returns>
    public bool getCheckIconState(GameObject itemObj)
    {
        // The check-mark sprite's enabled flag is the checked state; setCheckIconState flips it.
        return itemObj.transform.Find("Check_Icon/Icon").GetComponent<UISprite>().enabled;
    }

    public int getCardUID(GameObject itemObj)
    {
        return itemObj.GetComponent<KeyDataScript>().key;
    }
    #endregion 戰鬥隊伍換人 結束
    #endregion public 方法 結束

    #region private 方法
    /// <summary>
    /// 設置勾選介面頭像
    /// </summary>
    /// <param name="gameObj"></param>
    /// <param name="dData"></param>
    private void setCheckItemInfo(GameObject gameObj, PC dData)
    {
        // Each call builds a fresh CheckItem wrapper, so the child lookups run again for every
        // styled item.
        gameObj.SetActive(true);
        CheckItem _CheckItem            = new CheckItem(gameObj);
        // The rarity sprite name is a prefix plus the rarity number. For example, nowRare 3 gives
        // "small_red_num3".
        _CheckItem._rare.spriteName     = "small_red_num" + dData.nowRare.ToString();
        // The stored order preference picks the label: 1 shows HP, 2 shows attack, and any other
        // value shows the level with the LV prefix.
        int listOrder = Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_sort/checklist"));
        if (listOrder == 1)
        {
            _CheckItem._levelHpAtk.text = dData.hp.ToString();
        }
        else if (listOrder == 2)
        {
            _CheckItem._levelHpAtk.text = dData.attack.ToString();
        }
        else
        {
            _CheckItem._levelHpAtk.text = DefString.LV + dData.level.ToString();
        }

        //~~~~避免給予空值，如果資料沒有小頭像路徑，表示是初始狀態，給予預設頭像~~~~
        string iconName = dData.smallIconID;
        // Cards without a small icon path get the default sprite, so the slot never shows an empty
        // sprite.
        if (String.IsNullOrEmpty(iconName))
        {
            AssignUISpriteAtlas("cp001a", "Icon", _CheckItem._icon, true);
        }
        else
        {
            AssignUISpriteAtlas(iconName, "Icon", _CheckItem._icon, true);
        }
        //~~~~~~~~~~~~
        switch (this._openType)
        {
            // (進入卡片資訊欄 or 進入進化)
            /// <summary>
            /// 開啟卡片資訊/pve from (聯誼/卡片資訊/進化)
            /// </summary>
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:
            /// <summary>
            /// 選擇寵物背包
            /// </summary>
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:     
                {
                    _CheckItem._checkIcon.enabled = false;
                }
                break;

            /// <summary>
            /// 卡片鎖定
            /// </summary>
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:  // (選擇放入保護區)
                {
                    // In lock mode the check mark only reflects selection; brightness is left as
                    // it was.
                    if (this.selectCardUID.Contains(System.Convert.ToInt32(dData.UID)))
                    {
                        _CheckItem._checkIcon.enabled = true;
                    }
                    else
                    {
                        _CheckItem._checkIcon.enabled = false;
                    }
                }
                break;
            ///<summary>
            ///卡片升級
            ///</summary>
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:   // (選擇升級用材料)

            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:                     //(選擇材料進化)

            ///<summary>
            /// 技能學習
            ///</summary>
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:                    // (技能學習)

                {
                    if (this.selectCardUID.Contains(System.Convert.ToInt32(dData.UID)))
                    {
                        _CheckItem._checkIcon.enabled = true;
                    }
                    else
                    {
                        _CheckItem._checkIcon.enabled = false;
                    }

                    // Material modes dim locked cards, in-use cards and the main card itself.
                    if (dData.isLock || dData.isInUse || dData.UID == this._mainCardUID)
                    {
                        this.setIconDark(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                    else
                    {
                        this.setIconLight(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                }
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
                {
                    if (this.selectCardUID.Contains(System.Convert.ToInt32(dData.UID)))
                    {
                        _CheckItem._checkIcon.enabled = true;
                    }
                    else
                    {
                        _CheckItem._checkIcon.enabled = false;
                    }

                    // Sell mode dims locked and in-use cards only; the main card has no special
                    // meaning here.
                    if (dData.isLock || dData.isInUse)
                    {
                        this.setIconDark(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                    else
                    {
                        this.setIconLight(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                }
                break;

            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
                {
                    if (this.selectCardUID.Contains(System.Convert.ToInt32(dData.UID)))
                    {
                        _CheckItem._checkIcon.enabled = true;
                    }
                    else
                    {
                        _CheckItem._checkIcon.enabled = false;

                    }
                    // Team and helper selection never dims a card.
                    this.setIconLight(gameObj);
                    this.setIconClickState(gameObj, true);
                }
                break;

            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:      // (技能升級)
                {
                    // The main card must exist in the card manager; a null result makes the skill
                    // level comparison below throw.
                    PC mainPC = PlayerData.instance.pcMgr.GetPC(this._mainCardUID);
                    
                    if (this.selectCardUID.Contains(System.Convert.ToInt32(dData.UID)))
                    {
                        _CheckItem._checkIcon.enabled = true;
                    }
                    else
                    {
                        _CheckItem._checkIcon.enabled = false;
                    }

                    // Besides the lock, in-use and main-card rules, a material with a higher
                    // second skill level than the main card is dimmed. For example, with the main
                    // card at level 3 and the material at level 4, the material is dimmed; at
                    // level 3 or below it stays lit.
                    if (dData.isLock
                        || dData.isInUse
                        || dData.UID == this._mainCardUID
                        || dData.skillLevel02 > mainPC.skillLevel02)
                    {
                        this.setIconDark(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                    else
                    {
                        this.setIconLight(gameObj);
                        this.setIconClickState(gameObj, true);
                    }
                }
                break;
            default: Debug.LogWarning("頭像亮度沒有對應的開啟模式"); break;
        }
        // Items that forward touch events are pointed at this window's panel, so their events
        // arrive here.
        var FreshTouchReceiver = gameObj.GetComponent<UjAddon_ForwardEvents>();
        if (FreshTouchReceiver != null)
        {
            FreshTouchReceiver.panelGameobj = this._panelGameObj;
        }
        // While the list is in the dimmed state, this overrides the mode's brightness: checked
        // entries are lit and unchecked entries are dark. This matches what setAllunSelectIconDark
        // did to the items built earlier.
        if (isSetAllIconDark)
        {
            // 取得Check_Icon是否被打勾
            bool isHavChecked = this.getCheckIconState(gameObj);
            if (isHavChecked)
                this.setIconLight(gameObj);
            else
                this.setIconDark(gameObj);
        }
    }

    /// <summary>
    /// 設定標題
    /// </summary>
    /// <param name="openType"></param>
    private void setTitleInfo(CheckListOpenType openType)
    {
        // Every mode gets a return button and a sort button wired to the proc. Only the title text
        // differs between modes.
        switch (openType)
        {
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.defaultStr0457, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMaterialCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMaterialCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.SellCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectTeamMember, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:
                {
                    // The view mode uses the card-detail title only when the selected function is
                    // CARDINFO; for any other function it switches to the alternative title.
                    string textContent = DefString.ViewCardDetail;
                    if (this.selectFunction != CardInfoOpenWndType.CARDINFO)
                    {
                        textContent = DefString.defaultStr0456;
                    }
                    MainBaseBehaviour.procMgr.ShowMainTitleBarByType(textContent, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                }
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMaterialCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMaterialCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectHelpCard, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.defaultStr0456, TitleBtnType.RETURN, TitleBtnType.SORT, this._parentProc.onClickBack, this._parentProc.onClickSort);
                break;
            default: Debug.LogWarning("勾選介面沒有此開啟模式對應的標題"); break;
        }
    }

    /// <summary>
    /// 將icon池換為亮色
    /// </summary>
    /// <param name="iconObj"></param>
    public void setIconLight(GameObject iconObj)
    {
        // Restores white on the icon, frame, star and rarity sprites, and the pale yellow tint on
        // the level label.
        CheckItem _CheckItem = new CheckItem(iconObj);
        _CheckItem._icon.color = Color.white;
        _CheckItem._icon_Fram.color = Color.white;
        _CheckItem._icon_Star.color = Color.white;
        _CheckItem._rare.color = Color.white;
        _CheckItem._levelHpAtk.color = new Color(0.99607843f, 0.99607843f, 0.7764706f, 1f);
    }

    /// <summary>
    /// 將icon池換為暗色
    /// </summary>
    /// <param name="iconObj"></param>
    public void setIconDark(GameObject iconObj)
    {
        // Greys every part of the entry, the label included. Only colours change, so clickability
        // is set separately.
        CheckItem _CheckItem = new CheckItem(iconObj);
        _CheckItem._icon.color = Color.gray;
        _CheckItem._icon_Fram.color = Color.gray;
        _CheckItem._icon_Star.color = Color.gray;
        _CheckItem._rare.color = Color.gray;
        _CheckItem._levelHpAtk.color = Color.gray;
    }

    /// <summary>
    /// 控制icon池的點擊狀態
    /// </summary>
    /// <param name="iconObj"></param>
    /// <param name="clickState"></param>
    public void setIconClickState(GameObject iconObj, bool clickState)
    {
        // Disabling the collider stops NGUI from sending press and click events to this item.
        iconObj.collider.enabled = clickState;
    }

    /// <summary>
    /// 設定是否有被打勾
    /// </summary>
    /// <param name="IconObj"></param>
    public void setCheckIconState(GameObject IconObj)
    {
        // Flips the current state, so calling it twice on the same item puts the check mark back
        // as it was.
        CheckItem _CheckItem = new CheckItem(IconObj);
        _CheckItem._checkIcon.enabled = !_CheckItem._checkIcon.enabled;
    }

    /// <summary>
    /// 將存在scrollVeiw裡的物件換成亮色
    /// </summary>
    public void setAllIconLight()
    {
        // Clears the dimmed state so that items built later follow the per-mode rules again.
        this.isSetAllIconDark = false;

        foreach (PC pcData in this._cardList)
        {
            // Entries the ScrollList has not built are skipped; they are styled when SetItemData
            // builds them.
            var item = this._ViewCheckListWindow.GetItem(this._cardList.IndexOf(pcData));

            if (item == null)
                continue;
            
            var itemObj = item.gameObject;
            if (itemObj == null)
            {
                Debug.LogWarning("找不到卡片UID:" + pcData.UID + "的勾選物件");
                continue;
            }

            switch (this._openType)
            {
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:   // (選擇寵物背包)
                    {
                        this.setIconLight(itemObj);
                        this.setIconClickState(itemObj, true);
                    }
                    break;
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:  //(選擇材料進化)
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:  // (技能學習)
                    {
                        // The key is compared with the main UID and with the lock and in-use lists
                        // recorded by recordLockCardUID. Those lists must have been refreshed for
                        // the current card list, or the decisions use stale data.
                        int key = itemObj.GetComponent<KeyDataScript>().key;
                        bool isHavOkayMainCardUIDAndPokerUID = true;

                        // 過濾不能被選的卡

                        if (this._openType == CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL
                            || this._openType == CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION   //(選擇材料進化)
                            || this._openType == CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN) // (技能學習)
                        {
                            // 過濾主卡
                            if (key == this._mainCardUID)
                            {
                                isHavOkayMainCardUIDAndPokerUID = false;
                            }
                        }

                        if (isHavOkayMainCardUIDAndPokerUID)
                        {
                            // 過濾鎖住的卡
                            if (this.lockCardUIDS.Contains((uint)key))
                            {
                                isHavOkayMainCardUIDAndPokerUID = false;
                            }
                            // 過濾使用中的卡
                            else if (this.useCardUIDS.Contains((uint)key))
                            {
                                isHavOkayMainCardUIDAndPokerUID = false;
                            }
                        }

                        if (isHavOkayMainCardUIDAndPokerUID)
                        {
                            this.setIconLight(itemObj);
                            this.setIconClickState(itemObj, true);
                        }
                        else
                        {
                            this.setIconDark(itemObj);
                            this.setIconClickState(itemObj, true);
                        }
                    }
                    break;
                case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
                    {
                        // Same as the material branch, except that a material whose second skill
                        // level is above the main card's is dimmed as well.
                        int key = itemObj.GetComponent<KeyDataScript>().key;
                        bool isHavOkayMainCardUIDAndPokerUID = true;

                        // 過濾主卡
                        if (key == this._mainCardUID) { isHavOkayMainCardUIDAndPokerUID = false; }

                        // Both cards must exist in the card manager, or the comparison below
                        // throws.
                        PC mainPC = PlayerData.instance.pcMgr.GetPC(this._mainCardUID);
                        PC matPC = PlayerData.instance.pcMgr.GetPC((uint)key);

                        if (mainPC.skillLevel02 < matPC.skillLevel02) { isHavOkayMainCardUIDAndPokerUID = false; }

                        if (isHavOkayMainCardUIDAndPokerUID)
                        {
                            // 過濾鎖住的卡
                            if (this.lockCardUIDS.Contains((uint)key))
                            {
                                isHavOkayMainCardUIDAndPokerUID = false;
                            }
                            // 過濾使用中的卡
                            else if (this.useCardUIDS.Contains((uint)key))
                            {
                                isHavOkayMainCardUIDAndPokerUID = false;
                            }
                        }

                        if (isHavOkayMainCardUIDAndPokerUID)
                        {
                            this.setIconLight(itemObj);
                            this.setIconClickState(itemObj, true);
                        }
                        else
                        {
                            this.setIconDark(itemObj);
                            this.setIconClickState(itemObj, true);
                        }
                    }
                    break;

                default: Debug.LogError("沒有" + this._openType + "換亮色的方法"); break;
            }

        }
    }

    /// <summary>
    /// 將存在scrollVeiw裡沒有被打勾的物件換成暗色
    /// </summary>
    public void setAllunSelectIconDark()
    {
        // 如果是檢視品牌，則不執行。
        if (this._openType == CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD)
        {
            return;
        }

        // Set before the loop so that items built afterwards by SetItemData follow the same rule.
        this.isSetAllIconDark = true;
        foreach (PC pcData in this._cardList)
        {
            var item = this._ViewCheckListWindow.GetItem(this._cardList.IndexOf(pcData));
            if (item == null)
                continue;

            var itemObj = item.gameObject;
            
            if (itemObj == null)
            {
                
                Debug.LogWarning("找不到卡片UID:" + pcData.UID + "的勾選物件");
                continue;
            }
            else
            {
                // 取得Check_Icon是否被打勾
                bool isHavChecked = this.getCheckIconState(itemObj);

                // Checked entries stay lit so the player can see and uncheck them; unchecked
                // entries go dark to show the cap has been reached. Colliders are left unchanged.
                if (isHavChecked)
                {
                    setIconLight(itemObj);

                }
                else
                {
                    setIconDark(itemObj);
                }
            }
        }
    }

    /// <summary>
    /// 控制存在scrollVeiw裡物件的點擊狀態
    /// </summary>
    public void setAllIconClickState(bool clickState)
    {
        // True enables every built entry. False leaves only checked entries clickable, so the
        // player can uncheck a card but cannot pick a new one.
        foreach (PC pcData in this._cardList)
        {
            // As in the other loops, cards whose item has not been built yet are skipped.
            var item = this._ViewCheckListWindow.GetItem(this._cardList.IndexOf(pcData));
            if (item == null)
                continue;

            GameObject itemObj = item.gameObject;
            if (itemObj == null)
            {
                Debug.LogWarning("找不到卡片UID:" + pcData.UID + "的勾選物件");
                continue;
            }
            setIconClickState(itemObj, true);
            if (clickState)
            {
                setIconClickState(itemObj, true);
            }
            else
            {
                // 取得Check_Icon是否被打勾
                bool isHavChecked = this.getCheckIconState(itemObj);
                if (isHavChecked == false)
                {
                    this.setIconClickState(itemObj, false);
                }
                else
                {
                    this.setIconClickState(itemObj, true);
                }

            }
        }
    }

    /// <summary>
    /// 如果卡片為0，訊息提示
    /// </summary>
    private void ShowNoCardMessage()
    {
        // With no cards to show, the player gets a hint whose button leads back through
        // GoBackByBTN.
        if (_cardList.Count < 1)
        {
            string[] str = new string[] { DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox(DefString.Hint, DefString.defaultStr0375, str, GoBackByBTN, null, 0);
        }
    }

    /// <summary>
    /// 當初次按下返回
    /// </summary>
    /// <param name="index"></param>
    private void GoBackByBTN(DefConst.MsgBoxBtnID index)
    {
        // Any button of the message box leads back through the proc's back handler; the button
        // index is not used.
        _parentProc.onClickBack();
    }

    /// <summary>
    /// 清除所有已被打勾的icon
    /// </summary>
    public void ClearAllSelect()
    {
        // Flips the check mark of every selected card's built item. selectCardUID itself is left
        // unchanged here, so the cap check at the end uses the list as it stands.
        List<PC> card_List = _parentProc._cardList;
        for (int i = 0; i < selectCardUID.Count; ++i)
        {
	        // The lambda captures the loop index, but FindIndex runs inside the same iteration, so
	        // it always compares against the current UID.
	        Predicate<PC> findSelect =  (PC x) =>
	        {
	            return x.UID == selectCardUID[i];
	        };
            var index = card_List.FindIndex(findSelect);
			
			// 得到物件
			var item = _ViewCheckListWindow.GetItem(index);
            
            if(item != null) {
            	// This is a toggle, not a clear, so it assumes each selected entry is currently
            	// shown as checked.
            	setCheckIconState(item.gameObject);
			}
        }
        // If the selection was at the cap, the dimming is lifted and the proc is told it is no
        // longer full.
        if (this.selectCardUID.Count >= this.selectMax)
        {
            this.setAllIconLight();
            this.isSelectMax = false;
        }
    }
    #endregion private 方法 結束

    #region 動畫
    /// <summary>
    /// 初始化進場的設定
    /// </summary>
    public void initTransformSceneIn()
    {
        // Places the list at the off-screen position so that transformSceneIn can slide it in.
        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            this._Offset.transform.localPosition = this._endCheckListOffsetPosition;
        }
    }

    /// <summary>
    /// 執行出場動畫
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {        
        // Stored for finishTransformSceneOut, which runs when the title bar has left, not when the
        // list tween ends.
        _callBackFunc = cbFunc;

        //>主title出場
        MainBaseBehaviour.procMgr.MainTitleTransformOut(this.finishTransformSceneOut);

        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            // Jumps to the resting position first, then slides 1000 units to the right over 0.5
            // seconds.
            this._Offset.transform.localPosition = this._startCheckLsitOffsetPosition;
            this.tweenCheckListOffset.Prop("localPosition", this._endCheckListOffsetPosition);
            HOTween.To(this._Offset.transform, 0.5f, this.tweenCheckListOffset);
        }
        else
        {
            Debug.LogError("WndCheckList -> TransformSceneOut Error");
        }
    }

    /// <summary>
    /// 執行入場動畫
    /// </summary>
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        // Stored for finishTransformSceneIn, which runs when the title bar transition completes.
        _callBackFunc = cbFunc;
        
        MainBaseBehaviour.procMgr.MainTitleTransformIn(this.finishTransformSceneIn);

        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            // Starts off-screen and slides to the resting position over 0.5 seconds.
            this._Offset.transform.localPosition = this._endCheckListOffsetPosition;           
            this.tweenCheckListOffset.Prop("localPosition", this._startCheckLsitOffsetPosition);
            HOTween.To(this._Offset.transform, 0.5f, this.tweenCheckListOffset);
        }
        else
        {
            Debug.LogError("WndCheckList -> TransformSceneIn Error");
        }
    }
    
    /// <summary>
    /// 當進場完畢時
    /// </summary>
    private void finishTransformSceneIn()
    {
        // The no-card hint waits until the enter transition is done, so it appears over a settled
        // screen.
        ShowNoCardMessage();
        
        if (_callBackFunc != null)
        {
            //由proc決定要執行的ctrl fsm事件            
            FuncPtr dec = _callBackFunc;
            // The field is cleared before the callback runs, so the same callback runs only once,
            // and a new callback stored from inside it is kept.
            _callBackFunc = null;
            dec();
        }
    }

    /// <summary>
    /// 當出場完畢時
    /// </summary>
    private void finishTransformSceneOut()
    {
        // Leaving the screen clears the card-info flag and cancels any pending long press, so
        // neither carries over to the next time the list opens.
        this.OnOpenCardInfo = false;
        if (Main.Instance.IkContain("OpenCardInfo"))
            Main.Instance.IkUnRegInvoke("OpenCardInfo");

        if (_callBackFunc != null)
        {
            //由proc決定要執行的ctrl fsm事件            
            FuncPtr dec = _callBackFunc;
            _callBackFunc = null;
            dec();
        }

    }
    #endregion 動畫 結束

    #region 小天使
    //控制觸控事件全部的接口 LockInput & UnlockInput
    public void LockInput()
    {

    }
    public void UnlockInput()
    {

    }

    /// <summary>
    /// 設定小天使的按鈕
    /// </summary>
    /// <param name="name"></param>
    public void SetEducationButton(string name)
    {
        // Each tutorial step highlights one list item and tells the tutorial manager which handler
        // to run when it is touched. The items are fetched by position, so the list must already
        // be built with enough entries.
        switch (name)
        {
            // 選擇隊伍中的隊長
            case "SelectMember":
                {

                    // The third entry is used for the member step.
                    GameObject tmp = _ViewCheckListWindow.GetItem(2).gameObject;
                    PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMemberIcon, new ArrayList() { tmp }, -1f);
                }
                break;

            // 強化初代卡
            case "AddExp":
                {
                    bool bFlag = false;
                    int i_card = 0;
                    // Searches the first four built entries for the one whose key is 4, and falls
                    // back to the third entry if none matches.
                    for (int i = 0; i < 4; ++i)
                    {
                        GameObject tmp = _ViewCheckListWindow.GetItem(i).gameObject;

                        if (tmp != null)
                        {
                            var keydata = tmp.GetComponent<KeyDataScript>();
                            i_card = Convert.ToInt32(keydata.key);
                            if (i_card == 4)
                            {
                                bFlag = true;
                                PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMemberIcon, new ArrayList() { tmp }, -1f);
                                break;
                            }
                        }
                    }

                    if (bFlag == false)
                    {
                        // 找不到3003，防呆用
                        GameObject tmp = _ViewCheckListWindow.GetItem(2).gameObject;
                        PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMemberIcon, new ArrayList() { tmp }, -1f);
                        Debug.Log("We can not find card 3003 !");
                    }
                }
                break;

            // 進化成貓(寵lv)
            case "Evolve":
                {
                    GameObject tmp = _ViewCheckListWindow.GetItem(0).gameObject;
                    PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMemberIcon, new ArrayList() { tmp }, -1f);
                }
                break;
            case "MainCardLV":
                {
                    // 跳入新的tutorial需再設置一次openType值，因為目前架構無法判斷  所進入的步驟profile類型會有兩種
                    this._parentProc._openType = CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL;
                    GameObject tmp = _ViewCheckListWindow.GetItem(0).gameObject;
                    PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMainCard, new ArrayList() { tmp }, -1f);
                }
                break;
            case "MainCardEV":
                {
                    // 跳入新的tutorial需再設置一次openType值，因為目前架構無法判斷  所進入的步驟profile類型會有兩種
                    this._parentProc._openType = CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION;
                    GameObject tmp = _ViewCheckListWindow.GetItem(0).gameObject;
                    PlayerData.instance.educationMgr.NeedToTouch(tmp, this.SelectMainCard, new ArrayList() { tmp }, -1f);
                }
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// 選取卡片
    /// </summary>
    public void SelectMemberIcon()
    {
        // The touched entry arrives as the first parameter stored by NeedToTouch. Its key is
        // passed to the proc as a normal icon click.
        GameObject tmpGameObj = PlayerData.instance.educationMgr.CB_param[0] as GameObject;
        var keydata = tmpGameObj.GetComponent<KeyDataScript>();
        uint k_key = Convert.ToUInt32(keydata.key);
        this._parentProc.onClickIcon(tmpGameObj, k_key);

        // 必須在這裡才執行  為了要讓表演能更完善
        PlayerData.instance.educationMgr.CheckNeedEducation();


    }

    public void SelectMainCard()
    {

        GameObject tmpGameObj = PlayerData.instance.educationMgr.CB_param[0] as GameObject;
        var keydata = tmpGameObj.GetComponent<KeyDataScript>();
        uint k_key = Convert.ToUInt32(keydata.key);

        // 選擇完清單中的卡片後，能直接進入該卡片的升級或進化介面
        PC pcData = PlayerData.instance.pcMgr.GetPC(k_key);
        // The proc's card list is cut down to just the chosen card, and that one-card list is
        // passed on to card info.
        this._cardList.Clear();
        this._cardList.Add(pcData);

        ArrayList arglist;
        // Evolution mode opens the evolution window; any other mode opens the upgrade window, both
        // with card info enabled.
        if (this._parentProc._openType == CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION)
        {
            arglist = new ArrayList() 
                    { 
                        CardInfoParamType.CHECKLIST, pcData, this._cardList, 
                        CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, 
                        CardInfoOpenWndType.CARDEVOLUCTION 
                    };
        }
        else
        {
            arglist = new ArrayList() 
                    { 
                        CardInfoParamType.CHECKLIST, pcData, this._cardList, 
                        CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, 
                        CardInfoOpenWndType.CARDUPGRADE 
                    };
        }

        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo, arglist);
    }

    #endregion 小天使 結束
    #region 可捲動式勾選介面有關設定的物件
    /// <summary>
    /// Wraps the fixed child paths of one checklist entry. A missing child makes the constructor
    /// throw.
    /// </summary>
    public class CheckItem
    {
        public GameObject gameObj;
        public UISprite _icon;
        public UISprite _icon_Fram;
        public UISprite _icon_Fram_Luster;
        public UISprite _icon_Star;
        public UISprite _rare;
        public UILabel _levelHpAtk;
        public UISprite _checkIcon;

        public CheckItem(GameObject _gameObj)
        {
            this.gameObj            = _gameObj;
            this._icon              = gameObj.transform.Find("Card_Icon/Icon").gameObject.GetComponent<UISprite>();
            this._icon_Fram         = gameObj.transform.Find("Card_Icon/Icon_Frame").gameObject.GetComponent<UISprite>();
            this._icon_Star         = gameObj.transform.Find("Card_Star/Card_Icon_Star").gameObject.GetComponent<UISprite>();
            this._rare              = gameObj.transform.Find("Card_Star/Card_Text_Star").gameObject.GetComponent<UISprite>();
            this._levelHpAtk        = gameObj.transform.Find("Card_LevelHpAtk/Card_Text_LevelHpAtk").gameObject.GetComponent<UILabel>();
            this._checkIcon         = gameObj.transform.Find("Check_Icon/Icon").gameObject.GetComponent<UISprite>();
        }
    }
    #endregion 可捲動式勾選介面有關設定的物件

    /// <summary>
    /// Bottom panel with the "owned/limit" card count.
    /// </summary>
    private class aAmountWnd : WndBase
    {
        private UILabel _cardAmount;

        /// <summary>
        /// Bottom-anchored companion panel, registered by setAmountPanel.
        /// </summary>
        public aAmountWnd(ProcBase proc) : base(proc)
        {
            _prefabName = "CheckList_Top_AmountPanel";
            _anchor = UIAnchor.Side.Bottom;
            _bUIRoot = false;
            _pixelPerfect = false;
        }

        protected override void V_Create()
        {
            // Found when the panel is created, so setData can only be called after creation.
            _cardAmount = _panelGameObj.transform.Find("Label_CardAmount/Text").gameObject.GetComponent<UILabel>();
        }

        public void setData(string cardAmountText)
        {
            // Shows the preformatted text it receives; setPage builds it as count and limit, for
            // example "45/100".
            _cardAmount.text = cardAmountText;
        }
    }
}
