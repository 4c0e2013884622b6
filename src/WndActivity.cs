/*
 * Drives the activity screen's top window, which fills one shared scroll view with one of four
 * lists: activity zones, the sub-zones of a chosen zone, hit-parade contests, or one contest's
 * ranking. The owning ProcSelectActivity_DCat calls setTypeID, setZoneData, SetHitParadeData or
 * SetRankingData. Each of these sets nowListType, resets the title bar, clears the scroll view and
 * adds rows from hidden template items, which the set*ItemInfo helpers then fill. nowListType then
 * decides what a row click does, where BackToZone leads and which countdown labels Activity_Tick
 * refreshes. setZoneScrollView must run before any list is built or visibility changes, because
 * all of them use the scroll view it obtains.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using EldaTor;

/// <summary>
/// Wnd activity.
/// </summary>
public class WndActivity : WndBase
{
    // -------------------------------- define -------------------------------
    //
    public delegate void FuncPtr();

    /// <summary>
    /// Values start at 1 and follow in declaration order (MAIN = 1 through ACTIVITY = 4).
    /// </summary>
    public enum ZoneType
    {
        ZONE_TYPE_MAIN = 1,
        ZONE_TYPE_BRANCH,
        ZONE_TYPE_DAILY,
        ZONE_TYPE_ACTIVITY,
    }
    
    /// <summary>
    /// Tells setZoneItemInfo and getNewIcon_Zone whether a zone row comes from the manager's active
    /// list or its notice list.
    /// </summary>
    public enum ActiviryType
    {
        ACTIVITY_TYPE_ACTIVE,
        ACTIVITY_TYPE_NOTICE,
    }

    /// <summary>
    /// Compared against EventSubZoneRow.type_2: NORMAL = 1, HARD = 2, BOSS = 3, HARD_BOSS = 4.
    /// </summary>
    public enum SubZoneType
    {
        SUB_ZONE_TYPE2_NORMAL = 1,
        SUB_ZONE_TYPE2_HARD,
        SUB_ZONE_TYPE2_BOSS,
        SUB_ZONE_TYPE2_HARD_BOSS,
    }
    
    /// <summary>
    /// The list the scroll view currently shows. OnClickEvent, BackToZone and Activity_Tick all
    /// branch on it, so each list builder sets it first.
    /// </summary>
    public enum ListType
    {
        ZONE = 1,
        SUBZONE,
        HITPARADE,
        RANKING,
    }

    // -------------------------------- define -------------------------------
    //

    // 改顏色
    #region Var

    public ListType nowListType = ListType.ZONE;
    /// <summary>
    /// Holds at most one pending callback for a title and scroll-view transition. Both directions
    /// share this slot, so starting a transition replaces any callback still waiting from the other
    /// one.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    /// <summary>
    /// getBGColor picks between the NORMAL and HARD background colors by sub-zone type.
    /// </summary>
    private Color SUB_ZONE_BACKGROUND_COLOR_NORMAL = new Color(1f, 1f, 1f, 1f);
    private Color SUB_ZONE_BACKGROUND_COLOR_HARD = new Color(87f / 255f, 1f, 85f / 255f, 1f);
    /// <summary>
    /// getApStringColor uses white when the player has enough AP for a sub-zone and red when the
    /// cost exceeds PlayerData.ep.
    /// </summary>
    private Color SUB_ZONE_AP_COLOR_ENOUGH = new Color(1f, 1f, 1f, 1f);
    private Color SUB_ZONE_AP_COLOR_NOT_ENOUGH = new Color(1f, 0f, 0f, 1f);
    /// <summary>
    /// Applied to the drop label of a sub-zone row while it still has daily runs left.
    /// </summary>
    private Color SUB_ZONE_DROP_COLOR = new Color(1f, 0f, 0f, 1f);

    /// <summary>
    /// The proc passed to the constructor, cast once. The click handlers, the title-bar buttons and
    /// BackToZone all call back into it.
    /// </summary>
    private ProcSelectActivity_DCat _parentProc;

    /// <summary>
    /// Template rows found under the panel in V_Create and hidden there. Each list builder passes
    /// one of them to addItemWithKey to create its rows.
    /// </summary>
    private GameObject _zoneItem;
    private GameObject _subZoneItem;
	private GameObject _rankItem;
    private GameObject _hitParadeItem;

    /// <summary>
    /// The main zone whose sub-zones are shown. setZoneData sets it, and setSubZoneItemInfo and the
    /// SUBZONE branch of Activity_Tick read it to build pass-count keys and to find the matching
    /// active zone.
    /// </summary>
    private int _iZoneID;
    private StrZoneRow _zoneStrData;
    private EventInfoRow _activityInfoData;
    private StrEventInfoRow _strActivityInfoData;

    /// <summary>
    /// Obtained in setZoneScrollView. Every list builder, reposition, V_postVisible and the
    /// input-lock methods use it.
    /// </summary>
    DCatScrollViewUI _ViewZoneWindow;

    GameObject _scrollViewCamera;

	private ActivityTipWnd _TipWnd = null;

    /// <summary>
    /// In setZoneItemInfo, x is assigned to the icon sprite's height and y to its width: NEWSIZE
    /// for active zones, COMINGSIZE for notice zones.
    /// </summary>
    private Vector2 NEWSIZE = new Vector2(24, 64);
    private Vector2 COMINGSIZE = new Vector2(24, 86);

    //-- new
    private bool draggableItemAmountFlag = true;

    #endregion

    // ---------------------------
    public WndActivity( ProcBase proc )
                        : base( proc )
    {
        // The window loads the "Activity_Top" prefab and anchors it to the top of the screen.
        _anchor = UIAnchor.Side.Top;
        _prefabName = "Activity_Top";

        // Becomes null if the proc is not a ProcSelectActivity_DCat, and most handlers dereference
        // it without a check.
        _parentProc = _proc as ProcSelectActivity_DCat;

		// Starting from null lets setTipPanel create and register the tip window exactly once,
		// from V_Create.
		_TipWnd = null;
    }

    // ---------------------------
    protected override void V_Create()
    {
        // Each template must exist as a direct child of the panel, otherwise .gameObject is read
        // on a null transform.
        _zoneItem = _panelGameObj.transform.FindChild( "Zone_Item" ).gameObject;
        _subZoneItem = _panelGameObj.transform.FindChild( "SubZone_Item" ).gameObject;
		_rankItem = _panelGameObj.transform.FindChild( "Rank_Item" ).gameObject;
        _hitParadeItem = _panelGameObj.transform.FindChild( "HitParade_Item" ).gameObject;

        // The templates stay hidden, and each created row is switched on explicitly after it has
        // been filled.
        _zoneItem.SetActive( false );
        _subZoneItem.SetActive( false );
		_rankItem.SetActive( false );
        _hitParadeItem.SetActive( false );

        // Creates the bottom tip panel. setTypeID, setZoneData and the other builders call methods
        // on _TipWnd, so it must exist before any list is built.
        setTipPanel();
    }
    
    // ---------------------------
    protected override void V_Destroy()
    {

    }
    
    // ---------------------------
    protected override void V_postVisible( bool bVisible )
    {
        // Passes window visibility on to the scroll view, which lives outside this panel. It needs
        // setZoneScrollView to have run first.
        _ViewZoneWindow.visible = bVisible;
    }

    // ---------------------------
    protected override bool V_OnNguiWndEvent( aNguiEvent e )
    {
        // Returns false while procMgr reports locked input, and true otherwise.
        if ( MainBaseBehaviour.procMgr.IsLockInput() == true ) return false;

        return true;
    }

    #region Gui掛載 functions

    // ---------------------------
    /// @from			NGUI 呼叫按下按鈕的GameObject
    private void OnClickEvent( GameObject fromGameObj )
    {
        // Uses the same click callback for every list and tells them apart through nowListType.
        // Each row carries a KeyDataScript whose key is the id used when it was added.
        switch (nowListType)
        {
            case ListType.ZONE:
                // On a zone row, the function-icon button has no KeyDataScript of its own. It
                // reads the key from its parent row and opens the zone's info. A click on any
                // other object with a key selects the zone itself.
                if (fromGameObj.name.Equals("Zone_FunctionIcon"))
                {
                    KeyDataScript keyDataScript = fromGameObj.transform.parent.GetComponent<KeyDataScript>();
                    _parentProc.onSelectZoneInfo(keyDataScript.key);
                }
                else
                {
                    // Objects without a KeyDataScript, for example inner widgets, are ignored.
                    KeyDataScript keyDataScript = fromGameObj.GetComponent<KeyDataScript>();
                    if (keyDataScript != null)
                    {
                        _parentProc.onSelectZoneItem(keyDataScript.key);
                    }
                }
                break;
            case ListType.SUBZONE:
                {
                    // Selecting a sub-zone hides the tip panel before the proc moves on.
                    KeyDataScript keyDataScript = fromGameObj.GetComponent<KeyDataScript>();
                    if (keyDataScript != null)
                    {
                        _parentProc.onSelectSubZoneItem(keyDataScript.key);
                        _TipWnd.SetActive(false);
                    }
                }
                break;
            case ListType.HITPARADE:
                {
                    // Hit-parade rows are keyed by HitParadeRow.id. The row's eventID is stored in
                    // enterRankID before onClickToRanking, and SetRankingData later uses it to
                    // look the contest up again.
                    KeyDataScript keyDataScript = fromGameObj.GetComponent<KeyDataScript>();
                    if (keyDataScript != null)
                    {
                        HitParadeRow data = DesignTableMgr.Instance.GetHitParadeData((uint)keyDataScript.key);
                        GlobalData.instance.enterRankID = data.eventID;
                        _parentProc.onClickToRanking();
                    }
                }
                break;
            // Ranking rows react to no click.
            case ListType.RANKING:
                break;
            default:
                break;
        }
    }

    // ---------------------------
    public void setZoneScrollView()
    {
        // Initialises the procMgr scroll view and then fetches its UI with the argument 30. Call
        // this before any list builder or visibility change.
        MainBaseBehaviour.procMgr.InitScrollView();
        _ViewZoneWindow = MainBaseBehaviour.procMgr.GetScrollViewUI( 30 );
        _ViewZoneWindow.visible = true;

        // Every click on a scroll-view item is routed to OnClickEvent.
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent( OnClickEvent );
    }
    
    // ---------------------------
    protected override void V_Create_End()
    {

    }

    #endregion
    #region 動態設值

	// ---------------------------
	public void setTipPanel()
	{
		// Guards against creating and registering a second tip window.
		if( _TipWnd != null ) return;

		// The tip window belongs to the parent proc, which receives it under the name
		// "ActivityRankingBoardTipWnd".
		_TipWnd = new ActivityTipWnd( _parentProc );
        _parentProc.AddWnd( "ActivityRankingBoardTipWnd", _TipWnd );
	}

    // ---------------------------
	public void setTypeID( int zoneTypeID_ )
	{
        // Builds the zone list. The title bar's back button goes to BackToZone, which for ZONE
        // switches to the main page, and its rank button opens the championship list.
        nowListType = ListType.ZONE;
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Activity,
                                                        DefConst.TitleBtnType.RETURN,
                                                        DefConst.TitleBtnType.RANK,
                                                        BackToZone,
                                                        _parentProc.onClickChampionship);

        // The zone list shows no tip text, so the bottom panel is hidden.
        _TipWnd.SetActive(false);

        // Clears the previous list. Resetting the flag makes the first new row set the drag amount
        // again.
        _ViewZoneWindow.DestroyItem();
        draggableItemAmountFlag = true;

        // Refreshes the manager's active and notice state before their lengths and entries are
        // read below.
        PlayerData.instance.activityZoneMgr.CheckActiveZoneState();
        PlayerData.instance.activityZoneMgr.CheckNoticeZoneState();

        int iActiveLength = PlayerData.instance.activityZoneMgr.GetActiveZoneLength();
        List<ActiveZone> activeList = new List<ActiveZone>();

        // Null entries from the manager are skipped, so activeList can hold fewer zones than
        // iActiveLength.
        for (int i = 0; i < iActiveLength; ++i)
        {
            ActiveZone _active = PlayerData.instance.activityZoneMgr.GetActiveZone(i);
            if (_active != null)
                activeList.Add(_active);
        }

        // Sorts by start time, earliest first, and breaks ties by the smaller mainZoneID. Example:
        // zones (start 500, id 9), (500, 4) and (300, 7) end up in the order 7, 4, 9.
        activeList.Sort((x, y) =>
        {
            if (x.startLongTime > y.startLongTime) return 1;
            if (x.startLongTime < y.startLongTime) return -1;
            if (x.mainZoneID > y.mainZoneID) return 1;
            if (x.mainZoneID < y.mainZoneID) return -1;
            return 0;
        });

        // Active rows come first in sorted order. Notice rows follow in the manager's own order
        // and are not sorted.
        for (int i = 0; i < activeList.Count; ++i)
        {
            ActiveZone _active = activeList[i];

            EventInfoRow _activityInfo = Main.Instance.activityDataMgr.GetActivityInfoDataByMainID(_active.mainZoneID);

            // Rows are keyed by mainZoneID, and Activity_Tick finds them again through getItem
            // with the string form of that id.
            GameObject itemObject = _ViewZoneWindow.addItemWithKey(_zoneItem, _active.mainZoneID, false);

            // Only the first row created sets the scroll drag amount, which becomes the height of
            // its Background sprite.
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;
                if (itemObject != null)
                {
                    float _height = itemObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(_height);
                }
            }

            // The remaining time shown on the row counts down to endLongTime.
            setZoneItemInfo( itemObject, _activityInfo, ActiviryType.ACTIVITY_TYPE_ACTIVE, _active.mainZoneID, _active.endLongTime);

            itemObject.SetActive(true);
        }

        // Notice Zone
        int onoticeZoneLength_ = PlayerData.instance.activityZoneMgr.GetNoticeZoneLength();
        // Notice zones take their info row through the main event row's eventInfoId, while active
        // zones use GetActivityInfoDataByMainID.
        for (int k = 0; k < onoticeZoneLength_; ++k)
        {
            NoticeZone _notice = PlayerData.instance.activityZoneMgr.GetNoticeZone(k);
            if (_notice == null)
                continue;

            // A missing event row makes the eventInfoId access throw, which the null check only
            // covers for the notice entry itself.
            EventRow _activityMain = Main.Instance.activityDataMgr.GetActivityMainData(_notice.mainZoneID);
            EventInfoRow _activityInfo = Main.Instance.activityDataMgr.GetActivityInfoData(_activityMain.eventInfoId);

            GameObject itemObject = _ViewZoneWindow.addItemWithKey(_zoneItem, _notice.mainZoneID, false);
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;
                if (itemObject != null)
                {
                    float _height = itemObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(_height);
                }
            }

            setZoneItemInfo(itemObject, _activityInfo, ActiviryType.ACTIVITY_TYPE_NOTICE, _notice.mainZoneID, _notice.endLongTime);
            itemObject.SetActive(true);
        }

        // Lays out the new rows even if the scroll view is hidden at this moment.
        reposition();

        // The bonus countdown is shown only on the sub-zone list of a type "2" activity and is
        // hidden here.
        _TipWnd.hideBonus();
	}

    // ---------------------------
	public void setZoneData( int iZoneID )
	{
        // Builds the sub-zone list of one main zone. enterRankID takes the zone id so that the
        // rank button of a type "2" activity opens this zone's ranking.
        nowListType = ListType.SUBZONE;

        _iZoneID = iZoneID;
        GlobalData.instance.enterRankID = _iZoneID;

        EventRow eventData = Main.Instance.activityDataMgr.GetActivityMainData(_iZoneID);
        _activityInfoData = Main.Instance.activityDataMgr.GetActivityInfoData(eventData.eventInfoId);
        _strActivityInfoData = DesignTableMgr.Instance.GetEventInfoStrData((uint)eventData.eventInfoId);

        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        // An info type of "2" gets the generic Activity title with a rank button and a tip text.
        // Any other type shows the event's own title and only a return button.
        if ( _activityInfoData.type == "2" )
        {
            MainBaseBehaviour.procMgr.ShowMainTitleBarByType( DefConst.DefString.Activity, 
                                                              DefConst.TitleBtnType.RETURN, 
                                                              DefConst.TitleBtnType.RANK, 
                                                              BackToZone, 
                                                              _parentProc.onClickToRanking );

            _TipWnd.SetActive(true);
            _TipWnd.SetTipText( DesignTableMgr.Instance.GetOthersStrData( 214 ).stringName );
        }
        else
        {
            MainBaseBehaviour.procMgr.ShowMainTitleBarByType( _strActivityInfoData.title, 
                                                              DefConst.TitleBtnType.RETURN, 
                                                              DefConst.TitleBtnType.NONE, 
                                                              BackToZone );
            
            _TipWnd.SetActive(false);
        }

        int i = 0;

        // param lists sub-zone ids separated by commas, for example "101,102,103". Each entry must
        // parse as an int, or int.Parse throws.
        string[] eventSubIdArr = _activityInfoData.param.Split(',');
        int[] eventSubId = Array.ConvertAll(eventSubIdArr, s => int.Parse(s));
        EventSubZoneRow subZoneRow;

        ArrayList _list = new ArrayList();

        for (i = 0; i < eventSubId.Length; ++i)
		{
            subZoneRow = Main.Instance.activityDataMgr.GetActivityZoneData(eventSubId[i]);
			if( subZoneRow != null )
			{
                // Sub-zones for which the controller's pre-sub-zone check fails are left out, so
                // only unlocked sub-zones get rows.
                if (Main.Instance.activityDataController.activitySubZoneCheckPreSubZone((uint)_iZoneID, (uint)eventSubId[i]) == false)
                    continue;
                
                _list.Add( subZoneRow );
			}
		}

        // Reverse data order
		
		_list.Reverse();
		
		_ViewZoneWindow.DestroyItem();
		draggableItemAmountFlag = true;
		
		// The list has already been reversed, so the last param entry is on top. Example: param
		// "11,12,13" with all three unlocked gives rows 13, 12, 11.
		for ( i = 0; i < _list.Count; ++i ) 
		{
            subZoneRow = (EventSubZoneRow)_list[i];

			// Sub-zone rows are keyed by their EventSubZoneRow id, which is the same id
			// Activity_Tick passes to getItem.
			GameObject itemObject = _ViewZoneWindow.addItemWithKey( _subZoneItem, subZoneRow.id, false );

			if( draggableItemAmountFlag )
			{
				draggableItemAmountFlag = false;
				if( itemObject != null )
				{
					float _height = itemObject.transform.FindChild( "Background" ).GetComponent<UISprite>().height;
					MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( _height );
				}
			}

            setSubZoneItemInfo( itemObject, subZoneRow );

			itemObject.SetActive( true );

		}

        // The ranking-bonus countdown only starts for a type "2" activity with a positive bonus
        // percent. SetBonusTick on the proc pairs with KillBonusTick in Bonus_Tick.
        if (_activityInfoData.type == "2")
        {
            int bonus = PlayerData.instance.HitParadeMgr.GetBonusPercent();
            if (bonus > 0)
            {
                _TipWnd.SetBonusText(bonus);
                _parentProc.SetBonusTick();
            }
            else
            {
                _TipWnd.hideBonus();
            }
        }
        else
        {
            _TipWnd.hideBonus();
        }

		// Layout runs after all rows and the tip panel have been set.
		reposition();
	}

    /// <summary>
    /// Makes the scroll view visible for the duration of the reposition and then restores its
    /// previous state, so a hidden list is laid out without being shown.
    /// </summary>
    private void reposition()
    {
        bool state = _ViewZoneWindow.visible;
        _ViewZoneWindow.visible = true;
        _ViewZoneWindow.reposition();
        _ViewZoneWindow.visible = state;
    }

    // ---------------------------
    public void SetHitParadeData()
    {
        // Builds the list of contests that DesignTableMgr reports as visible. The back button goes
        // to BackToZone, which for HITPARADE falls to the default case.
        nowListType = ListType.HITPARADE;
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
        MainBaseBehaviour.procMgr.ShowMainTitleBar(DefConst.DefString.Ranking, 
                                                    string.Empty, 
                                                    true, 
                                                    string.Empty,
                                                    false, 
                                                    BackToZone, 
                                                    null);

        _TipWnd.SetActive(false);

        _ViewZoneWindow.DestroyItem();
        draggableItemAmountFlag = true;

        List<HitParadeRow> list = DesignTableMgr.Instance.GetHitParadeByVisible();

        // With no visible contests, the window shows the NO_RANK cat message and leaves the list
        // empty.
        if (list.Count == 0)
        {
            MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_RANK);
            return;
        }

		// Each contest row gets only its localized name.
		for ( int i = 0; i < list.Count; ++i )
		{
			// Each row is keyed by its contest ID. The click handler passes the key to
			// GetHitParadeData.
			GameObject itemObject = _ViewZoneWindow.addItemWithKey( _hitParadeItem, list[i].id, false );

			if( draggableItemAmountFlag )
			{
				draggableItemAmountFlag = false;
				if( itemObject != null )
				{
					float _height = itemObject.transform.FindChild( "Background" ).GetComponent<UISprite>().height;
					MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( _height );
				}
			}

			setHitParadeItemInfo( itemObject, list[i] );

			itemObject.SetActive( true );
		}

        _TipWnd.hideBonus();
        reposition();
    }

    // ---------------------------
    public void SetRankingData()
	{
        // Shows the ranking of the contest whose eventID is stored in enterRankID, which
        // OnClickEvent sets from a hit-parade row or setZoneData sets from a zone id.
        nowListType = ListType.RANKING;
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
        _ViewZoneWindow.DestroyItem();

        HitParadeRow hitParadeData = DesignTableMgr.Instance.GetHitParadeDataByEventID(GlobalData.instance.enterRankID);
        string hitName = DesignTableMgr.Instance.GetHitParadeStrData((uint)hitParadeData.nameID).name;
        // The title is set before the checks below, so the contest name stays in the title even
        // when NO_RANK is shown.
        MainBaseBehaviour.procMgr.ShowMainTitleBar( hitName, string.Empty, true, string.Empty, false, BackToZone );

        // Three cases end with an empty list, a hidden tip and the NO_RANK message: an inactive
        // contest, a serverCode of "0", or an empty rank list in HitParadeMgr.
        if (hitParadeData.active == 0)
        {
            _TipWnd.SetActive(false);
            MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_RANK);
            return;
        }

        if (hitParadeData.serverCode == "0")
        {
            _TipWnd.SetActive(false);
            MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_RANK);
            return;
        }
        
        if (PlayerData.instance.HitParadeMgr.GetListCount() == 0)
        {
            _TipWnd.SetActive(false);
            MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_RANK);
            return;
        }

        _TipWnd.hideBonus();
        _TipWnd.SetActive(true);
        // The tip shows the player's own score, formatted into the localized string 482.
        _TipWnd.SetTipText( string.Format( DesignTableMgr.Instance.GetOthersStrData( 482 ).stringName, PlayerData.instance.HitParadeMgr.Score));

        draggableItemAmountFlag = true;

		int i = 0;

		int listCount = PlayerData.instance.HitParadeMgr.GetListCount();
        // Ranks are 1-based. Row keys and GetRankData both use i from 1 to listCount inclusive.
        for (i = 1; i <= listCount; ++i)
        {
            GameObject itemObject = _ViewZoneWindow.addItemWithKey(_rankItem, i, false);
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;
                if (itemObject != null)
                {
                    float _height = itemObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(_height);
                }
            }

            setRankingItemInfo(itemObject, PlayerData.instance.HitParadeMgr.GetRankData((uint)i));
            itemObject.SetActive(true);
        }

        reposition();

    }

    // ---------------------------
    public void BackToZone()
    {
        // ZONE goes back to the main page. RANKING goes back to the championship list or to the
        // sub-zones, depending on how the proc opened it. SUBZONE and HITPARADE fall to the
        // default case and return to zone list 1.
        switch ( nowListType ) 
        {
            case ListType.ZONE:
            {
                ArrayList sendData = new ArrayList();
                MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, sendData);
            }
            break;

            // enterZoneID is a separate global from enterRankID and is not set anywhere in this
            // window.
            case ListType.RANKING:
            {
                if (_parentProc.prevListType == DefConst.ZoneOpenType.ZONE_OPEN_TYPE_HITPARADE_LIST)
                {
                    _parentProc.onClickChampionship();
                }
                else
                {
                    _parentProc.switchToSubZone(GlobalData.instance.enterZoneID);
                }
            }
            break;

            default:
                _parentProc.switchToZone(1);
                break;
        }
    }
    #endregion

    #region SET DATA TO ITEM
    /// <summary>
    /// Fills one zone row. ZoneItem looks up its widgets by child name. time is the end time passed
    /// on to CalTimeLeft.
    /// </summary>
    private void setZoneItemInfo(GameObject gameObj, EventInfoRow desData, ActiviryType flag, int zoneID, int time = 0)
    {
        StrEventInfoRow strData = DesignTableMgr.Instance.GetEventInfoStrData((uint)desData.id);

        gameObj.SetActive(true);
        ZoneItem zoneItem = new ZoneItem(gameObj);

        zoneItem._id = desData.id;
        zoneItem._name.text = strData.title;

        string strTime = string.Empty;
        // Both branches below show the same remaining-time text, and notice rows additionally turn
        // it red.
        strTime = CalTimeLeft(time);

        if (flag == ActiviryType.ACTIVITY_TYPE_ACTIVE)
        {
            zoneItem._newIcon.spriteName = "new";
            zoneItem._newIcon.height = (int)(NEWSIZE.x);
            zoneItem._newIcon.width = (int)(NEWSIZE.y);
            zoneItem._time.text = strTime;
        }
        else if (flag == ActiviryType.ACTIVITY_TYPE_NOTICE)
        {
            zoneItem._newIcon.spriteName = "coming";
            zoneItem._newIcon.height = (int)(COMINGSIZE.x);
            zoneItem._newIcon.width = (int)(COMINGSIZE.y);
            zoneItem._time.color = Color.red;
            zoneItem._time.text = strTime;
        }

        // The icon's visibility comes from getNewIcon_Zone: on active zones it shows until some
        // sub-zone has been passed, and on notice zones it always shows.
        zoneItem._newIcon.enabled = getNewIcon_Zone(zoneID, flag);

        // The "ranking" icon is taken from the atlas of the new/coming sprite. Every other icon
        // name goes through AssignUISpriteAtlas with the "Icon" atlas key.
        if (desData.icon.Equals("ranking"))
        {
            zoneItem._icon.atlas = zoneItem._newIcon.atlas;
            zoneItem._icon.spriteName = desData.icon;
        }
        else
        {
            AssignUISpriteAtlas(desData.icon, "Icon", zoneItem._icon);
        }

        // Active rows get a white background and an enabled collider, so clicks on the row body
        // reach OnClickEvent.
        if (flag == ActiviryType.ACTIVITY_TYPE_ACTIVE)
        {
            zoneItem._itemBg.color = Color.white;
            Collider myCollider = zoneItem.gameObj.GetComponent<Collider>();
            if (myCollider != null)
                myCollider.enabled = true;

            // In both branches, the function-icon button is registered with procMgr so that it
            // still forwards its events.
            GameObject ButtonObject = gameObj.transform.FindChild("Zone_FunctionIcon").gameObject;
            MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(ButtonObject);
        }
        else if (flag == ActiviryType.ACTIVITY_TYPE_NOTICE)
        {
            // Notice rows are grayed out and lose their collider, so only the function icon stays
            // clickable.
            zoneItem._itemBg.color = Color.gray;
            Collider myCollider = zoneItem.gameObj.GetComponent<Collider>();
            if (myCollider != null)
                myCollider.enabled = false;

            GameObject ButtonObject = gameObj.transform.FindChild("Zone_FunctionIcon").gameObject;
            MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(ButtonObject);
        }
    }

    // ---------------------------
    private void setSubZoneItemInfo(GameObject gameObj, EventSubZoneRow desData)
    {
        // Fills one sub-zone row. Pass counts are read under the key "<zoneId>_<subZoneId>", for
        // example zone 7 with sub-zone 3 gives "7_3".
        StrEventSubZoneRow strData = DesignTableMgr.Instance.GetEventSubZoneStrData((uint)desData.id);

        gameObj.SetActive(true);
        SubZoneItem subZoneItem = new SubZoneItem(gameObj);

        subZoneItem._id = desData.id;
        subZoneItem._name.text = strData.name;

        // The boss frame shows only for BOSS (3) and HARD_BOSS (4) sub-zones.
        subZoneItem._BossBG.enabled = (desData.type_2 == (int)SubZoneType.SUB_ZONE_TYPE2_BOSS || desData.type_2 == (int)SubZoneType.SUB_ZONE_TYPE2_HARD_BOSS);
        // This cost color is set again in the white branch below, and the gray branch overrides
        // it.
        subZoneItem._cost.color = getApStringColor( desData.costAp );
        subZoneItem._cost.text = DefConst.DefString.AP + "-" + desData.costAp.ToString();

        // Produces text such as "<TodayCount> : 1 / 3" from today's passes and available_times.
        subZoneItem._availableTimes.text = getAvailableTimesString(_iZoneID, desData);
        
        subZoneItem._newIcon.enabled = getNewIcon_SubZone(_iZoneID, desData.id); 

        string strTime = string.Empty;

        // Scans the active zones for the current _iZoneID. If several match, the last one sets the
        // label, and with no match the label keeps its prefab text.
        for (int i = 0, _length = PlayerData.instance.activityZoneMgr.GetActiveZoneLength(); i < _length; ++i)
        {
            ActiveZone _active = PlayerData.instance.activityZoneMgr.GetActiveZone(i);
            if (_active == null)
                continue;

            if (_active.mainZoneID == _iZoneID)
            {
                strTime = CalTimeLeft(_active.endLongTime);
                subZoneItem._leftTime.text = strTime;
            }
        }

        // getActivityInfo returns its argument unchanged, so the drop label is set to an empty
        // string.
        subZoneItem._labelDrop.text = getActivityInfo(string.Empty);
        
        AssignUISpriteAtlas(desData.icon, "Icon", subZoneItem._icon);

        // bonus_effect holds "<element>,<amount>", for example "3,20", which gives the fire icon
        // and "+20". It needs at least two comma-separated parts, and the first must be an
        // integer.
        if (!desData.bonus_effect.Equals(string.Empty))
        {
            string[] bonusEffect = desData.bonus_effect.Split(',');
            subZoneItem._bonusIcon.spriteName = getbounsIcon(System.Convert.ToInt32(bonusEffect[0]));
            subZoneItem._labelBonus.text = "+" + bonusEffect[1];
        }
        else
        {
            subZoneItem._bonusIcon.enabled = false;
            subZoneItem._labelBonus.enabled = false;
        }

        // Daily passes are compared with available_times. Example: 3 passes with 3 available fail
        // the check, so the whole row turns gray.
        int _passCount = PlayerData.instance.activityZoneMgr.GetDailyPassCount((_iZoneID + "_" + desData.id).ToString());
        int _avilableTimes = desData.available_times;

        if (_passCount < _avilableTimes)
        {
            subZoneItem._background.color = Color.white;
            subZoneItem._icon.color = Color.white;
            subZoneItem._labelBonus.color = Color.white;
            subZoneItem._BossBG.color = Color.white;
            subZoneItem._newIcon.color = Color.white;
            subZoneItem._cost.color = getApStringColor(desData.costAp);
            subZoneItem._labelBonus.color = Color.white;
            subZoneItem._availableTimes.color = new Color(111f / 255f, 1f, 226f / 255f);
            subZoneItem._labelDrop.color = SUB_ZONE_DROP_COLOR;
            subZoneItem._bonusIcon.color = Color.white;
        }
        else
        {
            // An exhausted sub-zone grays every widget, name and left-time label included.
            subZoneItem._background.color = Color.gray;

            subZoneItem._icon.color = Color.gray;
            subZoneItem._BossBG.color = Color.gray;
            subZoneItem._newIcon.color = Color.gray;
            subZoneItem._name.color = Color.gray;
            subZoneItem._cost.color = Color.gray;
            subZoneItem._labelBonus.color = Color.gray;
            subZoneItem._availableTimes.color = Color.gray;
            subZoneItem._leftTime.color = Color.gray;
            subZoneItem._labelDrop.color = Color.gray;
            subZoneItem._bonusIcon.color = Color.gray;
        }


    }

    // ---------------------------
    private void setHitParadeItemInfo( GameObject gameObj, HitParadeRow data )
    {
        // Rows on the hit-parade list show only the contest name.
        gameObj.SetActive( true );
        HitParadeItem item = new HitParadeItem( gameObj );

        item.ID = data.id;
        item._name.text = DesignTableMgr.Instance.GetHitParadeStrData( (uint)data.nameID ).name;

    }

    // ---------------------------
    private void setRankingItemInfo( GameObject gameObj, RankingData data )
	{
		gameObj.SetActive( true );
		RankingItem item = new RankingItem( gameObj );

		// Fills one ranking row from RankingData. The level and score texts use the localized
		// strings 5 and 474.
		item.ID = data.UID;
		item.name.text = data.Name;
		item.level.text = DesignTableMgr.Instance.GetOthersStrData( 5 ).stringName + " " + data.Level;
		item.score.text = string.Format( DesignTableMgr.Instance.GetOthersStrData( 474 ).stringName, data.Score );

		string Rank = data.Rank.ToString();

        // Ranks 1 to 3 show the "first", "second" or "third" sprite instead of digits. The crown
        // is hidden in every case.
        switch (data.Rank)
        {
            case 1:
                item.rank.SetActive( false );
                item.crown.gameObject.SetActive( false );
                item.rankTop.gameObject.SetActive( true );
                item.rankTop.spriteName = "first";
                break;

            case 2:
                item.rank.SetActive( false );
                item.crown.gameObject.SetActive( false );
                item.rankTop.gameObject.SetActive( true );
                item.rankTop.spriteName = "second";
                break;
            case 3:
                item.rank.SetActive( false );
                item.crown.gameObject.SetActive( false );
                item.rankTop.gameObject.SetActive( true );
                item.rankTop.spriteName = "third";
                break;

            default:
                item.rank.SetActive( true );
                item.crown.gameObject.SetActive( false );
                item.rankTop.gameObject.SetActive( false );
                // Shows one digit sprite per character of the rank, up to four. Example: rank 12
                // uses "rank_1" and "rank_2", hides Num_3 and Num_4, and shifts the Rank group to
                // x = -207 + 1 * -25 = -232.
                for ( int i = 0; i < 4; ++i )
                {
					if ( i < Rank.Length ) 
					{
						item.rankNum[ i ].gameObject.SetActive( true );
                        item.rankNum[i].spriteName = "rank_" + Rank[i];
						item.rank.transform.localPosition = new Vector3( -207 + ( i * -25 ), -1.6f );
					} 
					else 
					{
						item.rankNum[ i ].gameObject.SetActive( false );
					}

				}
                break;
        }

	}
    #endregion

    #region TICK
    /// <summary>
    /// Refreshes the countdown labels of the rows on screen. Only ZONE and SUBZONE have timers, so
    /// the other list types do nothing.
    /// </summary>
    public void Activity_Tick(object args)
    {
        int itemNumber = 0;
        switch (nowListType)
        {
            // Rows are looked up by the string form of mainZoneID, matching the keys setTypeID
            // used. Zones without a row on screen are skipped.
            case ListType.ZONE:
                // Active Zone
                itemNumber = PlayerData.instance.activityZoneMgr.GetActiveZoneLength();
                for (int i = 0; i < itemNumber; ++i)
                {
                    ActiveZone _active = PlayerData.instance.activityZoneMgr.GetActiveZone(i);
                    if (_active == null)
                        continue;

                    // The row's "Time" child must exist, otherwise .gameObject is read on a null
                    // transform.
                    GameObject item = _ViewZoneWindow.getItem(_active.mainZoneID.ToString());
                    if (item == null)
                        continue;

                    UILabel TimeLabel = item.transform.Find("Time").gameObject.GetComponent<UILabel>();
                    if (TimeLabel != null)
                    {
                        string _strTime = CalTimeLeft(_active.endLongTime);
                        TimeLabel.text = _strTime;
                    }
                }

                // Notice Zone
                int onoticeZoneLength_ = PlayerData.instance.activityZoneMgr.GetNoticeZoneLength();
                for (int k = 0; k < onoticeZoneLength_; ++k)
                {
                    NoticeZone _notice = PlayerData.instance.activityZoneMgr.GetNoticeZone(k);
                    if (_notice == null)
                        continue;

                    GameObject item = _ViewZoneWindow.getItem(_notice.mainZoneID.ToString());
                    if (item == null)
                        continue;
                    UILabel TimeLabel = item.transform.Find("Time").gameObject.GetComponent<UILabel>();
                    if (TimeLabel != null)
                    {
                        string _strTime = CalTimeLeft(_notice.endLongTime);
                        TimeLabel.text = _strTime;
                    }
                }
                break;
           // Every sub-zone row shows the end time of its parent active zone.
           case ListType.SUBZONE:
               // Active SubZone
               {
                   string _strTime = string.Empty;
                   ActiveZone _activeZone = null;
                   int _iLength = PlayerData.instance.activityZoneMgr.GetActiveZoneLength();
                   for (int i = 0; i < _iLength; ++i)
                   {
                       ActiveZone _active = PlayerData.instance.activityZoneMgr.GetActiveZone(i);
                       if (_active == null)
                           continue;

                       if (_active.mainZoneID == _iZoneID)
                       {
                           _activeZone = _active;
                           break;
                       }
                   }

                   // If the shown zone is no longer active, no label is updated on this tick.
                   if (_activeZone == null)
                       return;
                   
                   EventRow eventData = Main.Instance.activityDataMgr.GetActivityMainData(_activeZone.mainZoneID);
                   EventInfoRow _activityInfo = Main.Instance.activityDataMgr.GetActivityInfoData(eventData.eventInfoId);

                   // Walks the full param list. Rows removed by the pre-sub-zone check have no
                   // item, and getItem returns null for them.
                   string[] eventSubIdArr = _activityInfo.param.Split(',');
                   int[] eventSubId = Array.ConvertAll(eventSubIdArr, s => int.Parse(s));

                   for (int i = 0; i < eventSubId.Length; ++i)
                   {
                       GameObject item = _ViewZoneWindow.getItem(eventSubId[i].ToString());
                       if (item == null)
                           continue;
                       UILabel TimeLabel = item.transform.Find("leftTime").gameObject.GetComponent<UILabel>();
                       if (TimeLabel != null)
                       {
                           _strTime = CalTimeLeft(_activeZone.endLongTime);
                           TimeLabel.text = _strTime;
                       }
                   }
               }
               
               break;
        }
    }

    // ---------------------------
    private string CalTimeLeft(int endLongTime)
    {
        // Converts the end time into the seconds left on the server clock and shows only the
        // largest whole unit.
        int sec = GameTime.instance.calcServerTimeLeft(endLongTime);
        string strTime = string.Empty;

        // Example: 90000 s gives day 1, so the day text wins. 3700 s gives hour 1 and min 1, so
        // the hour text wins. 59 s gives 0 for all three units.
        int min = (sec % 3600) / 60;                // 分
        int hour = sec / 3600;                      // sec to 時
        int day = sec / 86400;                      // sec to 日

        // Day and hour are not mutually exclusive, since hour counts all hours, but the day branch
        // is checked first.
        if (day > 0)
        {
            strTime = day + DefConst.DefString.Day;
            strTime = string.Format(DefConst.DefString.LeftTime, strTime);
        }
        else if (hour > 0)
        {
            strTime = hour + DefConst.DefString.Hour;
            strTime = string.Format(DefConst.DefString.LeftTime, strTime);
        }
        else if (min > 0)
        {
            strTime = min + DefConst.DefString.Minute;
            strTime = string.Format(DefConst.DefString.LeftTime, strTime);
        }
        else
        {
            // Under a minute, and also at zero or below, since integer division then yields no
            // positive unit.
            strTime = DefConst.DefString.LessOneMinute;
        }

        return strTime;
    }

    #endregion

    #region Method to child _getItemInfo
    // ---------------------------
    private bool getNewIcon_Zone(int iZoneID, ActiviryType flag)
    {
        // On active zones the icon shows only while no sub-zone listed in param has a pass count
        // above zero.
        if (flag == ActiviryType.ACTIVITY_TYPE_ACTIVE)
        {
            bool _bFlag = false;

            EventRow eventData = Main.Instance.activityDataMgr.GetActivityMainData(iZoneID);
            EventInfoRow _activityInfo = Main.Instance.activityDataMgr.GetActivityInfoData(eventData.eventInfoId);
            // A missing info row counts as new.
            if (_activityInfo == null)
            {
                _bFlag = true;
                return _bFlag;
            }

            string[] eventSubIdArr = _activityInfo.param.Split(',');
            int[] eventSubId = Array.ConvertAll(eventSubIdArr, s => int.Parse(s));

            // Returns false at the first sub-zone with a pass recorded under
            // "<zoneId>_<subZoneId>".
            for (int i = 0; i < eventSubId.Length; ++i)
            {
                if (PlayerData.instance.activityZoneMgr.GetPassCount((iZoneID + "_" + eventSubId[i]).ToString()) > 0)
                {
                    _bFlag = false;
                    return _bFlag;
                }
            }

            _bFlag = true;
            return _bFlag;
        }
        else
        {
            // Notice zones always show their "coming" sprite.
            return true;
        }
    }

    // ---------------------------
    private string getAvailableTimesString(int iZoneID, EventSubZoneRow dData)
    {
        // With no active sub-zone record for the key, today's count shows as 0.
        ActiveSubZone _activeSubZone = PlayerData.instance.activityZoneMgr.GetActiveSubZone((iZoneID + "_" + dData.id).ToString());
        if (_activeSubZone != null)
        {
            return DefConst.DefString.TodayCount + " : " + _activeSubZone.dailyPassCount + " / " + dData.available_times;
        }
        else
        {
            return DefConst.DefString.TodayCount + " : " + "0" + " / " + dData.available_times;
        }
    }

    // ---------------------------
    private Color getBGColor( int iType )
    {
        // HARD (2) and HARD_BOSS (4) get the hard color. Every other value, unknown ones included,
        // gets the normal color.
        if(iType == ( int )SubZoneType.SUB_ZONE_TYPE2_HARD)
            return SUB_ZONE_BACKGROUND_COLOR_HARD;

        if(iType == ( int )SubZoneType.SUB_ZONE_TYPE2_HARD_BOSS )
            return SUB_ZONE_BACKGROUND_COLOR_HARD;

        return SUB_ZONE_BACKGROUND_COLOR_NORMAL;
    }

    // ---------------------------
    private string getNameString( string subZoneName, int iType )
    {
        // HARD and HARD_BOSS names get the Elite suffix in parentheses.
        if( iType == ( int )SubZoneType.SUB_ZONE_TYPE2_HARD )
            return subZoneName + "(" + DefConst.DefString.Elite + ")";

        if( iType == ( int )SubZoneType.SUB_ZONE_TYPE2_HARD_BOSS )
            return subZoneName + "(" + DefConst.DefString.Elite + ")";

        return subZoneName;
    }

    // ---------------------------
    private Color getApStringColor(int costAp)
    {
        // Compares the cost with PlayerData.ep. A cost equal to ep still counts as enough.
        if (costAp > PlayerData.instance.ep)
            return SUB_ZONE_AP_COLOR_NOT_ENOUGH;

        return SUB_ZONE_AP_COLOR_ENOUGH;
    }

    // ---------------------------
    private string getbounsIcon( int bounsNum )
    {
        string _iconName = string.Empty;

        // Maps the element number from bonus_effect to a sprite name: 1 physical, 2 water, 3 fire,
        // 4 wind, 5 thunder, 6 light.
        switch( bounsNum )
        {
            case 1:     // 物理屬性
                _iconName = "physical";
                break;
            case 2:     // 水屬性
                _iconName = "water";
                break;
            case 3:     // 火屬性
                _iconName = "fire";
                break;
            case 4:     // 風屬性
                _iconName = "wind";
                break;
            case 5:     // 雷屬性
                _iconName = "thunder";
                break;
            case 6:     // 光屬性
                _iconName = "light";
                break;
            // Unknown numbers log a warning and return an empty sprite name.
            default :
                _iconName = string.Empty;
                Debug.LogWarning( "沒有此屬性的編號 :" + bounsNum );
                break;
                
        }

        return _iconName;
    }

    // ---------------------------
    public void Bonus_Tick(object args)
    {
        // The remaining bonus time is the bonus duration minus the elapsed tick. Example: a
        // duration of 600 with 450 elapsed leaves 150.
        float _passTime = PlayerData.instance.HitParadeMgr.GetBonusTick();
        float _countDown = PlayerData.instance.HitParadeMgr.GetBonusTime() - _passTime;
        float _totalTime = PlayerData.instance.HitParadeMgr.GetBonusTotalTime();

        // At zero or below, the tip plays the shrink tween and the proc stops calling this tick.
        if (_countDown <= 0)
        {
            _TipWnd.BonusOver();
            _parentProc.KillBonusTick();
            return;
        }

        // Updates the radial mask using the remaining and total bonus time.
        _TipWnd.AnimeBonusTick(_countDown, _totalTime);
    }

    // ---------------------------
    private bool getNewIcon_SubZone(int iZoneID, int iSubZoneID)
    {
        bool _bFlag = false;
        
        // A sub-zone counts as new until its pass count under "<zoneId>_<subZoneId>" is above
        // zero.
        if (PlayerData.instance.activityZoneMgr.GetPassCount((iZoneID + "_" + iSubZoneID).ToString()) <= 0)
        {
            _bFlag = true;
        }
        else
        {
            _bFlag = false;
        }

        return _bFlag;
    }

    // ---------------------------
    private string getActivityInfo(string str_Info)
    {
        // Returns its input unchanged.
        return str_Info;
    }

    #endregion

    // ---------------------------
    #region Method for special event

    // ---------------------------
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // The callback, if any, runs instead of procMgr.finishTransformSceneOut once the title bar
        // has finished its out transition.
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformOut(finishTransformSceneOut);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut("Right");
    }

    // ---------------------------
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        // The title slides in while the scroll view enters from the left.
        MainBaseBehaviour.procMgr.MainTitleTransformIn(finishTransformSceneIn);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn("Left");
    }
    
    // ---------------------------
    private void finishTransformSceneIn()
    {
        // A stored callback replaces procMgr's default finish step.
        if (_callBackFunc != null)
        {
            // The slot is cleared before the call, so the callback can start another transition
            // with a new callback of its own.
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
        // Both lock methods act on the scroll view and need setZoneScrollView to have run.
        _ViewZoneWindow.LockInput();
    }

    // ---------------------------
    public void UnlockInput()
    {
        _ViewZoneWindow.UnlockInput();
    }

    #endregion

    // ---------------------------
    #region ITEM CLASS
    public class ZoneItem
    {
        public GameObject gameObj;
        public int _id;
        public UISprite _icon;
        public UISprite _newIcon;
        public UILabel _name;
        public UILabel _time;
        public UISprite _itemBg;

        /// <summary>
        /// Name, Time and Background must be direct children of the row, and NewIcon and Icon must
        /// sit under Zone_FunctionIcon.
        /// </summary>
        public ZoneItem(GameObject _gameObj)
        {
            gameObj = _gameObj;
            _name = gameObj.transform.Find("Name").gameObject.GetComponent<UILabel>();
            _time = gameObj.transform.Find("Time").gameObject.GetComponent<UILabel>();
            _itemBg = gameObj.transform.Find("Background").gameObject.GetComponent<UISprite>();
            GameObject TypeButton = _gameObj.transform.Find("Zone_FunctionIcon").gameObject;
            _newIcon = TypeButton.transform.Find("NewIcon").gameObject.GetComponent<UISprite>();
            _icon = TypeButton.transform.Find("Icon").gameObject.GetComponent<UISprite>();
        }
    }

    // ---------------------------
    public class SubZoneItem
    {
        public GameObject gameObj;
        public int _id;
        public UISprite _icon;
        public UILabel _name;
        public UISprite _background;
        public UISprite _BossBG;
        public UILabel _cost;
        public UILabel _leftTime;
        public UILabel _availableTimes;
        public UISprite _newIcon;
        public UISprite _bonusIcon;
        public UILabel _labelBonus;
        public UILabel _labelDrop;

        /// <summary>
        /// Child names are lowercase here, except Background and Boss. Each one must exist, or the
        /// lookup fails.
        /// </summary>
        public SubZoneItem(GameObject _gameObj)
        {
            gameObj = _gameObj;

            _icon = gameObj.transform.FindChild("icon").gameObject.GetComponent<UISprite>();
            _name = gameObj.transform.FindChild("name").gameObject.GetComponent<UILabel>();        
            _cost = gameObj.transform.FindChild("cost").gameObject.GetComponent<UILabel>();

            _background = gameObj.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            _BossBG = gameObj.transform.FindChild("Boss").gameObject.GetComponent<UISprite>();

            _leftTime = gameObj.transform.FindChild("leftTime").gameObject.GetComponent<UILabel>();
            _availableTimes = gameObj.transform.FindChild("availableTimes").gameObject.GetComponent<UILabel>();
            _newIcon = gameObj.transform.FindChild("newIcon").gameObject.GetComponent<UISprite>();

            _bonusIcon = gameObj.transform.FindChild("bonusIcon").gameObject.GetComponent<UISprite>();
            _labelBonus = gameObj.transform.FindChild("bonus").gameObject.GetComponent<UILabel>();
            _labelDrop = gameObj.transform.FindChild("drop").gameObject.GetComponent<UILabel>();
        }
    }

    // ---------------------------
	public class HitParadeItem 
	{
		public GameObject gameObj;
		public int ID;

		public UILabel _name;

		public HitParadeItem( GameObject _gameObj )
		{
			gameObj = _gameObj;

            _name = gameObj.transform.FindChild("Name").GetComponent<UILabel>();

			// Activates the row itself, which setHitParadeItemInfo also does before building it.
			gameObj.SetActive( true );
		}
	}

    // ---------------------------
	public class RankingItem 
	{
		public GameObject gameObj;
		public uint ID;

		public UILabel score;
		public UILabel level;
		public UILabel name;

		public GameObject rank;
		public UISprite[] rankNum;
        
		public UISprite rankTop;
		public UISprite crown;

		/// <summary>
		/// Digit sprites Num_1 to Num_4 sit under the Rank child, so the rank display holds at most
		/// four digits.
		/// </summary>
		public RankingItem( GameObject _gameObj )
		{
			gameObj = _gameObj;

			score = gameObj.transform.FindChild( "Score" ).GetComponent<UILabel>();
			level = gameObj.transform.FindChild( "Level" ).GetComponent<UILabel>();
			name = gameObj.transform.FindChild( "Name" ).GetComponent<UILabel>();

			rank = gameObj.transform.FindChild( "Rank" ).gameObject;
            rankNum = new UISprite[4];
            rankNum[0] = rank.transform.FindChild("Num_1").GetComponent<UISprite>();
            rankNum[1] = rank.transform.FindChild("Num_2").GetComponent<UISprite>();
            rankNum[2] = rank.transform.FindChild("Num_3").GetComponent<UISprite>();
            rankNum[3] = rank.transform.FindChild("Num_4").GetComponent<UISprite>();

			rankTop = gameObj.transform.FindChild( "TopRank" ).GetComponent<UISprite>();
			crown = gameObj.transform.FindChild( "Crown" ).GetComponent<UISprite>();
		}

	}
    #endregion

    #region ActivityTipWnd
    // ---------------------------
	private class ActivityTipWnd : WndBase
	{
		/// <summary>
		/// Bottom panel that shows tip text and the ranking-bonus countdown. It is created by
		/// setTipPanel and owned by the parent proc.
		/// </summary>
		private UILabel _activityTip;
		public GameObject _rankBonus;
		public UILabel _rBonusText;
		public UISprite _rBonusMask;
		/// <summary>
		/// The bonus panel's scale at creation. AnimeBonusTick restores it after BonusOver has
		/// tweened the panel to zero.
		/// </summary>
		private Vector3 _rBonusScale;

		/// <summary>
		/// Loads the "Activity_Bottom_AmountPanel" prefab, anchored to the bottom of the screen.
		/// </summary>
		public ActivityTipWnd( ProcBase proc )
							 : base( proc )
	    {
            _prefabName = "Activity_Bottom_AmountPanel";

            _anchor = UIAnchor.Side.Bottom;

            _bUIRoot = false;
            _pixelPerfect = false;
	    }

	    // ---------------------------
	    protected override void V_Create()
	    {
	        // The label and the bonus panel are both found under the Label_Tip child of the panel.
	        _activityTip        = _panelGameObj.transform.FindChild( "Label_Tip/Text" ).gameObject.GetComponent<UILabel>();
			_rankBonus			= _panelGameObj.transform.FindChild( "Label_Tip/rankBonus" ).gameObject;
			_rBonusText			= _rankBonus.transform.FindChild( "timeText" ).gameObject.GetComponent<UILabel>();
			_rBonusMask			= _rankBonus.transform.FindChild( "countDown" ).gameObject.GetComponent<UISprite>();
			_rBonusScale		= _rankBonus.transform.localScale;
	    }

        // ---------------------------
        public void SetActive(bool visible)
        {
            _panelGameObj.SetActive(visible);
        }

        // ---------------------------
        public int pageHeight
        {
            // Reads the height of the PageAmount_Background sprite, a sibling under the tip
            // label's parent.
            get {return _activityTip.transform.parent.transform.FindChild("PageAmount_Background").GetComponent<UISprite>().height;}
        }

        // ---------------------------
        public void SetTipText(string text)
        {
            _activityTip.text = text;
        }

		// ---------------------------
		public void SetBonusText( int bonus )
		{
			// The bonus percent is formatted into the localized string 483.
			_rBonusText.text = string.Format( DesignTableMgr.Instance.GetOthersStrData( 483 ).stringName, bonus );
		}

		// ---------------------------
		public void AnimeBonusTick( float countDown, float totalTime )
		{
			// Shows the panel and restores its scale on each tick, undoing any earlier zero-scale
			// tween.
			_rankBonus.SetActive( true );
			_rankBonus.transform.localScale = _rBonusScale;
			// The mask fills as time passes. Example: a countdown of 150 with a total of 600 gives
			// 1 - 0.25 = 0.75.
			_rBonusMask.fillAmount = 1f - ( countDown / totalTime );
		}

		// ---------------------------
		public void hideBonus()
		{
			// Hides the bonus panel and stops any scale tween still running on it, so a finishing
			// tween cannot act on it afterwards.
			_rankBonus.SetActive( false );

			if( HOTween.IsTweening( _rankBonus.transform ) )
				HOTween.Kill( _rankBonus.transform );
		}

		// ---------------------------
		public void BonusOver()
		{
			// Shrinks the panel to zero scale over 0.3 s with an elastic ease, then calls
			// NetRequest.instance.reuestGetRankBonusData when the tween completes.
			TweenParms p = new TweenParms();
			p.Prop( "localScale", Vector3.zero ).Ease( EaseType.EaseInElastic ).OnComplete( NetRequest.instance.reuestGetRankBonusData );
			HOTween.To( _rankBonus.transform, 0.3f, p );
		}
	}
    #endregion
}
