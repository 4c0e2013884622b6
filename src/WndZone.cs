/*
 * Fills the shared main scroll view (taken from procMgr) with rows built from hidden template
 * objects. setZoneScrollView has to run first; after it, setTypeID (zones of a type) or
 * setZoneData (sub-zones of a zone) rebuilds the list. Each rebuild clears the old rows, sorts the
 * design rows, copies a template for each one, fills it, takes the scroll drag amount from the
 * first row, and then repositions. nowListType records which list is showing and decides how
 * OnClickEvent and BackToZone respond, both of which call into the parent ProcSelectZone_DCat. The
 * transition methods keep a single pending callback in _callBackFunc.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using EldaTor;

/// <summary>
/// Adventure map list: the zones of one zone type, or the sub-zones of one zone, in the shared main
/// scroll view. Twin of WndActivity for the adventure map.
/// </summary>
public class WndZone : WndBase
{
    // -------------------------------- define -------------------------------
    //
    public delegate void FuncPtr();

    /// <summary>
    /// Which list the scroll view holds; OnClickEvent and BackToZone both switch on it.
    /// </summary>
    public enum ListType
    {
        ZONE = 1,
        /// <summary>
        /// Takes the value 2, because it follows ZONE = 1.
        /// </summary>
        SUBZONE,
    }

    // -------------------------------- define -------------------------------
    //

    #region Var

    public ListType nowListType = ListType.ZONE;
    /// <summary>
    /// Pending callback of the current title/scroll transition; it is cleared before being called,
    /// so the callback may start another transition with a callback of its own.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    /// <summary>
    /// White when the player's ep covers a sub-zone's AP cost, red otherwise; see getApStringColor.
    /// </summary>
    private Color SUB_ZONE_AP_COLOR_ENOUGH = new Color(1f, 1f, 1f, 1f);
    private Color SUB_ZONE_AP_COLOR_NOT_ENOUGH = new Color(1f, 0f, 0f, 1f);

    /// <summary>
    /// Set by an "as" cast, so it is null when the proc is another type; click handling,
    /// BackToZone's sub-zone case and info handling all call through it.
    /// </summary>
    private ProcSelectZone_DCat _parentProc;

    /// <summary>
    /// Templates found in V_Create; addItemWithKey copies them for every row.
    /// </summary>
    private GameObject _zoneItem;
    private GameObject _subZoneItem;

    /// <summary>
    /// Zone whose sub-zones setZoneData listed last.
    /// </summary>
    private int _iZoneID;

    /// <summary>
    /// Only assigned in setZoneScrollView; V_postVisible, reposition, LockInput and UnlockInput all
    /// dereference it, so that call must come before them.
    /// </summary>
    DCatScrollViewUI _ViewZoneWindow;

    /// <summary>
    /// Set back to true at the start of each rebuild and cleared by the first row, so the drag
    /// amount is set once per list.
    /// </summary>
    private bool draggableItemAmountFlag = true;

    #endregion

    // ---------------------------
    public WndZone( ProcBase proc )
                        : base( proc )
    {
        _anchor = UIAnchor.Side.Top;
        _prefabName = "Zone_Top";

        _parentProc = _proc as ProcSelectZone_DCat;
    }

    // ---------------------------
    protected override void V_Create()
    {
        _zoneItem = _panelGameObj.transform.FindChild( "Zone_Item" ).gameObject;
        _subZoneItem = _panelGameObj.transform.FindChild( "SubZone_Item" ).gameObject;

        // Hidden so the templates themselves never appear; each copy is switched on when it is
        // filled.
        _zoneItem.SetActive( false );
        _subZoneItem.SetActive( false );
    }

    // ---------------------------
    protected override void V_Destroy()
    {

    }

    // ---------------------------
    protected override void V_postVisible( bool bVisible )
    {
        // Keeps the shared scroll view in step with this window's visibility.
        _ViewZoneWindow.visible = bVisible;
    }

    // ---------------------------
    protected override bool V_OnNguiWndEvent( aNguiEvent e )
    {
        // NGUI events are dropped while procMgr holds the input lock. Row clicks arrive separately
        // through the OnClickEvent handler registered in setZoneScrollView.
        if ( MainBaseBehaviour.procMgr.IsLockInput() == true ) return false;

        return true;
    }

    #region Gui掛載 functions

    // ---------------------------
    /// @from			NGUI 呼叫按下按鈕的GameObject
    private void OnClickEvent( GameObject fromGameObj )
    {
        // The info icon of a row carries its key on its parent; the row itself carries the key
        // directly.
        switch (nowListType)
        {
            case ListType.ZONE:
                // The info icon is matched by its object name, so renaming it in the prefab sends
                // its clicks to the row branch instead.
                if (fromGameObj.name.Equals("Zone_FunctionIcon"))
                {
                    KeyDataScript keyDataScript = fromGameObj.transform.parent.GetComponent<KeyDataScript>();
                    _parentProc.onSelectZoneInfo(keyDataScript.key);
                }
                else
                {
                    KeyDataScript keyDataScript = fromGameObj.GetComponent<KeyDataScript>();
                    // Objects without a KeyDataScript are ignored, so a click on a child that has
                    // none selects nothing.
                    if (keyDataScript != null)
                    {
                        _parentProc.onSelectZoneItem(keyDataScript.key);
                    }
                }
                break;
            case ListType.SUBZONE:
                if (fromGameObj.name.Equals("SubZone_FunctionIcon"))
                {
                    KeyDataScript keyDataScript = fromGameObj.transform.parent.GetComponent<KeyDataScript>();
                    _parentProc.onSelectSubZoneInfo(keyDataScript.key);
                }
                else
                {
                    KeyDataScript keyDataScript = fromGameObj.GetComponent<KeyDataScript>();
                    if (keyDataScript != null)
                    {
                        _parentProc.onSelectSubZoneItem(keyDataScript.key);
                    }
                }
                break;
            default:
                break;
        }
    }

    // ---------------------------
    public void setZoneScrollView()
    {
        // The scroll view is initialised before it is fetched and given its click handler.
        MainBaseBehaviour.procMgr.InitScrollView();
        // The scroll view has to be set up before setTypeID or setZoneData runs.
        _ViewZoneWindow = MainBaseBehaviour.procMgr.GetScrollViewUI( 30 );
        _ViewZoneWindow.visible = true;

        // From here on, clicks on scroll-view items reach OnClickEvent with the clicked object.
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent( OnClickEvent );
    }

    // ---------------------------
    protected override void V_Create_End()
    {

    }

    #endregion
    #region 動態設值

    // ---------------------------
	public void setTypeID( int zoneTypeID_ )
	{
        nowListType = ListType.ZONE;
        // Moves the camera back to the top so the new list starts at its first row.
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        // The title bar's Return button calls BackToZone, which leaves for the main page while the
        // list type is ZONE.
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Adventure,
                                                        DefConst.TitleBtnType.RETURN,
                                                        DefConst.TitleBtnType.NONE,
                                                        BackToZone);

        // Old rows are removed before the new ones are added, so switching lists never mixes the
        // two.
        _ViewZoneWindow.DestroyItem();
        draggableItemAmountFlag = true;

        List<ZoneRow> zoneList = DesignTableMgr.Instance.GetZoneListByTypeID(zoneTypeID_);
        // Ascending by id; for example, ids 5, 2, 9 are listed as 2, 5, 9.
        zoneList.Sort((x, y) => x.id.CompareTo(y.id));

        for (int i = 0; i < zoneList.Count; ++i)
        {
            // The zone id is the row's key; OnClickEvent reads it back from the row's
            // KeyDataScript.
            GameObject itemObject = _ViewZoneWindow.addItemWithKey(_zoneItem, zoneList[i].id, false);

            // Only the first item sets the scroll drag amount, using its background height.
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;
                if (itemObject != null)
                {
                    // The height of the first row's Background sprite is used as the scroll view's
                    // drag amount for the whole list.
                    float _height = itemObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(_height);
                }
            }

            setZoneItemInfo(itemObject, zoneList[i]);

            itemObject.SetActive(true);
        }

        reposition();
	}

    // ---------------------------
	public void setZoneData( int iZoneID )
	{
        // Set before the rows are built, so Back from this list returns to the zone list.
        nowListType = ListType.SUBZONE;

        _iZoneID = iZoneID;

        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        // The zone's name from the string table becomes the title.
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType( DesignTableMgr.Instance.GetZoneStrData((uint)_iZoneID).name,
                                                          DefConst.TitleBtnType.RETURN,
                                                          DefConst.TitleBtnType.NONE,
                                                          BackToZone );

        List<SubZoneRow> _list = new List<SubZoneRow>();
        foreach (SubZoneRow subZoneRow in DesignTableMgr.Instance.GetSubZoneListByZoneID(_iZoneID))
        {
            // Sub-zones whose earlier sub-zones have not been passed are left out of the list.
            if (Main.Instance.zoneDataController.subZoneCheckPreSubZone((uint)subZoneRow.id) == false)
                continue;

            _list.Add(subZoneRow);
        }

        // The newest sub-zone is shown first.
        _list.Sort((x, y) => y.id.CompareTo(x.id));

		// The same rebuild steps as setTypeID, but with sub-zone rows from the filtered and sorted
		// list.
		_ViewZoneWindow.DestroyItem();
		draggableItemAmountFlag = true;

		for ( int i = 0; i < _list.Count; ++i )
		{
			GameObject itemObject = _ViewZoneWindow.addItemWithKey( _subZoneItem, _list[i].id, false );

			if( draggableItemAmountFlag )
			{
				draggableItemAmountFlag = false;
				if( itemObject != null )
				{
					float _height = itemObject.transform.FindChild( "Background" ).GetComponent<UISprite>().height;
					MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( _height );
				}
			}

            setSubZoneItemInfo( itemObject, _list[i] );

			itemObject.SetActive( true );
		}

		reposition();
	}

    private void reposition()
    {
        // The scroll view is made visible for the reposition and then set back to its saved state,
        // so the list is laid out even while the window is hidden.
        bool state = _ViewZoneWindow.visible;
        _ViewZoneWindow.visible = true;
        _ViewZoneWindow.reposition();
        _ViewZoneWindow.visible = state;
    }

    // ---------------------------
    public void BackToZone()
    {
        // From the zone list, Back leaves to the main page; from a sub-zone list it goes back to
        // the zone list.
        switch ( nowListType )
        {
            case ListType.ZONE:
            {
                ArrayList sendData = new ArrayList();
                // The main page is entered with an empty argument list.
                MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, sendData);
            }
            break;

            default:
                // In the sub-zone list, Back is handed to the parent proc to show the zone list
                // again.
                _parentProc.switchToZone(1);
                break;
        }
    }
    #endregion

    #region SET DATA TO ITEM
    private void setZoneItemInfo(GameObject gameObj, ZoneRow desData)
    {
        // The display strings come from a separate table, keyed by the same id cast to uint.
        StrZoneRow strData = DesignTableMgr.Instance.GetZoneStrData((uint)desData.id);

        gameObj.SetActive(true);
        ZoneItem zoneItem = new ZoneItem(gameObj);

        zoneItem._id = desData.id;
        zoneItem._name.text = strData.name;
        // For example, a zone of level 15 shows LV followed by "15".
        zoneItem._level.text = DefConst.DefString.LV + desData.level.ToString();

        // The new icon shows until one of the zone's sub-zones has been passed.
        zoneItem._newIcon.enabled = getNewIcon_Zone(desData.id);

        // A zone whose entry sub-zone is not passed, or whose level is not reached, is grayed out
        // and its row collider is turned off, so only the info icon still takes clicks.
        bool bOpen = Main.Instance.zoneDataController.zoneCheckPreSubZone((uint)desData.id)
                  && Main.Instance.zoneDataController.zoneCheckLevel((uint)desData.id, PlayerData.instance.level);

        // Locked zones get a gray background; open ones are set back to white, because the row
        // objects may be reused.
        zoneItem._itemBg.color = bOpen ? Color.white : Color.gray;
        Collider myCollider = zoneItem.gameObj.GetComponent<Collider>();
        if (myCollider != null)
            myCollider.enabled = bOpen;

        GameObject ButtonObject = gameObj.transform.FindChild("Zone_FunctionIcon").gameObject;
        MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(ButtonObject);
    }

    // ---------------------------
    private void setSubZoneItemInfo(GameObject gameObj, SubZoneRow desData)
    {
        StrSubZoneRow strData = DesignTableMgr.Instance.GetSubZoneStrData((uint)desData.id);

        gameObj.SetActive(true);
        SubZoneItem subZoneItem = new SubZoneItem(gameObj);

        subZoneItem._id = desData.id;
        subZoneItem._name.text = strData.name;

        // Set from the AP check first; the gray branch below overrides it once today's limit is
        // used up.
        subZoneItem._cost.color = getApStringColor( desData.costAp );
        // For example, a costAp of 6 reads as the AP string followed by "-6".
        subZoneItem._cost.text = DefConst.DefString.AP + "-" + desData.costAp.ToString();

        // The pass count is per day; below it is compared with available_times for both the label
        // and the graying.
        int _passCount = PlayerData.instance.subZoneMgr.GetDailyPassCount(desData.id);

        // An available_times of 0 means no daily limit, so no count is shown.
        if (desData.available_times > 0)
            subZoneItem._availableTimes.text = DefConst.DefString.TodayCount + " : " + _passCount + " / " + desData.available_times;
        else
            subZoneItem._availableTimes.text = string.Empty;

        SubZone subZone = PlayerData.instance.subZoneMgr.GetSubZone(desData.id);
        // The new icon shows when there is no record for the sub-zone or it has never been passed.
        subZoneItem._newIcon.enabled = (subZone == null || subZone.passCount <= 0);

        if (!string.IsNullOrEmpty(desData.bonus_effect))
        {
            // bonus_effect holds "attribute,amount": the first part chooses the icon and the
            // second is shown after "+"; for example "2,10" shows attribute 2's icon and "+10".
            string[] bonusEffect = desData.bonus_effect.Split(',');
            subZoneItem._bonusIcon.enabled = true;
            subZoneItem._labelBonus.enabled = true;
            subZoneItem._bonusIcon.spriteName = DefConst.GetAttributeBonusIcon(System.Convert.ToInt32(bonusEffect[0]));
            subZoneItem._labelBonus.text = "+" + bonusEffect[1];
        }
        else
        {
            subZoneItem._bonusIcon.enabled = false;
            subZoneItem._labelBonus.enabled = false;
        }

        // A sub-zone is grayed out once today's pass count reaches its available times.
        if (desData.available_times == 0 || _passCount < desData.available_times)
        {
            // For example, with available_times 3 the row stays white after 2 passes and turns
            // gray at 3; this branch leaves the cost color from the AP check unchanged.
            subZoneItem._background.color = Color.white;
            subZoneItem._name.color = Color.white;
            subZoneItem._newIcon.color = Color.white;
            subZoneItem._labelBonus.color = Color.white;
            subZoneItem._bonusIcon.color = Color.white;
            subZoneItem._availableTimes.color = new Color(111f / 255f, 1f, 226f / 255f);
        }
        else
        {
            subZoneItem._background.color = Color.gray;
            subZoneItem._name.color = Color.gray;
            subZoneItem._newIcon.color = Color.gray;
            subZoneItem._cost.color = Color.gray;
            subZoneItem._labelBonus.color = Color.gray;
            subZoneItem._bonusIcon.color = Color.gray;
            subZoneItem._availableTimes.color = Color.gray;
        }

        GameObject ButtonObject = gameObj.transform.FindChild("SubZone_FunctionIcon").gameObject;
        MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(ButtonObject);
    }
    #endregion

    #region Method to child _getItemInfo
    // ---------------------------
    private bool getNewIcon_Zone(int iZoneID)
    {
        // Returns false as soon as any sub-zone of the zone has a pass count above 0; a zone with
        // no sub-zones keeps its new icon.
        foreach (SubZoneRow subZoneRow in DesignTableMgr.Instance.GetSubZoneListByZoneID(iZoneID))
        {
            SubZone subZone = PlayerData.instance.subZoneMgr.GetSubZone(subZoneRow.id);
            if (subZone != null && subZone.passCount > 0)
                return false;
        }

        return true;
    }

    // ---------------------------
    private Color getApStringColor(int costAp)
    {
        // Equal AP is enough; only a cost strictly above ep turns the label red.
        if (costAp > PlayerData.instance.ep)
            return SUB_ZONE_AP_COLOR_NOT_ENOUGH;

        return SUB_ZONE_AP_COLOR_ENOUGH;
    }
    #endregion

    // ---------------------------
    #region Method for special event

    // ---------------------------
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // Saved here and consumed in finishTransformSceneOut, which MainTitleTransformOut calls
        // back once the title has moved out.
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformOut(finishTransformSceneOut);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut("Right");
    }

    // ---------------------------
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformIn(finishTransformSceneIn);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn("Left");
    }

    // ---------------------------
    private void finishTransformSceneIn()
    {
        // A stored callback replaces procMgr's default finish step; it is copied and cleared
        // before it runs, so it fires only once.
        if (_callBackFunc != null)
        {
            FuncPtr _func = _callBackFunc;
            _callBackFunc = null;
            _func();
        }
        else
        {
            MainBaseBehaviour.procMgr.finishTransformSceneIn();
        }
    }

    // ---------------------------
    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            FuncPtr _func = _callBackFunc;
            _callBackFunc = null;
            _func();
        }
        else
        {
            MainBaseBehaviour.procMgr.finishTransformSceneOut();
        }
    }

    // ---------------------------
    public void LockInput()
    {
        // Blocks input on the scroll view only; the window's own events are gated by procMgr's
        // lock in V_OnNguiWndEvent.
        _ViewZoneWindow.LockInput();
    }

    // ---------------------------
    public void UnlockInput()
    {
        _ViewZoneWindow.UnlockInput();
    }

    // ---------------------------
    public void SetEducationButton(string name)
    {
        // No tutorial step points at the adventure map.
    }

    #endregion

    // ---------------------------
    #region ITEM CLASS
    public class ZoneItem
    {
        /// <summary>
        /// Built anew for each row while it is filled; it just holds that row's widgets, found by
        /// fixed child names.
        /// </summary>
        public GameObject gameObj;
        public int _id;
        public UISprite _newIcon;
        public UILabel _name;
        public UILabel _level;
        public UISprite _itemBg;

        public ZoneItem(GameObject _gameObj)
        {
            gameObj = _gameObj;
            _name = gameObj.transform.Find("Name").gameObject.GetComponent<UILabel>();
            _level = gameObj.transform.Find("Level").gameObject.GetComponent<UILabel>();
            _itemBg = gameObj.transform.Find("Background").gameObject.GetComponent<UISprite>();
            GameObject TypeButton = _gameObj.transform.Find("Zone_FunctionIcon").gameObject;
            // The new icon sits under the info icon, not directly under the row.
            _newIcon = TypeButton.transform.Find("NewIcon").gameObject.GetComponent<UISprite>();
        }
    }

    // ---------------------------
    public class SubZoneItem
    {
        public GameObject gameObj;
        public int _id;
        public UILabel _name;
        public UISprite _background;
        public UILabel _cost;
        public UILabel _availableTimes;
        public UISprite _newIcon;
        public UISprite _bonusIcon;
        public UILabel _labelBonus;

        public SubZoneItem(GameObject _gameObj)
        {
            gameObj = _gameObj;

            // Sub-zone rows use different, lower-case child names, which have to match the
            // SubZone_Item prefab.
            _name = gameObj.transform.FindChild("name").gameObject.GetComponent<UILabel>();
            _cost = gameObj.transform.FindChild("cost").gameObject.GetComponent<UILabel>();

            _background = gameObj.transform.FindChild("Background").gameObject.GetComponent<UISprite>();

            _availableTimes = gameObj.transform.FindChild("availableTimes").gameObject.GetComponent<UILabel>();
            _newIcon = gameObj.transform.FindChild("newIcon").gameObject.GetComponent<UISprite>();

            _bonusIcon = gameObj.transform.FindChild("bonusIcon").gameObject.GetComponent<UISprite>();
            _labelBonus = gameObj.transform.FindChild("bonus").gameObject.GetComponent<UILabel>();
        }
    }
    #endregion
}
