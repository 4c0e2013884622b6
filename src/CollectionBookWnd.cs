/*
 * Shows a scrollable grid of collection cards for a ProcCollectionBook, plus a nested bottom panel
 * that shows owned and total card counts. V_Create finds the scroll panel and its corner anchors,
 * sets up the ScrollList with this window as the item callback, and works out the off-screen tween
 * targets; V_Create_End then places the list, clip range and collider. setPage refills the list
 * with one item per card entry, and SetItemData and setCheckItemInfo fill each item. On a
 * horizontal swipe release, input is locked, the list slides out, the page is rebuilt, the list
 * slides back in and input is unlocked, all chained through one stored one-shot callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using EldaTor;

public class CollectionBookWnd : WndBase, IScrillListCB
{
    /// <summary>
    /// Touch states for onPress: NONE is idle, CHECK is set on press, and a release only acts when
    /// the state is MOVE.
    /// </summary>
    private const int TOUCH_STATE_NONE = 0;     // ターゲット無し
    private const int TOUCH_STATE_CHECK = 1;    // ターゲットあり
    private const int TOUCH_STATE_MOVE = 2;     // ターゲットあり

    private int touchState = TOUCH_STATE_NONE;
    private Vector3 mousePos = Vector3.zero;
    private Vector3 mouseDiff = Vector3.zero;
    /// <summary>
    /// When true, transformSceneOut sets the tween duration from the distance left to travel and
    /// keeps the current position, instead of snapping to the start position and using 0.5 seconds.
    /// </summary>
    private bool moveToSwichPage = false;

    private ProcCollectionBook _parentProc = null;
    /// <summary>
    /// One-shot callback for the running slide tween. Each transformScene call overwrites it, and
    /// the finish handlers clear it before invoking it.
    /// </summary>
    private FuncPtr _callBackFunc = null;

    private GameObject _scrollObj = null;
    private GameObject _topLeftPoint = null;
    private GameObject _bottomRightPoint = null;
    private GameObject _checkItem = null;

    private GameObject _Offset = null;
    private UIDraggableCamera _camera = null;

    /// <summary>
    /// In this file it is only ever set to "Left" or "Right": "Right" on an icon click and after a
    /// slide-in, and by the sign of the swipe on release.
    /// </summary>
    private string _ChangePageOffsetDirection = "Left";
    private DefConst.CheckListOpenType _openType = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK;
    private DefConst.CheckListSelectType _selectType = DefConst.CheckListSelectType.CHECK_LIST_SELECT_TYPE_ONLY;

    /// <summary>
    /// List position recorded in V_Create_End after the half-cell shift; slide-ins end here and
    /// slide-outs without moveToSwichPage start here.
    /// </summary>
    private Vector3 _startCheckLsitOffsetPosition = Vector3.zero;
    private Vector3 _endOffsetLeftPosition = Vector3.zero;
    private Vector3 _endOffsetRightPosition = Vector3.zero;
    /// <summary>
    /// Off-screen slide target, 1000 units right of the scroll view's x, computed in V_Create_End.
    /// </summary>
    private Vector3 _endCheckListOffsetPosition = Vector3.zero;

    /// <summary>
    /// When true, transitions also animate the main title bar. It is cleared when a swipe starts
    /// and set again in afterSwitchPage, so the title stays still while pages switch.
    /// </summary>
    private bool bTitleTransformAnimation = false;
    public static List<GameObject> checkListItemList = null;

    private List<PC> _cardList = new List<PC>();

    private Holoville.HOTween.TweenParms tweenCheckListOffset = null;

    /// <summary>
    /// Screen height over width as a two-decimal string, computed at field initialisation; for
    /// example 1920/1080 = 1.777… gives "1.78".
    /// </summary>
    string screenProportion = ((double)Screen.height / (double)Screen.width).ToString("0.00");

    #region Property

    // 톮畇桂[좔여綾句柬
    private CollectionBookWnd.aAmountWnd _AmountWnd = null;

    // 듐暠綾易暠켬
    private ScrollList _ViewCollectionWindow = null;
    
    // 륩蛟돨rightposition돨崎끝令
    public string ChangePageOffsetDirection
    {
        get { return this._ChangePageOffsetDirection; }
        set { this._ChangePageOffsetDirection = value; }
    }

    #endregion //Property

    public CollectionBookWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CollectionBook_Top";
        _anchor = UIAnchor.Side.Top;

        _bUIRoot = false;
        _pixelPerfect = false;

        // as yields null when the proc is not a ProcCollectionBook, and the methods that read
        // _parentProc would then throw.
        this._parentProc = _proc as ProcCollectionBook;
        this._AmountWnd = null;
    }

    #region [[ 접窟넋눗왯 ]]
    /// <summary>
    /// Creates the amount panel only once and registers it with the parent proc under "aAmountWnd",
    /// so later calls reuse the same window.
    /// </summary>
    private void setAmountPanel()
    {
        if (this._AmountWnd == null)
        {
            this._AmountWnd = new CollectionBookWnd.aAmountWnd(this._parentProc);
            this._parentProc.AddWnd("aAmountWnd", this._AmountWnd);
        }
    }
    #endregion

    #region [[ UI訝令 ]]

    protected override void V_Create()
    {
        // Each lookup calls .gameObject on the result of FindChild, so if a named child is missing
        // from the prefab this throws a NullReferenceException.
        _scrollObj = _panelGameObj.transform.FindChild("ScrollPanel").gameObject;
        _topLeftPoint = _scrollObj.transform.FindChild("Background_V/$2_TopLeft").gameObject;
        _bottomRightPoint = _scrollObj.transform.FindChild("Background_V/$1_BottomRight").gameObject;
        _checkItem = _scrollObj.transform.FindChild("CardBook_Item_CheckItem").gameObject;
        // The template item stays hidden; it is passed to the list in setCheckScrollView.
        _checkItem.SetActive(false);
        // Moves the corner markers to the global layout positions; V_Create_End uses the top-left
        // one to place the list and its clip area.
        _topLeftPoint.transform.localPosition = GlobalData.instance.TopLeftLocalPos;
        _bottomRightPoint.transform.localPosition = GlobalData.instance.BottomRightLocalPos;

        this._Offset = _panelGameObj.transform.Find("ScrollPanel/ScrollView").gameObject;

        // 쨌직철桿
        setCheckScrollView("CollectionBook_Root_ViewUI_V");

        // 듐暠綾榴檸
        this._endOffsetLeftPosition = new Vector3(this._Offset.transform.localPosition.x - 1000, this._Offset.transform.localPosition.y, this._Offset.transform.localPosition.z);
        // The left and right targets sit 1000 units on either side of the scroll view's current x.
        this._endOffsetRightPosition = new Vector3(this._Offset.transform.localPosition.x + 1000, this._Offset.transform.localPosition.y, this._Offset.transform.localPosition.z);
        // One TweenParms object serves both slide directions; Prop and OnComplete are set again on
        // every transition.
        this.tweenCheckListOffset = new Holoville.HOTween.TweenParms();

        // 훨蛟톮畇칵훰좔여
        this.setAmountPanel();

        // 몽앴綾暠땍屢澗뺐痰黨뒈훙景똥딧痰
        this.bTitleTransformAnimation = true;
    }

    /// <summary>
    /// The amount panel's visibility follows this window. This needs V_Create to have run, because
    /// _AmountWnd is null before then.
    /// </summary>
    protected override void V_postVisible(bool bVisible)
    {
        _AmountWnd.visible = bVisible;
    }

    /// <summary>
    /// Returns false without handling anything while global input is locked, and true otherwise.
    /// Every click plays a sound, and any clicked object name falls through to default, which needs
    /// the KeyDataScript that SetItemData attaches.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // 촥땅渴흙경워돨렷刻뗍혤惡瞳
        if (MainBaseBehaviour.procMgr.IsLockInput()) return false;
        NguiEventType type = e.eventType;
        string targetName = e.fromGameObj.name;

        if (type == NguiEventType.onClick)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            switch (targetName)
            {
                #region CollectionBook局삥思돨션쩌슥빳頓炬
                default:
                    // 愷쀼뎠품景훙륩蛟돨爛
                    this._ChangePageOffsetDirection = "Right";

                    KeyDataScript scriptItem = e.fromGameObj.GetComponent<KeyDataScript>();
                    // The key is the item's list index; for example, item 7 resolves to
                    // GetCardItem(7).cardID, which is cast to uint.
                    int keyIndex = Convert.ToInt32(scriptItem.key);


                    _parentProc.onClickIcon(e.fromGameObj, (uint)_parentProc.GetCardItem(keyIndex).cardID);
                    break;
                #endregion
            }
        }
        return true;
    }
    #endregion //UI訝令

    #region [[ 브뜀윳륩蛟쌈왯酪넋 ]]

    /// <summary>
    /// A press records the pointer position, using the mouse in the editor and the first touch on a
    /// device, and enters CHECK.
    /// </summary>
    public void onPress(bool press)
    {
        if (press)
        {
            if (Application.isEditor)
            {
                mousePos = Input.mousePosition;
            }
            else
            {
                mousePos = Input.GetTouch(0).position;
            }

            _camera.scale = Vector2.zero;

            touchState = TOUCH_STATE_CHECK;
        }
        else
        {
            // A release does nothing unless the state is MOVE.
            if (touchState != TOUCH_STATE_MOVE) return;

            // A horizontal drag of more than 5 units switches the page: mouseDiff.x = -40 gives
            // "Left", +40 gives "Right", and 3 switches nothing but still resets the state below.
            if (Math.Abs(mouseDiff.x) > 5)
            {
                this.bTitleTransformAnimation = false;

                // 桿宅넁崗榴檸껸충륩蛟flag,휭뻔꿎桿攣瞳관句륩蛟
                if (mouseDiff.x < 0)
                {
                    this._ChangePageOffsetDirection = "Left";
                }
                else
                    this._ChangePageOffsetDirection = "Right";

                // Input is locked both locally and in the proc manager before the slide-out. The
                // chain then runs switchPage, transformSceneIn and afterSwitchPage, and
                // afterSwitchPage releases both locks.
                LockInput();
                MainBaseBehaviour.procMgr.LockInput("defaultKey");
                transformSceneOut(switchPage);
            }

            mouseDiff = Vector3.zero;
            touchState = TOUCH_STATE_NONE;
        }
    }

    private void setCheckScrollView(string scrollViewPrefabName)
    {
        // The ScrollList component sits on _Offset itself, so moving the list also moves the
        // object that the slide tweens animate.
        _ViewCollectionWindow = _Offset.GetComponent<ScrollList>();
        _ViewCollectionWindow.SetCallback(this);

        _ViewCollectionWindow._scrollWidth = GlobalData.instance.ScrollViewWidth;      // 긋똥痙돨렷똑
        // Rows are the view height divided by the item height, and the scroll height is rows times
        // item height. With integer fields, an 800 height and 150-unit items give 5 rows and a 750
        // height; V_Create_End later overwrites the height with the full view height.
        _ViewCollectionWindow._itemRows = GlobalData.instance.ScrollViewHeight / _ViewCollectionWindow._itemHeight;   // 긋똥痙돨뺐좆
        _ViewCollectionWindow._scrollHeight = _ViewCollectionWindow._itemRows * _ViewCollectionWindow._itemHeight;  // 긋똥痙돨멕똑

        _ViewCollectionWindow.WndRouser(_checkItem);
    }

    protected override void V_Create_End()
    {
        // Moves the list to the top-left anchor, then shifts it by half an item so the first
        // cell's centre lands inside the corner; for example, anchor (-300, 400) with 100x120
        // items gives (-250, 340).
        _ViewCollectionWindow.gameObject.transform.localPosition = _topLeftPoint.transform.localPosition;

        float slideX = _ViewCollectionWindow._itemWidth / 2;
        float slideY = _ViewCollectionWindow._itemHeight / 2;

        float assignX = _ViewCollectionWindow.transform.localPosition.x + slideX;
        float assignY = _ViewCollectionWindow.transform.localPosition.y - slideY;


        // The scroll panel's vertical offset, taken as a positive number and subtracted from both
        // the clip centre and the collider centre.
        float distance = Math.Abs(_scrollObj.transform.localPosition.y);
        Vector3 cellPos = new Vector3(assignX, assignY, _ViewCollectionWindow.transform.localPosition.z);

        _ViewCollectionWindow.gameObject.transform.localPosition = cellPos;
        _startCheckLsitOffsetPosition = this._ViewCollectionWindow.gameObject.transform.localPosition;

        // The end position is taken from _Offset after it has been moved to cellPos, so it is 1000
        // units right of the start position.
        this._endCheckListOffsetPosition = new Vector3(this._Offset.transform.localPosition.x + 1000, this._Offset.transform.localPosition.y, this._Offset.transform.localPosition.z);

        _ViewCollectionWindow._scrollHeight = GlobalData.instance.ScrollViewHeight;   // 긋똥痙돨멕똑

        #region [[ 댕覩痰 ]]

        UIPanel panel = this._panelGameObj.GetComponent<UIPanel>();
        BoxCollider _boxCollider = this._Offset.GetComponent<BoxCollider>();

        
        // The clip range is (centre x, centre y, width, height). The centre y lies half a view
        // height below the top anchor, less the distance; for example, top 400, height 800 and
        // distance 50 give a centre y of -50.
        panel.clipRange = new Vector4( 0, this._topLeftPoint.transform.localPosition.y - GlobalData.instance.ScrollViewHeight / 2 - distance, 
            _ViewCollectionWindow._scrollWidth, GlobalData.instance.ScrollViewHeight );
        // The collider lives on the moved _Offset, so its centre negates cellPos to line up with
        // the panel. Its size copies the clip width and height, so drags register over the whole
        // visible area.
        _boxCollider.center = new Vector3(-cellPos.x, -cellPos.y - distance, 1);
        _boxCollider.size = new Vector3(panel.clipRange.z, panel.clipRange.w);

        #endregion
    }

    /// <summary>
    /// Item callback from ScrollList. KeyDataScript is added once, disabled, and its key is
    /// overwritten on every call, so it always holds the current index. StringDataScript is added
    /// and named only the first time.
    /// </summary>
    public void SetItemData(int nItemIndex, GameObject item)
    {
        ProcCollectionBook.CardItem cardItem = _parentProc.GetCardItem(nItemIndex);

        #region [[ 蹶were쌈왯 ]]
        if (item.GetComponent<KeyDataScript>() == null)
        {
            item.AddComponent<KeyDataScript>();
            item.GetComponent<KeyDataScript>().enabled = false;     // 寧땍룀暠
        }
        KeyDataScript keyData = (KeyDataScript)item.GetComponent<KeyDataScript>();
        if (keyData)
        {
            keyData.key = nItemIndex;
            keyData.stringKey = nItemIndex.ToString();
        }

        if (item.GetComponent<StringDataScript>() == null)
        {
            item.AddComponent<StringDataScript>();
            item.GetComponent<StringDataScript>().enabled = false;
            StringDataScript stringData = (StringDataScript)item.GetComponent<StringDataScript>();
            stringData.key = item.name.ToString();
        }
        #endregion //蹶were쌈왯

        if (item != null)setCheckItemInfo(item, nItemIndex);
    }
    public void OnSelectItem(int nItemIndex, GameObject item)
    {

    }

    // 訝供뗀渡족珂뒈땍屢
    public void setPage()
    {
        // Refreshes the title bar, clears the list and rebuilds it with one NewItem per
        // CardItemList entry. The amount panel receives the owned count of the current type and
        // the full card list count.
        this.setTitleInfo();

        int nowPage = 0;
        this._ViewCollectionWindow.ClearItems();

        this._AmountWnd.setData(nowPage, 0, _parentProc.CurrentTypeHaveList.Count, _parentProc.CardList.Count);

        for (int i = 0; i < _parentProc.CardItemList.Count; i++)
        {
            _ViewCollectionWindow.NewItem();
        }
    }

    public void switchPage()
    {
        // Used as the slide-out callback: the content is rebuilt while off-screen, then slid back
        // in, with afterSwitchPage as the next link.
        this.setPage();
        // 훨蛟땍屢
        this.transformSceneIn(this.afterSwitchPage);
    }

    private void afterSwitchPage()
    {
        // Releases both locks taken on swipe release and turns the title animation back on.
        UnlockInput();
        MainBaseBehaviour.procMgr.UnLockInput();

        this.bTitleTransformAnimation = true;
        
    }
    #endregion

    #region ╀콚품돨렷넋

    public int getCardUID(GameObject itemObj)
    {
        KeyDataScript keyScript = itemObj.GetComponent<KeyDataScript>();
        // Returns the key that SetItemData stored, which is the item's list index.
        return keyScript.key;
    }

    // 橙악鱗품젯쌈痰
    public class CheckItem
    {
        public GameObject gameObj = null;
        public UISprite _icon = null;
        public UISprite _icon_Fram = null;
        public UISprite _icon_Star = null;
        public UISprite _rare = null;
        /// <summary>
        /// Looks up four sprites by fixed child paths. A new wrapper is built on every
        /// setCheckItemInfo call and nothing is cached.
        /// </summary>
        public CheckItem(GameObject _gameObj)
        {
            gameObj = _gameObj;
            _icon = gameObj.transform.Find("Card_Icon/Icon").gameObject.GetComponent<UISprite>();
            _icon_Fram = gameObj.transform.Find("Card_Icon/Icon_Frame").gameObject.GetComponent<UISprite>();
            _icon_Star = gameObj.transform.Find("Card_Star/Card_Icon_Star").gameObject.GetComponent<UISprite>();
            _rare = gameObj.transform.Find("Card_Star/Card_Text_Star").gameObject.GetComponent<UISprite>();
        }
    }

    public void setCheckItemInfo(GameObject gameObj, int cardIndex)
    {
        ProcCollectionBook.CardItem cardItem = _parentProc.GetCardItem(cardIndex);
        CheckItem goCheckItem = new CheckItem(gameObj);

        #region [[ 扶뇰왯 ]]

        // 굌綠
        goCheckItem._rare.spriteName = "small_red_num1";

        // 잚멕
        string icon = DesignTableMgr.Instance.GetCardData((UInt32)cardItem.cardID).smallIcon;
        // A null icon name is replaced by an empty string before it is passed on.
        if (icon == null) icon = string.Empty;
        Main.SetIconUISprite(icon, goCheckItem._icon);

        // 흙변鑒:璃綠鑒|攣變戈
        if (cardItem.has)
        {
            setIconLight(goCheckItem);
        }
        else
        {
            setIconDark(goCheckItem);
        }

        UjAddon_ForwardEvents scriptAddon = gameObj.GetComponent<UjAddon_ForwardEvents>();
        if (scriptAddon != null)
        {
            // When the item carries the forwarding addon, it is pointed at this window's panel.
            scriptAddon.panelGameobj = _panelGameObj;
        }

        #endregion //扶뇰왯
    }

    private void setTitleInfo()
    {
        // 맨즈訝곎달
        string titleName = DesignTableMgr.Instance.GetOthersStrData(_parentProc.titleTextId).stringName;
        // The title text comes from the string table entry at the parent's titleTextId, with a
        // return button wired to the parent's onClickBack.
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(titleName, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.onClickBack);
    }

    public void setIconLight(CheckItem item)
    {
        item._icon.color = Color.white;
        item._icon_Fram.color = Color.white;
        item._icon_Star.color = Color.white;
        item._rare.color = Color.white;
    }

    public void setIconDark(CheckItem item)
    {
        item._icon.color = Color.gray;
        item._icon_Fram.color = Color.gray;
        item._icon_Star.color = Color.gray;
        item._rare.color = Color.gray;

    }

    #endregion //품돨렷넋

    #region [[ 땍굶딧痰 ]]

    public void initTransformSceneIn()
    {
        // Parks the list at the off-screen end position. This only happens after V_Create has set
        // both _Offset and the tween parameters.
        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            this._Offset.transform.localPosition = this._endCheckListOffsetPosition;
        }
    }
    #region [[ 땍굶楷俚 訝곎慤숭 ]]
    public delegate void FuncPtr();
    #endregion

    // 땍凞敲令
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        // Stores the callback, then tweens the list to the off-screen end position, which calls
        // finishTransformSceneOut when it completes.
        this._callBackFunc = cbFunc;

        if(this.bTitleTransformAnimation)
        {
            MainBaseBehaviour.procMgr.MainTitleTransformOut();
        }
        

        float tweenDuration = 0.5F;
        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            #region [[ 친駕瞳꽝箇슥빳륩蛟땍屢뗍濾景훙늠륩蛟斤口 ]]
            if (this.moveToSwichPage)
            {
                // Duration follows the distance left: with x at 400, (1000 - 400) / 2000 gives 0.3
                // seconds.
                float distance = 1000 - Math.Abs(this._Offset.transform.localPosition.x);
                tweenDuration = (distance) / (2000);
            }
            else
            {
                tweenDuration = 0.5F;
                // Without moveToSwichPage, the list first snaps back to its start position and
                // then slides out over 0.5 seconds.
                this._Offset.transform.localPosition = this._startCheckLsitOffsetPosition;
            }
            this.tweenCheckListOffset.Prop("localPosition", this._endCheckListOffsetPosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneOut));
            HOTween.To(this._Offset.transform, tweenDuration, this.tweenCheckListOffset);
            #endregion
        }
        else
        {
            // The callback stays stored and is not invoked on this path.
            UnityEngine.Debug.LogError("WndCollectionBook -> TransformSceneOut Error");
        }
        
    }

    // 땍훨蛟
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        // Snaps the list off-screen, then tweens it back to its start position over 0.5 seconds.
        this._callBackFunc = cbFunc;
        
        if(this.bTitleTransformAnimation)
        {
            MainBaseBehaviour.procMgr.MainTitleTransformIn();
        }

        if (this._Offset != null && this.tweenCheckListOffset != null)
        {
            this._Offset.transform.localPosition = this._endCheckListOffsetPosition;
            
            this.tweenCheckListOffset.Prop("localPosition", this._startCheckLsitOffsetPosition).OnComplete(new TweenDelegate.TweenCallback(this.finishTransformSceneIn));
            HOTween.To(this._Offset.transform, 0.5F, this.tweenCheckListOffset);
        }
        else
        {
            UnityEngine.Debug.LogError("WndCollectionBook -> TransformSceneIn Error");
        }
        
    }

    private void finishTransformSceneIn()
    {
        // Clears the callback before invoking it, so a callback that starts another transition can
        // store its own callback without it being wiped.
        this._ChangePageOffsetDirection = "Right";
        if (this._callBackFunc != null)
        {
            FuncPtr cb = this._callBackFunc;
            this._callBackFunc = null;
            cb();
        }
    }

    private void finishTransformSceneOut()
    {
        if (this._callBackFunc != null)
        {
            FuncPtr cb = this._callBackFunc;
            this._callBackFunc = null;
            cb();
        }
    }

    // 쏵친뗍璣볶륩蛟땍凞裂였쌈痰윱샙盧땡菉친놔풔懃敬댄艱닒땍凞敲
    public void LockInput() { }
    // 썩驕label뺐痰黨觸땍凞敲
    public void UnlockInput(){}

    #endregion //땍굶딧痰

    #region [[ 톮畇桂[좔여綾쌈왯 ]]

    /// <summary>
    /// Bottom-anchored count panel, created by setAmountPanel and shown and hidden together with
    /// the book window.
    /// </summary>
    private class aAmountWnd : WndBase
    {
        private UILabel _cardAmount = null;
        private int backgroundheight = 0;

        public aAmountWnd(ProcBase proc)
            : base(proc)
        {
            _prefabName = "CollectionBook_Top_AmountPanel";
            _anchor = UIAnchor.Side.Bottom;

            _bUIRoot = false;
            _pixelPerfect = false;
        }

        #region [[ 혤ㄵ왠齡낀똑 ]]
        public int pageHeight
        {
            // Background sprite height read in V_Create; it is 0 until then.
            get { return backgroundheight; }
        }
        #endregion

        protected override void V_Create()
        {
            _cardAmount = _panelGameObj.transform.Find("Label_CardAmount/Text").gameObject.GetComponent<UILabel>();
            backgroundheight = _panelGameObj.transform.Find("Label_CardAmount/CardAmount_Background").GetComponent<UISprite>().height;
        }

        // 愷쀼훙景뵨痰黨攣瞳땍屢
        public void setData(int nowPage, int maxPage, int haveNum, int maxNum)
        {
            // Only the owned and total counts are shown; for example, 12 and 80 give "12/80".
            _cardAmount.text = haveNum.ToString() + "/" + maxNum.ToString();
        }
    }

    #endregion //톮畇桂[좔여綾쌈왯
}
