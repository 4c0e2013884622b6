/*
 * Fills a shared scroll list with entries of one of three kinds, sets a matching title bar, and
 * reports a tapped entry's key back to ProcConfig. setConfigScrollView fetches the scroll view and
 * registers OnClickEvent, so it has to run before setPage, visibility changes or input locking.
 * setPage records the window type that OnClickEvent later uses to pick the handler, clears the
 * list, and adds entries for keys 1 up to the count of the matching dictionary. Scene transitions
 * move the main title bar and the scroll view together and call the stored callback when the title
 * bar finishes.
 */
using System;

using UnityEngine;
using EldaTor;

public class WndConfig : WndBase
{
    private FuncPtr _callBackFunc = null;
    private ProcConfig _parentProc = null;

    /// <summary>
    /// Template row from the prefab, hidden in V_Create and passed to addItemWithKey for each row.
    /// </summary>
    GameObject _configItem = null;
    
    /// <summary>
    /// Raised at the start of each page so that only the first added row sets the scroll drag
    /// amount.
    /// </summary>
    bool draggableItemAmountFlag = false;

    /// <summary>
    /// Kind of list currently shown; written by setPage and read by OnClickEvent.
    /// </summary>
    ProcConfig.WindowType _now_WindowType;

    DCatScrollViewUI _ConfigScrollView;
    public WndConfig( ProcBase proc ) : base( proc )
	{
        _anchor = UIAnchor.Side.Top;
        _prefabName = "Config_Top";
        _parentProc = _proc as ProcConfig;
    }
    string playerUID
    {
        get
        {
            return PlayerData.instance.UID;
        }
    }
    

    protected override void V_Create()
    {
        _configItem = _panelGameObj.transform.Find("Config_Item_").gameObject;
        _configItem.SetActive( false );
    }

    protected override void V_Destroy()
	{
    }
    
    protected override void V_postVisible( bool bVisible )
    {
        _ConfigScrollView.visible = bVisible;
    }

    protected override bool V_OnNguiWndEvent( aNguiEvent e )
    {
        if ( MainBaseBehaviour.procMgr.IsLockInput() )
        {
            return false;
        }

        return false;
    }
    private void OnClickEvent( GameObject fromGameObj )
    {
        // Rows carry their dictionary key in KeyDataScript; taps on objects without one are
        // ignored.
        KeyDataScript key = fromGameObj.GetComponent<KeyDataScript>();

        if ( key == null )
        {
            return;
        }
        switch( _now_WindowType )
        {
            // The key is converted to the numeric type each ProcConfig handler takes: unsigned for
            // these two types, signed for the collection book.
            case ProcConfig.WindowType.CHOOSE:
                uint config_ID = Convert.ToUInt32( key.key );
                _parentProc.onSelectFunctionItem( config_ID );
                break;
            case ProcConfig.WindowType.BindingAccount:
                uint binding_ID = Convert.ToUInt32( key.key );
                _parentProc.onSelectBindingItem( binding_ID );
                break;
            case ProcConfig.WindowType.COLLECTIONBOOK:
                int collectionBookMagia_ID = Convert.ToInt32( key.key );
                _parentProc.onSelectCollectionBookItem( collectionBookMagia_ID );
                break;

            default:
                Debug.LogError( "好友沒有這個介面可以觸發的CLICK事件" );
                break;
        }
    }

