/*
 * Builds and drives the shop's scrolling list for the page that the owning ProcShop reports as
 * open. That is either the function page (common store rows plus event rows) or the gem-purchase
 * page (goods entries), and taps on entries are passed back to ProcShop. All shop data is read on
 * demand through pass-through properties on ProcShop, so the window itself keeps only UI state:
 * two hidden row templates, the scroll view handle, a pending transition callback and maps from
 * ids to bonus-time widgets. setShopScrollView must run before setPage, visibility changes,
 * LockInput or UnlockInput, because each of them uses the scroll view handle it assigns. setPage
 * fills the bonus-time maps that setBonusTime later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

public class  WndShop: WndBase
{
    /// <summary>
    /// Signature of the one-shot callbacks given to transformSceneIn and transformSceneOut, run
    /// once the transition has finished.
    /// </summary>
    public delegate void FuncPtr();
    /// <summary>
    /// Pending transition callback; the finish methods clear it before calling it, so each stored
    /// callback runs at most once.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    private ProcShop _parentProc;
    /// <summary>
    /// Row templates found by child name in V_Create and kept hidden; setPage hands them to
    /// addItemWithKey for every row it adds.
    /// </summary>
    private UnityEngine.GameObject _functionItem,_buyRubyItem;
    //只有第一個元件有滑動數量
    bool draggableItemAmountFlag = false;
    private GameObject _giftBoxObj = null;
    private PackedSprite _packspriteAni = null;
    /// <summary>
    /// Assigned only in setShopScrollView and null until then.
    /// </summary>
    private DCatScrollViewUI _shopScrollView;

    /// <summary>
    /// Sets the WndBase loading options for this window: the prefab name, a top anchor, not a UI
    /// root and no pixel-perfect scaling.
    /// </summary>
    public WndShop( ProcBase proc ) : base( proc ) 
	{
        _prefabName = "Shop_Top";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;

        _pixelPerfect = false;

        // The cast uses as, so _parentProc is null when the proc passed in is not a ProcShop, and
        // every pass-through property below then throws on read.
        _parentProc = _proc as ProcShop;
	}

    /// <summary>
    /// These properties read from ProcShop on every access with no local copy, so any change
    /// ProcShop makes to its lists shows up on the next setPage or setBonusTime.
    /// </summary>
    private List<StoreRow> storeFormData { get { return _parentProc.storeFormData; } }
    private List<StoreEventRow> storeEventFormData { get { return _parentProc.storeEventFormData; } }
    private List<StoreGoodsData> storeGoodsList { get { return _parentProc.storeGoodsData; } }
    private ProcShop.WindowOpenType now_WindowType { get { return _parentProc.now_WindowType; } }
    private ProcShop.ShopFunction functionAtFrist { get { return _parentProc.functionAtFrist; } }
    private Dictionary<int, int> common_BonusLastTimeList { get { return _parentProc.common_BonusLastTimeList; } }
    private Dictionary<int, int> event_BonusLastTimeList { get { return _parentProc.event_BonusLastTimeList; } }
    private List<PC> showCardData { get { return _parentProc.cardDataList; } }
    private int now_StoreId { get { return _parentProc.now_StoreId; } }
    private int now_ItemId { get { return _parentProc.now_ItemId; } }
    private List<StoreItemRow> now_StoreItem { get { return _parentProc.now_StoreItem; } }
    private Dictionary<int, PC> shopBonusCardList { get { return _parentProc.shopBonusCardList; } }
    private Dictionary<int, PC> activeBonusCardList { get { return _parentProc.activeBonusCardList; } }
    private Dictionary<string, GoogleSkuInfo> platformGoodsInfos { get { return _parentProc.platformGoodsInfos; } }
    public bool isPerformanceFinish { get { return _parentProc.isPerformanceFinish; } }
    
    protected override void V_Create()
    {
        // Child names must match the prefab; transform.Find returns null for a missing child, and
        // the .gameObject access then throws.
        _functionItem = _panelGameObj.transform.Find("Shop_Item_FunctionItem").gameObject;
        _buyRubyItem = _panelGameObj.transform.Find("Shop_Item_BuyRubyItem").gameObject;

        _functionItem.SetActive(false);
        _buyRubyItem.SetActive(false);

        // Empties both id-to-widget maps so that they start empty for this panel and are refilled
        // only by setPage.
        common_BonusTimeObj.Clear();
        event_BonusTimeObj.Clear();
    }
    protected override void V_Destroy()
    {
    }
    protected override void V_postVisible(bool bVisible)
    {
        // Forwards visibility to the scroll view, so it throws if this runs before
        // setShopScrollView.
        _shopScrollView.visible = bVisible;
    }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // Both paths return false, so this window never consumes an NGUI event; taps on list rows
        // reach it through OnClickEvent instead.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Click handler that setShopScrollView registers with the scroll view. The tapped object is
    /// either the icon child, whose KeyDataScript sits on its parent row, or the row itself, so the
    /// script is read from whichever of the two holds it. Window types other than the two list
    /// pages are ignored.
    /// </summary>
    private void OnClickEvent( GameObject fromGameObj )
    {
        switch ( now_WindowType )
        {
            case ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW:
                {
                    if ( fromGameObj.name.Equals( "Shop_FunctionIcon" ) )
                    {
                        KeyDataScript kd_script = fromGameObj.transform.parent.GetComponent<KeyDataScript>();

                        // stringKey holds a value such as "Shop3" or "Active5", written by
                        // setFunctionItemInfo, so ProcShop can tell common rows from event rows by
                        // the prefix.
                        _parentProc.OnClickFunctionIcon( kd_script.stringKey );
                    }
                    else
                    {
                        KeyDataScript kd_script = fromGameObj.GetComponent<KeyDataScript>();

                        _parentProc.OnClickFunctionItem( kd_script.stringKey );
                    }
                    break;
                }
            case ProcShop.WindowOpenType.SHOP_BUY_RUBY_WINDOW:
                {
                    if ( fromGameObj.name.Equals( "Shop_BuyRubyIcon" ) )
                    {
                        KeyDataScript kd_script = fromGameObj.transform.parent.GetComponent<KeyDataScript>();

                        // setBuyRubyItemInfo writes the goods id as text into stringKey, so the
                        // icon path passes the same id as the row path but as a string.
                        _parentProc.OnClickBuyRubyIcon( kd_script.stringKey );
                    }
                    else
                    {
                        KeyDataScript kd_script = fromGameObj.GetComponent<KeyDataScript>();

                        // A row tap passes the integer key, which setBuyRubyItemInfo set to the
                        // goods id.
                        _parentProc.OnClickBuyRubyItem( kd_script.key );
                    }
                    break;
                }
        }
    }

    public void setShopScrollView()
    {
        // Resets the manager's shared scroll view before taking a handle to it and binding clicks
        // to OnClickEvent.
        MainBaseBehaviour.procMgr.InitScrollView();
        _shopScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI( 30 );
        _shopScrollView.visible = true;

        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent( OnClickEvent );
    }

    protected override void V_Create_End()
    {
    }

    /// <summary>
    /// Rebuilds the list from scratch. It scrolls to the top, removes the old items, refreshes the
    /// title bar, then adds one item per data row for the current window type. The key given to
    /// addItemWithKey sets each row's identity in the scroll view.
    /// </summary>
    public void setPage()
    {
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        _shopScrollView.DestroyItem();
        setTitleInfo( now_WindowType );
        switch ( now_WindowType )
        {
            case ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW:
                {
                    // Armed here so that the first item actually added, in whichever loop comes
                    // first, sets the scroll drag step to its background height; the flag is then
                    // cleared so later rows do not change it.
                    draggableItemAmountFlag = true;

                    if ( storeEventFormData != null )
                    {
                        UnityEngine.GameObject tObj = null;

                        bool flag = false;
                        // When the first common row is the function ProcShop wants shown first,
                        // that row is placed at key 0 above all event rows, and flag records this
                        // so the common-row loop below skips index 0.
                        if ( functionAtFrist != ProcShop.ShopFunction.none && storeFormData[0] != null && storeFormData[0].id == (int)functionAtFrist )
                        {
                            tObj = _shopScrollView.addItemWithKey( _functionItem, 0 );
                            if ( draggableItemAmountFlag )
                            {
                                draggableItemAmountFlag = false;
                                if ( tObj != null )
                                {
                                    float itemHeight = tObj.transform.FindChild( "Shop_Background" ).GetComponent<UISprite>().height;
                                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( itemHeight );
                                }
                            }

                            if ( tObj != null )
                            {
                                setFunctionItemInfo( tObj, ProcShop.Function.COMMON, storeFormData[0].id );
                            }
                            else
                            {
                                Debug.LogError( "找不到列表上的'功能物件(FunctionItem)'" );
                            }
                            flag = true;
                        }
                        // Event rows take keys 1 to Count, so key 0 is kept for the promoted
                        // common row.
                        for ( int i = 0 ; i < storeEventFormData.Count ; i++ )
                        {
                            tObj = _shopScrollView.addItemWithKey( _functionItem, i + 1 );
                            if ( draggableItemAmountFlag )
                            {
                                draggableItemAmountFlag = false;
                                if ( tObj != null )
                                {
                                    float itemHeight = tObj.transform.FindChild( "Shop_Background" ).GetComponent<UISprite>().height;
                                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( itemHeight );
                                }
                            }

                            if ( ( tObj != null ) && ( storeEventFormData[i] != null ) )
                            {
                                setFunctionItemInfo( tObj, ProcShop.Function.EVENT, storeEventFormData[i].id );
                            }
                            else
                            {
                                Debug.LogError( "找不到列表上的'功能物件(FunctionItem)'" );
                            }
                        }
                        // Start index for the common rows: 1 when row 0 has already been placed at
                        // the top, otherwise 0.
                        int i2 = 0;
                        if ( flag )
                            i2 = 1;
                        else
                            i2 = 0;
                        for ( int i = i2 ; i < storeFormData.Count ; i++ )
                        {
                            // Key trace with 2 event rows and 3 common rows. When row 0 was
                            // promoted, common[1] gets 2+1=3 and common[2] gets 4, so the keys run
                            // 0 to 4 without a gap. Otherwise common[0] gets 1+2+0=3, then 4 and
                            // 5, so key 0 is never used. A null row is skipped and leaves its key
                            // unused.
                            if ( storeFormData[i] != null )
                            {
                                //這邊是有活動的情況
                                if ( flag )
                                    tObj = _shopScrollView.addItemWithKey( _functionItem, storeEventFormData.Count + i );
                                else
                                    tObj = _shopScrollView.addItemWithKey( _functionItem, 1 + storeEventFormData.Count + i );

                                if ( draggableItemAmountFlag )
                                {
                                    draggableItemAmountFlag = false;
                                    if ( tObj != null )
                                    {
                                        float itemHeight = tObj.transform.FindChild( "Shop_Background" ).GetComponent<UISprite>().height;
                                        MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( itemHeight );
                                    }
                                }

                                if ( tObj != null )
                                {

                                    setFunctionItemInfo( tObj, ProcShop.Function.COMMON, storeFormData[i].id );
                                }
                                else
                                {
                                    Debug.LogError( "找不到列表上的'功能物件(FunctionItem)'" );
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without event data the common rows are keyed by their list index,
                        // starting at 0.
                        for ( int i = 0 ; i < storeFormData.Count ; i++ )
                        {
                            UnityEngine.GameObject tObj = _shopScrollView.addItemWithKey( _functionItem, i );
                            if ( draggableItemAmountFlag )
                            {
                                draggableItemAmountFlag = false;
                                if ( tObj != null )
                                {
                                    float itemHeight = tObj.transform.FindChild( "Shop_Background" ).GetComponent<UISprite>().height;
                                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( itemHeight );
                                }
                            }

                            if ( tObj != null )
                            {
                                setFunctionItemInfo( tObj, ProcShop.Function.COMMON, storeFormData[i].id );
                            }
                            else
                            {
                                Debug.LogError( "找不到列表上的'功能物件(FunctionItem)'" );
                            }
                        }
                    }
                    break;
                }
            case ProcShop.WindowOpenType.SHOP_BUY_RUBY_WINDOW:
                {
                    draggableItemAmountFlag = true;
                    // Each goods entry becomes one row keyed by its list index, in list order.
                    for ( int i = 0 ; i < storeGoodsList.Count ; i++ )
                    {
                        UnityEngine.GameObject tObj = _shopScrollView.addItemWithKey( _buyRubyItem, i );
                        if ( draggableItemAmountFlag )
                        {
                            draggableItemAmountFlag = false;
                            if ( tObj != null )
                            {
                                float itemHeight = tObj.transform.FindChild( "Shop_Background" ).GetComponent<UISprite>().height;
                                MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( itemHeight );
                            }
                        }

                        if ( tObj != null )
                        {
                            setBuyRubyItemInfo( tObj, storeGoodsList[i] );
                        }
                        else
                        {
                            Debug.LogError( "找不到列表上的'功能物件(FunctionItem)'" );
                        }
                    }
                    break;
                }
        }

        // Layout is recomputed with the view forced visible, and the earlier visibility is put
        // back afterwards, so a window that was hidden stays hidden after a rebuild.
        bool prev_visible = _shopScrollView.visible;
        _shopScrollView.visible = true;
        _shopScrollView.reposition();
        _shopScrollView.visible = prev_visible;
    }

    /// <summary>
    /// Instantiates a copy under the template's parent, but takes the scale, position and rotation
    /// from the parent's local transform rather than from the template's own.
    /// </summary>
    private GameObject CloneObj( GameObject baseObj )
    {
        GameObject obj = UnityEngine.Object.Instantiate( baseObj ) as GameObject;
        obj.transform.parent = baseObj.transform.parent;
        obj.transform.localScale = baseObj.transform.parent.localScale;
        obj.transform.localPosition = baseObj.transform.parent.localPosition;
        obj.transform.localRotation = baseObj.transform.parent.localRotation;

        return obj;
    }

    /// <summary>
    /// Maps a store id or event id to the bonus-time widget of its current row. setFunctionItemInfo
    /// fills them, replacing the entry when the same id is added again, and setBonusTime reads
    /// them; there is one map per id space because the two id ranges may overlap.
    /// </summary>
    private Dictionary<int, FunctionItem.BonusTimeObj> common_BonusTimeObj = new Dictionary<int, FunctionItem.BonusTimeObj>();
    private Dictionary<int, FunctionItem.BonusTimeObj> event_BonusTimeObj = new Dictionary<int, FunctionItem.BonusTimeObj>();
    /// <summary>
    /// Hides every registered bonus-time widget first, then shows only those whose id has a
    /// remaining time of zero or more in ProcShop's matching list. For example, a value of 0 shows
    /// "0" time, -1 keeps the widget hidden, and an id missing from the list stays hidden as well.
    /// </summary>
    public void setBonusTime()
    {
        foreach ( var key in common_BonusTimeObj )
        {
            key.Value.gameObj.SetActive( false);
            key.Value._bonusTxt.enabled = false;
            key.Value._light.enabled = false;
            key.Value._time.enabled = false;
        }
        foreach ( var key in event_BonusTimeObj )
        {
            key.Value.gameObj.SetActive( false );
            key.Value._bonusTxt.enabled = false;
            key.Value._light.enabled = false;
            key.Value._time.enabled = false;
        }

        foreach ( var scrollViewItem in common_BonusTimeObj )
        {
            if ( !common_BonusLastTimeList.ContainsKey( scrollViewItem.Key ) )
            {
                continue;
            }

            int lastTime = common_BonusLastTimeList[scrollViewItem.Key];
            if ( lastTime < 0 )
            {
                continue;
            }

            scrollViewItem.Value.gameObj.SetActive( true );
            scrollViewItem.Value._bonusTxt.enabled = true;
            scrollViewItem.Value._light.enabled = true;
            scrollViewItem.Value._time.enabled = true;
            // The remaining seconds are formatted by getBonusCardTime.
            scrollViewItem.Value._time.text = getBonusCardTime( lastTime );
        }
        foreach ( var scrollViewItem in event_BonusTimeObj )
        {
            if ( !event_BonusLastTimeList.ContainsKey( scrollViewItem.Key ) )
            {
                continue;
            }

            int lastTime = event_BonusLastTimeList[scrollViewItem.Key];
            if ( lastTime < 0 )
            {
                continue;
            }

            scrollViewItem.Value.gameObj.SetActive( true );
            scrollViewItem.Value._bonusTxt.enabled = true;
            scrollViewItem.Value._light.enabled = true;
            scrollViewItem.Value._time.enabled = true;
            scrollViewItem.Value._time.text = getBonusCardTime( lastTime );
        }
    }

    /// <summary>
    /// The parameter shadows the now_WindowType property, so the caller's value decides the
    /// buttons. bUseMyCard is reset to false on every call.
    /// </summary>
    public void setTitleInfo( ProcShop.WindowOpenType now_WindowType )
    {
        string stTitleString = getTitleText( now_WindowType );
        GlobalData.instance.bUseMyCard = false;
        switch ( now_WindowType )
        {
            case ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW:
                // A ShowMyCard value of 0 turns the right-hand button off; otherwise it appears
                // once the player's level reaches the threshold. For example, a threshold of 10
                // shows it at level 12 but not at level 9.
                if ( UjApplicationSetting.ShowMyCard != 0 && PlayerData.instance.level >= UjApplicationSetting.ShowMyCard )
                {
                    MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.MYCARD, _parentProc.OnSelectLeftBtn, _parentProc.OnSelectRightBtn );
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectLeftBtn, null );
                }
                break;
            case ProcShop.WindowOpenType.SHOP_BUY_RUBY_WINDOW:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectLeftBtn, null );
                break;
            case ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE:
                // While the card performance is still running, the title bar shows no buttons.
                // Afterwards a return button appears, but its handler is null while a tutorial is
                // active.
                if ( isPerformanceFinish )
                {
                    if ( PlayerData.instance.educationMgr.NowHasEducation ){
                        MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, null, null );
                    }
                    else
                    {
                        MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectLeftBtn, null );
                    }
                    
                }
                else
                {
                    MainBaseBehaviour.procMgr.ShowMainTitleBarByType( stTitleString, DefConst.TitleBtnType.NONE, DefConst.TitleBtnType.NONE, null, null );
                }
                break;
        }
    }

    /// <summary>
    /// Fills one function row. Common rows take their icon from the ProcShop row and get the key
    /// prefix "Shop"; event rows use a fixed sprite and the prefix "Active". In both cases the name
    /// comes from the design string table. The row's bonus-time widget is hidden and registered
    /// under its id for setBonusTime.
    /// </summary>
    private void setFunctionItemInfo( GameObject gameObj, ProcShop.Function function, int functionId = 0 )
    {
        gameObj.SetActive( true );
        FunctionItem fi = new FunctionItem( gameObj );

        if ( function != ProcShop.Function.EVENT )
        {
            fi._functionName.text = getFunctionName( function, functionId );
            AssignUISpriteAtlas( getFunctionIcon( function, functionId ), "Icon", fi._functionIcon, true );
            KeyDataScript kd_script = gameObj.GetComponent<KeyDataScript>();
            kd_script.stringKey = "Shop" + functionId.ToString();


            //重置bonusTime
            fi._bonusTimeObj.gameObj.SetActive( false );

            // Re-registering an existing id replaces the old widget, so setBonusTime always
            // updates the row created by the latest setPage.
            if ( common_BonusTimeObj.ContainsKey( functionId ) )
            {
                common_BonusTimeObj[functionId] = fi._bonusTimeObj;
            }
            else
            {
                common_BonusTimeObj.Add( functionId, fi._bonusTimeObj );
            }
        }
        else
        {
            fi._functionName.text = getFunctionName( function, functionId );
            AssignUISpriteAtlas( "cp001a", "Icon", fi._functionIcon, true );
            KeyDataScript kd_script = gameObj.GetComponent<KeyDataScript>();
            kd_script.stringKey = "Active" + functionId.ToString();

            //重置bonusTime
            fi._bonusTimeObj.gameObj.SetActive( false );

            if ( event_BonusTimeObj.ContainsKey( functionId ) )
            {
                event_BonusTimeObj[functionId] = fi._bonusTimeObj;
            }
            else
            {
                event_BonusTimeObj.Add( functionId, fi._bonusTimeObj );
            }

        }

        //  add effect
        UnityEngine.GameObject effectiveEventPanelObj = gameObj.transform.Find( "Shop_FunctionIcon" ).gameObject;
        // The icon child is registered with the manager as an add-on event panel, the same as for
        // buy-ruby rows.
        MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject( effectiveEventPanelObj );
    }

    /// <summary>
    /// Fills one goods row. Its amount, price, icon and the integer and string keys that
    /// OnClickEvent reads back all come from the goods entry.
    /// </summary>
    private void setBuyRubyItemInfo( GameObject gameObj, StoreGoodsData storeGoodsData )
    {
        gameObj.SetActive( true );
        BuyRubyItem bri = new BuyRubyItem( gameObj );

        Item item = ItemManager.CreateItem( (uint)storeGoodsData.itemId, (uint)storeGoodsData.itemAmount, 0, 0 );

        // For a RUBY-type item the entry's amount is shown with the item amount as a bonus. For
        // example, amount 100 with item amount 20 gives "100 + 20" inside the defaultStr0490
        // format; any other item type gives just "100".
        if ( item.type == (uint)DefConst.ItemType.RUBY )
        {
            bri._amountText.text = getRubyAmountText( storeGoodsData.amount, item.amount );
        }
        else
        {
            bri._amountText.text = getRubyAmountText( storeGoodsData.amount );
        }

        // The store's price string for the productId is preferred; when it is missing a warning is
        // logged and the local price is shown, such as "NT$30".
        if ( platformGoodsInfos.ContainsKey( storeGoodsData.productId ) )
        {
            bri._costText.text = platformGoodsInfos[storeGoodsData.productId].price;
        }
        else
        {
            Debug.LogWarning( string.Format( "platformGoodsInfos is not exist!(productId: {0})", storeGoodsData.productId ) );
            bri._costText.text = getRubyCostText( storeGoodsData.price );
        }
        AssignUISpriteAtlas( storeGoodsData.icon, "Icon", bri._buyRubyIcon, true );

        bri.gameObj.GetComponent<KeyDataScript>().key = storeGoodsData.id;
        bri.gameObj.GetComponent<KeyDataScript>().stringKey = storeGoodsData.id.ToString();

        //  add effect
        UnityEngine.GameObject effectiveEventPanelObj = gameObj.transform.Find( "Shop_BuyRubyIcon" ).gameObject;
        MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject( effectiveEventPanelObj );
    }

    /// <summary>
    /// Wraps a function row and caches its child widgets by fixed path. A missing child makes the
    /// constructor throw, because transform.Find returns null.
    /// </summary>
    public class FunctionItem
    {
        public UnityEngine.GameObject gameObj;
        public UISprite _background;
        public UISprite _functionIcon;
        public UILabel _functionName;
        public BonusTimeObj _bonusTimeObj;
        public FunctionItem( GameObject _gameObj )
        {
            gameObj = _gameObj;

            _background = gameObj.transform.Find( "Shop_Background" ).GetComponent<UISprite>();
            _functionIcon = gameObj.transform.Find( "Shop_FunctionIcon/Icon" ).GetComponent<UISprite>();
            _functionName = gameObj.transform.Find( "Shop_FunctionName/Text" ).GetComponent<UILabel>();

            UnityEngine.GameObject bonusTimeObj = gameObj.transform.Find( "Shop_FunctionTime" ).gameObject;
            _bonusTimeObj = new BonusTimeObj( bonusTimeObj );
        }

        /// <summary>
        /// Wraps the "Shop_FunctionTime" child: a label sprite, a light sprite and the time label,
        /// which setBonusTime toggles together.
        /// </summary>
        public class BonusTimeObj
        {
            public UnityEngine.GameObject gameObj;

            public UISprite _bonusTxt;
            public UISprite _light;
            public UILabel _time;

            public BonusTimeObj( GameObject _gameObj )
            {
                gameObj = _gameObj;

                _bonusTxt = gameObj.transform.Find( "BonusTxt" ).GetComponent<UISprite>();
                _light = gameObj.transform.Find( "Light" ).GetComponent<UISprite>();
                _time = gameObj.transform.Find( "Time" ).GetComponent<UILabel>();
            }
        }
    }

    /// <summary>
    /// Wraps a goods row and caches its icon, amount label and price label by fixed path; the paths
    /// must match the prefab.
    /// </summary>
    public class BuyRubyItem
    {
        public UnityEngine.GameObject gameObj;

        public UISprite _background;
        public UISprite _buyRubyIcon;
        public UILabel _amountText;
        public UILabel _costText;

        public BuyRubyItem( GameObject _gameObj )
        {
            gameObj = _gameObj;
            
            _background = gameObj.transform.Find( "Shop_Background" ).GetComponent<UISprite>();
            _buyRubyIcon = gameObj.transform.Find( "Shop_BuyRubyIcon/Icon" ).GetComponent<UISprite>();
            _amountText = gameObj.transform.Find( "Shop_BuyRubyInfo/AmountText" ).GetComponent<UILabel>();
            _costText = gameObj.transform.Find( "Shop_BuyRubyInfo/CostText" ).GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Gives a fixed string for the two list pages. For the performance page it uses the title of
    /// the now_StoreItem row whose id equals now_ItemId, looked up in the design string table; when
    /// no row matches it returns an empty string.
    /// </summary>
    private string getTitleText( ProcShop.WindowOpenType windowOpenType )
    {
        string retVal = string.Empty;
        switch ( windowOpenType )
        {
            case ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW:
                retVal = DefConst.DefString.Shop;
                break;
            case ProcShop.WindowOpenType.SHOP_BUY_RUBY_WINDOW:
                retVal = DefConst.DefString.buyGem;
                break;
            case ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE:
                foreach ( StoreItemRow row in now_StoreItem )
                {
                    if ( row.id == now_ItemId )
                    {
                        retVal = DesignTableMgr.Instance.GetOthersStrData( System.Convert.ToUInt32( row.title ) ).stringName;
                        break;
                    }
                }
                break;
        }
        return retVal;
    }
    /// <summary>
    /// Looks the row up in the design tables by id rather than in ProcShop's lists.
    /// Convert.ToUInt32 throws OverflowException for a negative id.
    /// </summary>
    private string getFunctionName( ProcShop.Function function, int functionId )
    {
        string retVal = string.Empty;
        if ( function != ProcShop.Function.EVENT )
        {
            StoreRow row = DesignTableMgr.Instance.GetStoreData( System.Convert.ToUInt32( functionId ) );
            retVal = DesignTableMgr.Instance.GetOthersStrData( System.Convert.ToUInt32( row.title ) ).stringName;
        }
        else
        {
            StoreEventRow row = DesignTableMgr.Instance.GetStoreEventData( System.Convert.ToUInt32( functionId ) );
            retVal = DesignTableMgr.Instance.GetOthersStrData( System.Convert.ToUInt32( row.title ) ).stringName;
        }
        return retVal;
    }
    /// <summary>
    /// Linear search of ProcShop's list for the first row with a matching id; it returns an empty
    /// string when none matches.
    /// </summary>
    private string getFunctionIcon( ProcShop.Function function, int functionId )
    {
        string retVal = string.Empty;
        if ( function != ProcShop.Function.EVENT )
        {
            foreach ( StoreRow row in storeFormData )
            {
                if ( row.id == functionId )
                {
                    retVal = row.icon;
                    break;
                }
            }
        }
        else
        {
            foreach ( StoreEventRow row in storeEventFormData )
            {
                if ( row.id == functionId )
                {
                    retVal = row.icon;
                    break;
                }
            }
        }
        return retVal;
    }
    /// <summary>
    /// An extraAmount of 0 means no bonus part, so 100 becomes "100" while 100 and 20 become "100 +
    /// 20", and the result is then placed into the defaultStr0490 format.
    /// </summary>
    private string getRubyAmountText( int amount, uint extraAmount = 0 )
    {
        string rubyAmountText;
        if ( extraAmount != 0 )
        {
            rubyAmountText = string.Format( "{0} + {1}", amount.ToString(), extraAmount.ToString() );

        }
        else
        {
            rubyAmountText = string.Format( "{0}", amount.ToString() );
        }

        return string.Format( DefConst.DefString.defaultStr0490, rubyAmountText );
    }
    private string getRubyCostText(double cost)
    {
        // double.ToString follows the current culture, so the decimal separator can vary by
        // device.
        return "NT$" + cost.ToString();
    }
    private string getBonusCardTime( int lastSeconds )
    {
        string retVal = GameTime.instance.SecConvertToTimeString( lastSeconds, 2 );
        return retVal;
    }

    /// <summary>
    /// Stores the callback and animates the title bar out. The performance page has no scroll view
    /// transition, so the callback runs at once; otherwise the scroll view slides out to the right
    /// and finishTransformSceneOut runs when that ends.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;

        MainBaseBehaviour.procMgr.MainTitleTransformOut();
        if ( now_WindowType == ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE )
        {
            finishTransformSceneOut();
            return;
        }

        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut( "Right", finishTransformSceneOut );
    }
    
    /// <summary>
    /// Like transformSceneOut but sliding in from the left. An active tutorial replaces any
    /// callback passed in with CheckNeedEducation; the performance page returns before that check,
    /// so its callback runs at once.
    /// </summary>
    public void transformSceneIn( FuncPtr cbFunc = null )
    {
        _callBackFunc = cbFunc;

        MainBaseBehaviour.procMgr.MainTitleTransformIn();
        if (now_WindowType == ProcShop.WindowOpenType.SHOP_GETCARD_PERFORMANCE)
        {
            finishTransformSceneIn();
            return;
        }

        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            _callBackFunc = PlayerData.instance.educationMgr.CheckNeedEducation;
        }
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn( "Left", finishTransformSceneIn);
    }

    /// <summary>
    /// The callback is copied and the field cleared before the call, so a callback that starts
    /// another transition can store a new callback without it being wiped out here.
    /// </summary>
    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            FuncPtr cb = _callBackFunc;
            _callBackFunc = null;
            
            cb();
        }
    }

    private void finishTransformSceneOut()
    {
        if ( _callBackFunc != null )
        {
            FuncPtr cb = _callBackFunc;
            _callBackFunc = null;

            cb();
        }
    }

    /// <summary>
    /// Both lock methods forward to the scroll view and throw if setShopScrollView has not run.
    /// </summary>
    public void LockInput()
    {
        _shopScrollView.LockInput();
    }

    public void UnlockInput()
    {
        _shopScrollView.UnlockInput();
    }

    /// <summary>
    /// Only "btnCaChya" is handled: the tutorial is pointed at the list item found by key "1", and
    /// CaChya runs when it is touched. Other names do nothing.
    /// </summary>
    public void SetEducationButton( string name )
    {
        switch ( name )
        {
            case "btnCaChya":
                PlayerData.instance.educationMgr.NeedToTouch( _shopScrollView.getItem("1"), CaChya);
                break;
        }
    }
    /// <summary>
    /// Acts as a tap on the function row keyed "Shop2", then asks ProcShop to arm the next tutorial
    /// button, "btnOneTry".
    /// </summary>
    public void CaChya() //新手教學咖哩
    {
        _parentProc.OnClickFunctionItem( "Shop2" );
        //下張新手教學
        _parentProc.SetEducationButton( "btnOneTry" );
    }
}