    public void setConfigScrollView()
    {
        MainBaseBehaviour.procMgr.InitScrollView();
        // Gets the shared scroll view with argument 30 and routes its taps to OnClickEvent.
        _ConfigScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI( 30 );
        _ConfigScrollView.visible = true;
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent( new MainScrollViewWnd.CB_OnClick( OnClickEvent ) );
    }
    protected override void V_Create_End()
    {
    }
    public void setPage( ProcConfig.WindowType windowType )
    {
        _now_WindowType = windowType;
        setTitleBar( _now_WindowType );
        
        // Scrolls to the top and removes the previous rows before building the new page.
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        _ConfigScrollView.DestroyItem();

        switch( _now_WindowType )
        {
            case ProcConfig.WindowType.CHOOSE:
                // Walks keys 1 through Count. A missing key is skipped with continue, which jumps
                // to the while test. Keys above Count are never reached: keys {1,2,4} give Count
                // 3, so rows 1 and 2 appear and 4 does not. An empty dictionary runs the body once
                // with key 1, finds nothing and stops.
                int index = 0;
                int Count = 0;
                Count = _parentProc.ConfigList.Count;

                draggableItemAmountFlag = true;

                do
                {
                    index++;
                    if( !_parentProc.ConfigList.ContainsKey( index ) )
                        continue;

                    GameObject gameObj = _ConfigScrollView.addItemWithKey( _configItem, index, false );
                    // The first row's background height becomes the drag amount; if that row is
                    // null, the flag is already cleared and no amount is set for this page.
                    if( draggableItemAmountFlag )
                    {
                        draggableItemAmountFlag = false;
                        if( gameObj != null )
                        {
                            float dragAmount = gameObj.transform.FindChild( "Config_Background" ).GetComponent<UISprite>().height;
                            MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( dragAmount );
                        }
                    }
                    if( gameObj != null )
                    {
                        setConfigItemInfo( gameObj, index );
                    }
                    else
                    {
                        Debug.LogError( "找不到列表上的'選單物件(ConfigItem)'" );
                    }
                } while( index < Count );
                break;
            case ProcConfig.WindowType.BindingAccount:
                // Same walk as the CHOOSE case, over BindList.
                int index2 = 0;
                int Count2 = 0;
                Count2 = _parentProc.BindList.Count;

                draggableItemAmountFlag = true;

                do
                {
                    index2++;
                    if( !_parentProc.BindList.ContainsKey( index2 ) )
                        continue;

                    GameObject gameObj = _ConfigScrollView.addItemWithKey( _configItem, index2, false );
                    if( draggableItemAmountFlag )
                    {
                        draggableItemAmountFlag = false;
                        if( gameObj != null )
                        {
                            float dragAmount = gameObj.transform.FindChild( "Config_Background" ).GetComponent<UISprite>().height;
                            MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( dragAmount );
                        }
                    }
                    if( gameObj != null )
                    {
                        setBindingItemInfo( gameObj, index2 );
                    }
                    else
                    {
                        Debug.LogError( "找不到列表上的'選單物件(ConfigItem)'" );
                    }
                } while( index2 < Count2 );
            break;

            case ProcConfig.WindowType.COLLECTIONBOOK:
                // Same walk again, over CollectionBookList.
                int index3 = 0;
                int Count3 = 0;
                Count3 = _parentProc.CollectionBookList.Count;
                draggableItemAmountFlag = true;
                do
                {
                    index3++;
                    if( !_parentProc.CollectionBookList.ContainsKey( index3 ) )
                        continue;

                    GameObject gameObj = _ConfigScrollView.addItemWithKey( _configItem, index3, false );
                    if( draggableItemAmountFlag )
                    {
                        draggableItemAmountFlag = false;
                        if( gameObj != null )
                        {
                            float dragAmount = gameObj.transform.FindChild( "Config_Background" ).GetComponent<UISprite>().height;
                            MainBaseBehaviour.procMgr.SetScrolLViewDragAmount( dragAmount );
                        }
                    }
                    if( gameObj != null )
                    {
                        setCollectionBookItemInfo( gameObj, index3 );
                    }
                    else
                    {
                        Debug.LogError( "找不到列表上的'選單物件(ConfigItem)'" );
                    }
                } while( index3 < Count3 );
        break;

            default:
                break;
        }

        // The view is made visible only for reposition and its earlier visibility is then
        // restored, so a hidden list stays hidden.
        bool nowVisible = _ConfigScrollView.visible;
        _ConfigScrollView.visible = true;
        _ConfigScrollView.reposition();
        _ConfigScrollView.visible = nowVisible;
    }
    /// <summary>
    /// Fills a row's name and icon from ConfigList; the key must be present, which setPage checks
    /// first.
    /// </summary>
    private void setConfigItemInfo( GameObject gameObj, int index )
    {
        gameObj.SetActive( true );
        WndConfig.ConfigItem configItem = new ConfigItem( gameObj );

        configItem._nameText.text = _parentProc.ConfigList[ index ].name;
        configItem._icon.spriteName = _parentProc.ConfigList[ index ].icon;
    }
    /// <summary>
    /// Collection book rows share one fixed icon and take their name from CollectionBookList.
    /// </summary>
    private void setCollectionBookItemInfo( GameObject gameObj, int index )
    {
        gameObj.SetActive( true );
        WndConfig.ConfigItem configItem = new ConfigItem( gameObj );

        configItem._icon.spriteName = "other_collection_book_icon";
        configItem._nameText.text = _parentProc.CollectionBookList[ index ].name;
    }
    private void setBindingItemInfo( GameObject gameObj, int index )
    {
        gameObj.SetActive( true );
        WndConfig.ConfigItem bindingItem = new ConfigItem( gameObj );
        bindingItem._icon.spriteName = "other_bind_icon";

        // The row's id picks the label text; ids other than 1 and 10 get a null text and a
        // warning.
        int bindingKeyTextID = _parentProc.BindList[ index ].id;

        switch( bindingKeyTextID )
        {
            case 1:     //facebook
                bindingItem._nameText.text = DefConst.DefString.BindbyFB;
                break;
            case 10:    //會員mail
                bindingItem._nameText.text = DefConst.DefString.BindbyUJ;
                break;
            default:
                bindingItem._nameText.text = null;
                Debug.LogWarning( "The Bind Text is not exist! =>" + bindingKeyTextID );
                break;
        }
    }
    /// <summary>
    /// The parameter hides the field of the same name. Each known type loads its title from the
    /// design string table and shows a return button wired to ProcConfig.onSelectBackBtn; an
    /// unknown type logs an error and leaves the title bar as it was.
    /// </summary>
    private void setTitleBar( ProcConfig.WindowType _now_WindowType )
    {
        string titleText = string.Empty;

        switch( _now_WindowType )
        {
            case ProcConfig.WindowType.CHOOSE:

                titleText = DesignTableMgr.Instance.GetOthersStrData( 92 ).stringName;

                MainBaseBehaviour.procMgr.ShowMainTitleBarByType( titleText, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, new MainTitleWnd.CB_Btn( _parentProc.onSelectBackBtn ) );
                break;
            case ProcConfig.WindowType.BindingAccount:
                titleText = DesignTableMgr.Instance.GetOthersStrData( 246 ).stringName;

                MainBaseBehaviour.procMgr.ShowMainTitleBarByType( titleText, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, new MainTitleWnd.CB_Btn( _parentProc.onSelectBackBtn ) );
                break;
            case ProcConfig.WindowType.COLLECTIONBOOK:
                titleText = DesignTableMgr.Instance.GetOthersStrData( 244 ).stringName;

                MainBaseBehaviour.procMgr.ShowMainTitleBarByType( titleText, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, new MainTitleWnd.CB_Btn( _parentProc.onSelectBackBtn ) );
                break;
            default:
                Debug.LogError( "ProcConfig Error" );
                break;
        }
    }
    private void getConfigIconAtlas( string iconName, UISprite sprite )
    {
        AssignUISpriteAtlas( iconName, "Icon", sprite );
    }
    /// <summary>
    /// The callback is tied to the title bar's transition only; the scroll view moves out to the
    /// right with no completion hook.
    /// </summary>
    public void transformSceneOut( FuncPtr cbFunc = null )
    {
        _callBackFunc = cbFunc;

        MainBaseBehaviour.procMgr.MainTitleTransformOut( new MainTitleWnd.CB_TitleTransform( finishTransformSceneOut ) );
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut( "Right" );
    }
    /// <summary>
    /// The title bar comes in carrying the callback, and the scroll view enters from the left.
    /// </summary>
    public void transformSceneIn( FuncPtr cbFunc = null )
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformIn( new MainTitleWnd.CB_TitleTransform( finishTransformSceneIn ) );
        
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn( "Left" );
    }
    
    /// <summary>
    /// Clearing before the call lets the callback store a new one for a following transition.
    /// </summary>
    private void finishTransformSceneIn()
    {
        if ( _callBackFunc != null )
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
    public delegate void FuncPtr();

    /// <summary>
    /// Lock and unlock act only on the scroll view, so setConfigScrollView must already have run.
    /// </summary>
    public void LockInput()
    {
        _ConfigScrollView.LockInput();
    }
    public void UnlockInput()
    {
        _ConfigScrollView.UnlockInput();
    }

    /// <summary>
    /// Looks up a row's background, icon and name widgets by fixed child paths; a row missing any
    /// of them throws in the constructor.
    /// </summary>
    public class ConfigItem
    {
        public GameObject gameObj = null;

        public UISprite _background;
        public UISprite _icon;

        public UILabel _nameText;

        public ConfigItem( GameObject _gameObj )
        {
            gameObj = _gameObj;

            _background = gameObj.transform.Find( "Config_Background" ).GetComponent<UISprite>();
            _icon = gameObj.transform.Find( "Config_Icon/Icon" ).GetComponent<UISprite>();
            _nameText = gameObj.transform.Find( "Config_Name/Text" ).GetComponent<UILabel>();
        }
    }
}
