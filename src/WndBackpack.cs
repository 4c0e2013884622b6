/*
 * Shows the top backpack window, a paged scroll list with a bottom panel for page and count text.
 * The list holds one of four kinds of content: a menu of backpack categories, all of the player's
 * equipment (for viewing or for selling), equipment filtered to one slot, or item stacks. The
 * current window type, the lists and the recorded page are not kept here; they live on the owning
 * ProcBackpack and are read and written through forwarding properties. setBackpackScrollView must
 * run before setPage, any visibility change, the lock methods or the transitions, because all of
 * them use the shared scroll view it fetches. Clicks go back to the parent proc by row key, and a
 * long press on a worn equipment row opens that character's card info. Horizontal drags flip pages
 * through a chain of slide-out, setPage and slide-in, and input stays locked until the chain ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EldaTor;

/// <summary>
/// Anchored to the top of the screen and built from the Backpack_Top prefab; its bottom amount
/// panel is a separate window registered on the same proc.
/// </summary>
public class WndBackpack : WndBase
{
	/// <summary>
	/// Lowest page number, since pages are 1-based; setPage rejects anything smaller, and drags
	/// wrap back to it.
	/// </summary>
	private const int MIN_PAGE = 1;
	/// <summary>
	/// _callBackFunc holds one pending continuation for the current slide-out or slide-in; each
	/// transition call overwrites it, and the finish handlers clear it before invoking it.
	/// </summary>
	public delegate void FuncPtr();
	private FuncPtr _callBackFunc = null;
	
	/// <summary>
	/// Owning process cast from the constructor argument; it is null when the proc is not a
	/// ProcBackpack, and every forwarding property below would then throw on access.
	/// </summary>
	private ProcBackpack _parentProc = null;
	/// <summary>
	/// These properties keep no state of their own: window type, lists, recorded page and wearing
	/// UID live on the parent proc, so assigning one here, as setPage does with the lists, changes
	/// what the proc sees too.
	/// </summary>
	private ProcBackpack.WindowType _now_WindowType 
	{
	get { return _parentProc._now_WindowType; }
	set { _parentProc._now_WindowType = value; }
	}
	private List<Item> _backpackList
	{
		get { return _parentProc._backpackList; }
		set { _parentProc._backpackList = value; }
	}
	private List<Equipment> _equipmentList
	{
		get { return _parentProc._equipmentList; }
		set { _parentProc._equipmentList = value; }
	}
	private int _recordItemNowPage
	{
		get { return _parentProc._recordItemNowPage; }
		set { _parentProc._recordItemNowPage = value; }
	}
	private int wearingEquipmentUid
	{
		get { return _parentProc.wearingEquipmentUid; }
		set { _parentProc.wearingEquipmentUid = value; }
	}
	/// <summary>
	/// Read-only here: the parent proc chooses the slot that the CHOOSE_EQUIPMENT list filters by.
	/// </summary>
	private DefConst.EquipmentPositionType nowChooseEquipmentPositionType
	{
		get { return _parentProc.nowChooseEquipmentPositionType; }
	}
	
	
	/// <summary>
	/// Hidden template rows found in V_Create; setPage hands them to addItemWithKey, and the
	/// matching set...ObjInfo method activates and fills each added row.
	/// </summary>
	private GameObject _chooseObj = null;
	private GameObject _itemObj = null;
	private GameObject _equipmentObj = null;
	/// <summary>
	/// Drag camera of the shared scroll view, set by setBackpackScrollView; OnDragEvent disables it
	/// during a page flip and afterSwitchPage enables it again.
	/// </summary>
	private UIDraggableCamera _draggableCamera = null;
	
    /// <summary>
    /// Set to "Left" or "Right" by a drag; transformSceneOut and transformSceneIn start the
    /// scroll-view slide only while it is not empty.
    /// </summary>
    public string _changePageOffsetDirection = string.Empty;
    /// <summary>
    /// Cleared during page flips so that only the list slides and the main title bar stays;
    /// afterSwitchPage sets it back.
    /// </summary>
    public bool bTitleTransformAnimation = true;
	
	/// <summary>
	/// Item picked in ITEMLIST by OnClickEvent and read later by requestUseItemObj; nothing in this
	/// window clears it when the list changes.
	/// </summary>
	public Item targetItemObj;
	/// <summary>
	/// _nowPage is the page on screen once a list page is shown, _maxPage is the page count from
	/// the last setPage, and _numChangePage is the target that a drag computes and switchPage
	/// renders.
	/// </summary>
	private int _nowPage = 0;
	private int _maxPage = 0;
	private int _numChangePage = 0;
	/// <summary>
	/// Set true at the start of each list fill so that only the first added row's background height
	/// goes to SetScrolLViewDragAmount.
	/// </summary>
	private bool _bDraggableItemAmountFlag = true;
	/// <summary>
	/// Blue is the normal amount label color, and setAmountColor switches to red at 9999 or more;
	/// yellow is the label color of the menu buttons.
	/// </summary>
	private Color	COLOR_RGB_BLUE = new Color(	0.478f,	1f,		1f	);
	private Color	COLOR_RGB_YELLOW = new Color(1f, 1f, 200 / 255f, 1f);
	public GameObject _scrollViewCamera;
	public bool OnOpenCardInfo = false;
	
	/// <summary>
	/// Shared scroll view fetched from procMgr in setBackpackScrollView; _AmountWnd is the bottom
	/// page and count panel, made once by setAmountPanel.
	/// </summary>
	private DCatScrollViewUI _BackpackScrollView;
	private BackpackAmountWnd _AmountWnd = null;

	
	
	/// <summary>
	/// Wrapper that looks up a row's child widgets by fixed path so the set...ObjInfo methods can
	/// fill them; a missing child makes the constructor throw, because GetComponent is then called
	/// on a null transform.
	/// </summary>
	public class ChooseObj
	{
		public GameObject gameObj;
		public UISprite background;
		public UILabel btnLabel;
		public UISprite decorationIcon1;
		public UISprite decorationIcon2;
		
		public ChooseObj(GameObject _gameObj)
		{
			gameObj = _gameObj;
			background = gameObj.transform.FindChild("Background").GetComponent<UISprite>();
			btnLabel = gameObj.transform.FindChild("Text").GetComponent<UILabel>();
			decorationIcon1 = gameObj.transform.FindChild("DecorationIcon1").GetComponent<UISprite>();
			decorationIcon2 = gameObj.transform.FindChild("DecorationIcon2").GetComponent<UISprite>();
		}
	}
	/// <summary>
	/// Item row parts; setItemObjInfo fills and colors the amount label.
	/// </summary>
	public class ItemObj
	{
		public GameObject gameObj;
		public UISprite icon;
		public UISprite rare;
		public UILabel itemName;
		public UILabel itemAmount;
		public UILabel description;
		
		public ItemObj(GameObject _gameObj)
		{
			gameObj = _gameObj;
			icon = gameObj.transform.FindChild("IconGrp/Icon").GetComponent<UISprite>();
			rare = gameObj.transform.FindChild("Star/Sprite").GetComponent<UISprite>();
			itemName = gameObj.transform.FindChild("NameText").GetComponent<UILabel>();
			itemAmount = gameObj.transform.FindChild("AmountText").GetComponent<UILabel>();
			description = gameObj.transform.FindChild("DescriptionText").GetComponent<UILabel>();
		}
	}
	/// <summary>
	/// Equipment row parts: two effect icon and text pairs, a level label, and a group that shows
	/// the wearing character's icon.
	/// </summary>
	public class EquipmentObj
	{
		public GameObject gameObj;
		public GameObject wearingIconGrp;
		
		public UISprite equipmentIcon;
		public UISprite wearingIcon;
		public UISprite rare;
		public UISprite infoIcon;
		public UISprite infoIcon2;
		
		public UILabel name;
		public UILabel infoText;
		public UILabel infoText2;
		public UILabel levelText;
		
		public EquipmentObj(GameObject _gameObj)
		{
			gameObj = _gameObj;
			wearingIconGrp = gameObj.transform.FindChild("WearingIconGrp").gameObject;
			equipmentIcon = gameObj.transform.FindChild("EquipmentIconGrp/Icon").GetComponent<UISprite>();
			wearingIcon = gameObj.transform.FindChild("WearingIconGrp/Icon").GetComponent<UISprite>();
			rare = gameObj.transform.FindChild("Star/Sprite").GetComponent<UISprite>();			
			infoIcon = gameObj.transform.FindChild("InfoIcon").GetComponent<UISprite>();
			infoIcon2 = gameObj.transform.FindChild("InfoIcon2").GetComponent<UISprite>();
			name = gameObj.transform.FindChild("NameText").GetComponent<UILabel>();
			infoText = gameObj.transform.FindChild("InfoText").GetComponent<UILabel>();
			infoText2 = gameObj.transform.FindChild("InfoText2").GetComponent<UILabel>();
			levelText = gameObj.transform.FindChild("EquipmentIconGrp/LevelText").GetComponent<UILabel>();
		}
	}
		
	
	/// <summary>
	/// Separate bottom-anchored window showing the page and count strings; it is registered on the
	/// proc rather than built inside this panel, so setPage and V_postVisible set its visibility
	/// explicitly.
	/// </summary>
	private class BackpackAmountWnd : WndBase
	{
        private int backgroundheight;
        /// <summary>
        /// Height of the card-amount background, read in V_Create; it stays 0 until then.
        /// </summary>
        public int pageHeight
        {
            get { return backgroundheight;}
        }
		private UILabel _cardAmount;
		private UILabel _pageAmount;
		
		public BackpackAmountWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "Backpack_Bottom_AmountPanel";		
			_anchor = UIAnchor.Side.Bottom;
			_bUIRoot = false;
			_pixelPerfect = false;			
		}
		protected override void V_Create()
		{		
			_cardAmount = _panelGameObj.transform.Find("Label_CardAmount/Text").
							gameObject.GetComponent<UILabel>();
			_pageAmount = _panelGameObj.transform.Find("Label_PageAmount/Text").
							gameObject.GetComponent<UILabel>();
            backgroundheight = _panelGameObj.transform.Find("Label_CardAmount/CardAmount_Background").GetComponent<UISprite>().height;
		}
		
		/// <summary>
		/// Needs V_Create to have run first, since that is where both labels are found.
		/// </summary>
		public void setData(string pageAmountText, string cardAmountText)
		{			
			 _cardAmount.text = cardAmountText;
			 _pageAmount.text = pageAmountText;
		}
	}


	/// <summary>
	/// Only stores configuration; child lookups wait for V_Create, and the scroll view is attached
	/// later by setBackpackScrollView.
	/// </summary>
	public WndBackpack(ProcBase proc)
		: base(proc)
	{		
   		_anchor = UIAnchor.Side.Top;	
		_prefabName = "Backpack_Top";
		_parentProc = proc as ProcBackpack;	
		_AmountWnd = null;
    }
	
	
	/// <summary>
	/// Hides the three template rows so that only their clones appear in the list, then makes the
	/// amount window if there is none yet.
	/// </summary>
	protected override void V_Create()
	{
		_chooseObj = _panelGameObj.transform.FindChild("Backpack_Choose").gameObject;
		_itemObj = _panelGameObj.transform.FindChild("Backpack_Item").gameObject;
		_equipmentObj = _panelGameObj.transform.FindChild("Backpack_Equipment").gameObject;
		
		_chooseObj.SetActive(false);
		_itemObj.SetActive(false);
		_equipmentObj.SetActive(false);
		
		
		setAmountPanel();
	}
	/// <summary>
	/// Removes any callback registered on Main under BackpackRegKey so that it does not stay
	/// registered after this window is destroyed.
	/// </summary>
	protected override void V_Destroy()
	{
		if(Main.Instance.FuContain("BackpackRegKey")) 
		{
			Main.Instance.FuUnRegCb("BackpackRegKey");
		}
	}
	
	
	// 根據目前狀態，更換使用物件的可見性
	protected override void V_postVisible(bool bVisible)
	{
		// _AmountWnd and _BackpackScrollView must both exist here; only setBackpackScrollView sets
		// the scroll view, so it has to run before any visibility change.
		_AmountWnd.visible = bVisible;
		_BackpackScrollView.visible = bVisible;
		MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(bVisible);
	}
	/// <summary>
	/// Detects a long press on an equipment row. The row key is read from the parent of the event
	/// object and must match an equipment UID that a character is wearing; otherwise nothing
	/// happens. A press schedules LongPressOpenCardInfo after 0.5 seconds, and a release or a drag
	/// cancels it, so only a still hold opens card info. The method always returns false.
	/// </summary>
	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		// While the proc manager holds an input lock, as it does during a page flip, press events
		// are ignored.
		if(MainBaseBehaviour.procMgr.IsLockInput())
		{
			return false;
		}

		KeyDataScript keyData = e.fromGameObj.transform.parent.GetComponent<KeyDataScript>();
		if(keyData == null)
		{
			return false;
		}

		// Only equipment in the list that setPage last loaded can match.
		Equipment equipment = _equipmentList.Find(x => (Int64)x.UID == keyData.key);
		if(equipment == null)
		{
			return false;
		}
		
		PC pc = PlayerData.instance.pcMgr.GetPC(equipment.WearingCardUid);
		if(pc == null)
		{
			return false;
		}
		
        if(e.eventType == NguiEventType.onDrag)
        {
            if(Main.Instance.IkContain("OpenCardInfo"))
            {
                Main.Instance.IkUnRegInvoke("OpenCardInfo");
            }
        }        
        if (e.eventType == NguiEventType.onPress)
        {
            if ((bool)e.value)
            {
                Main.Instance.IkRegInvoke(new	NetLibBehaviour.RegInvokeData("OpenCardInfo", 0.5f, LongPressOpenCardInfo, pc));
            }
            else
            {
                if (Main.Instance.IkContain("OpenCardInfo"))
                {
                    Main.Instance.IkUnRegInvoke("OpenCardInfo");
                }
            }
        }
		return false;
	}
    /// <summary>
    /// Click handler installed on the scroll view. The row key is whatever setPage passed to
    /// addItemWithKey: a menu number, an equipment UID or an item ID. Its meaning therefore depends
    /// on _now_WindowType when the click arrives. Convert.ToUInt32 throws if the key falls outside
    /// the UInt32 range.
    /// </summary>
    private void OnClickEvent(GameObject fromGameObj)
    {
        KeyDataScript keyData = fromGameObj.GetComponent<KeyDataScript>();
        if(keyData == null)
        {
            return;
        }

        switch (_now_WindowType)
        {
            case ProcBackpack.WindowType.CHOOSELIST:
                {
                    UInt32 chooseID = Convert.ToUInt32(keyData.key);
                    _parentProc.OnSelectChooseObject(chooseID);
                    break;
                }
            case ProcBackpack.WindowType.EQUIPMENTLIST:
            case ProcBackpack.WindowType.SELL_EQUIPMENT:
            case ProcBackpack.WindowType.CHOOSE_EQUIPMENT:
                {
                    UInt32 equipmentUID = Convert.ToUInt32(keyData.key);
                    _parentProc.OnSelectEquipmentObject(equipmentUID);
                    break;
                }
            // Stores the clicked item for requestUseItemObj before telling the parent proc; if
            // GetItem yields null, requestUseItemObj later shows its failure box.
            case ProcBackpack.WindowType.ITEMLIST:
                {
                    UInt32 itemID = Convert.ToUInt32(keyData.key);
                    targetItemObj = PlayerData.instance.backpackMgr.GetItem(itemID);
                    _parentProc.OnSelectItemObject();
                    break;
                }
        }
	}
    /// <summary>
    /// Flips pages with wraparound on a horizontal drag. For example, with _maxPage 3, dragging
    /// left from page 3 targets page 1 and from page 2 targets page 3, while dragging right from
    /// page 1 targets page 3. The menu list and lists of fewer than two pages never flip. The
    /// target is recorded on the parent proc, both input locks are taken, and the slide-out runs
    /// with switchPage as its continuation.
    /// </summary>
    private void OnDragEvent(float deltaX)
    {        
        if (_now_WindowType == ProcBackpack.WindowType.CHOOSELIST)
        {
            return;
        }
        if (_maxPage < 2)
        {
            return;
        }

        // Stops the camera from scrolling while the page slides; afterSwitchPage turns it back on.
        _draggableCamera.enabled = false;
        if (deltaX < 0)
        {
            _changePageOffsetDirection = "Left";
            if ((_nowPage != 0) &&  (_maxPage != 0))
            {
                if (_nowPage == _maxPage)
                {
                    _numChangePage = MIN_PAGE;
                }
                else
                {
                    _numChangePage = _nowPage + 1;
                }
            }            
        }
        else if (deltaX > 0)
        {            
            _changePageOffsetDirection = "Right";
            if ((_nowPage != 0) && (_maxPage != 0))
            {
                if (_nowPage == MIN_PAGE)
                {
                    _numChangePage = _maxPage;
                }
                else
                {
                    _numChangePage = _nowPage - 1;
                }
            }
        }

        _recordItemNowPage = _numChangePage;
        bTitleTransformAnimation = false;
        LockInput();
		MainBaseBehaviour.procMgr.LockInput();
        transformSceneOut(switchPage);
    }	
	/// <summary>
	/// Runs from the delayed invoke set up on press and first unregisters its own key. It then
	/// pushes the card info process with the checklist param type, the worn character, a
	/// one-element list holding that character, and the disable open type.
	/// </summary>
	private void LongPressOpenCardInfo(object args)
    {
        Main.Instance.IkUnRegInvoke("OpenCardInfo");

        PC pcData = args as PC;

        ArrayList pdArgs = new ArrayList 
            { DefConst.CardInfoParamType.CHECKLIST
                , pcData
                , new List<PC>(){pcData}
                , DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE
                , DefConst.CardInfoOpenWndType.CARDINFO };
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CardInfo_IconLongPress, pdArgs);
    }
	/// <summary>
	/// Continuation of the slide-out: redraws the list at the target page, then slides back in with
	/// afterSwitchPage as the next continuation.
	/// </summary>
	private void switchPage()
	{
		setPage(_numChangePage);
		transformSceneIn(afterSwitchPage);
	}
    /// <summary>
    /// Ends a page flip by releasing both input locks taken in OnDragEvent, turning the drag camera
    /// back on and allowing title animation for later transitions.
    /// </summary>
    private void afterSwitchPage()
    {
        UnlockInput();
		MainBaseBehaviour.procMgr.UnLockInput();
        _draggableCamera.enabled = true;
        bTitleTransformAnimation = true;        
    }
    /// <summary>
    /// Must run before setPage and the lock and transition methods, which all use
    /// _BackpackScrollView. It initializes the proc manager's shared scroll view, makes it visible,
    /// and routes its clicks and drags to this window.
    /// </summary>
    public void setBackpackScrollView()
    {
        MainBaseBehaviour.procMgr.InitScrollView();
        _BackpackScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI();
        _BackpackScrollView.visible = true;
        _draggableCamera = _BackpackScrollView.GetUIDraggableCamera();
        _scrollViewCamera = _draggableCamera.gameObject;        
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);
        MainBaseBehaviour.procMgr.ScrollViewOnDragEvent(OnDragEvent);
        MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(true);
    }
    protected override void V_Create_End()
    {
    }
    /// <summary>
    /// The guard keeps one amount window per backpack window even if V_Create runs again; the
    /// window is registered on the parent proc under a fixed name.
    /// </summary>
    private void setAmountPanel()
    {
        if (_AmountWnd != null)
        {
            return;
        } 
        _AmountWnd = new BackpackAmountWnd(_parentProc);
        _parentProc.AddWnd("BackpackAmountWnd", _AmountWnd);
	}
	
	
	public void backpackUpdate()
	{
		
	}
	/// <summary>
	/// Clears and refills the scroll view for the current window type, then shows the page and
	/// count text. The page count is the list size divided by 20, rounded up: 45 entries give 2
	/// with remainder 5, so 3 pages, 40 give 2, and 0 give 0. A nowPage below 1 returns after the
	/// list is cleared, before any row is added or the final reposition runs. A nowPage above the
	/// count falls back to 1.
	/// </summary>
	public void setPage(int nowPage = MIN_PAGE)
	{
		int listById = 0;
		int numAmountList = 0;
		
		int page = 0;
		string pageAmount = string.Empty;
		string cardAmount = string.Empty;
		
		Equipment equipment = null;

		setTitleBar();
        // The camera goes back to the top and all earlier rows are destroyed before refilling, so
        // every call starts from an empty list.
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        _BackpackScrollView.DestroyItem();
		switch(_now_WindowType)
		{
		// Menu rows use the category number itself as key, from 1 up to one below TYPE_MAX, and
		// OnClickEvent passes that key back as the choose ID. The amount panel is hidden because
		// this list has no pages.
		case ProcBackpack.WindowType.CHOOSELIST:
			_bDraggableItemAmountFlag = true;
			//選單列表
			for(int i = 1; i < (int)DefConst.BackpackType.TYPE_MAX; i++)
			{
				GameObject addingItem = _BackpackScrollView.addItemWithKey(_chooseObj, i, false);
				if(_bDraggableItemAmountFlag)
				{
					_bDraggableItemAmountFlag = false;
					if(addingItem != null)
					{
						float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
						MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
					}
				}
				if(addingItem != null)
				{
					setChooseObjInfo(addingItem, i);
				}
				else
				{
					Debug.LogError("找不到列表上的'選單物件(ChooseObj)'");
				}
			}
			
			_AmountWnd.visible = false;
			break;
		case ProcBackpack.WindowType.EQUIPMENTLIST:
			{
				//裝備列表
				_equipmentList = PlayerData.instance.equipmentMgr.GetEquipmentList();
				numAmountList = _equipmentList.Count / 20;
				listById = _equipmentList.Count - (numAmountList * 20);
				page = 0;
				if(listById > 0)
				{			
					page = numAmountList + 1;
				}
				else
				{
					page = numAmountList;
				}
				_maxPage = page;
	
				if(nowPage < MIN_PAGE)
				{
					return;
				}
				if(nowPage > _maxPage)
				{
					nowPage = MIN_PAGE;
				}
				_nowPage = nowPage;

				// With no equipment the page count is 0 and nowPage has already fallen back to 1,
				// so only the empty-list message is shown.
				if(_equipmentList.Count == 0)
				{
					//沒裝備
					MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_EQUIPMENT);
					_AmountWnd.visible = false;
				}
				else
				{
					equipment = null;
					_bDraggableItemAmountFlag = true;
					for(int i = 0; i < (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT; i++)
					{
						// Index into the whole list, so page p starts at (p - 1) times the page
						// limit; slots past the end of the last page are skipped. Rows are keyed
						// by UID, which is the key OnClickEvent and V_OnNguiWndEvent look up.
						int realIndex = (nowPage - 1) * (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT + i;
						if(realIndex < _equipmentList.Count)
						{
							equipment = _equipmentList[realIndex];
							GameObject addingItem = _BackpackScrollView.addItemWithKey(_equipmentObj, (int)equipment.UID, false);
							if(_bDraggableItemAmountFlag)
							{
								_bDraggableItemAmountFlag = false;
								if(addingItem != null)
								{
									float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
									MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
								}
							}
							if(addingItem != null)
							{
								setEquipmentObjInfo(addingItem, equipment);
							}
						}
					}
					_AmountWnd.visible = true;
                    pageAmount = DefConst.DefString.PageAmount + " " + _nowPage.ToString() 
                                + "/" + _maxPage.ToString();
                    cardAmount = _equipmentList.Count.ToString() + "/" + PlayerData.instance.equipmentLimit;
					_AmountWnd.setData(pageAmount, cardAmount);
				}
			}
			break;
		// Builds the same pages and rows as EQUIPMENTLIST; only the title from setTitleBar
		// differs, and clicks reach the same OnSelectEquipmentObject call.
		case ProcBackpack.WindowType.SELL_EQUIPMENT:
			{
				//售出處理列表
				_equipmentList = PlayerData.instance.equipmentMgr.GetEquipmentList();

				numAmountList = _equipmentList.Count / 20;
				listById = _equipmentList.Count - (numAmountList * 20);
				page = 0;
				if(listById > 0)
				{			
					page = numAmountList + 1;
				}
				else
				{
					page = numAmountList;
				}
				_maxPage = page;

				if(nowPage < MIN_PAGE)
				{
					return;
				}
				if(nowPage > _maxPage)
				{
					nowPage = MIN_PAGE;
				}
				_nowPage = nowPage;
				
				if(_equipmentList.Count == 0)
				{
					//沒裝備
					MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_EQUIPMENT);
					_AmountWnd.visible = false;
				}
				else
				{
					equipment = null;
					_bDraggableItemAmountFlag = true;
					for(int i = 0; i < (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT; i++)
					{
						int realIndex = (nowPage - 1) * (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT + i;
						if(realIndex < _equipmentList.Count)
						{
							equipment = _equipmentList[realIndex];
							GameObject addingItem = _BackpackScrollView.addItemWithKey(_equipmentObj, (int)equipment.UID, false);
							if(_bDraggableItemAmountFlag)
							{
								_bDraggableItemAmountFlag = false;
								if(addingItem != null)
								{
									float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
									MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
								}
							}
							if(addingItem != null)
							{
								setEquipmentObjInfo(addingItem, equipment);
							}
						}
					}
					_AmountWnd.visible = true;
                    pageAmount = DefConst.DefString.PageAmount + " " + _nowPage.ToString()
                                + "/" + _maxPage.ToString();
                    cardAmount = _equipmentList.Count.ToString() + "/" + PlayerData.instance.equipmentLimit;
					_AmountWnd.setData(pageAmount, cardAmount);
				}
			}
			break;
		// Rows are keyed by item ID, which OnClickEvent turns back into an item through
		// backpackMgr; the item cap shown comes from Item.eEleValue.ITEM_BACK_LIMIT rather than
		// from the player data.
		case ProcBackpack.WindowType.ITEMLIST:
			{
				//道具列表
				_backpackList = PlayerData.instance.backpackMgr.getBackpackList();
				numAmountList = _backpackList.Count / 20;
				listById = _backpackList.Count - (numAmountList * 20);
				page = 0;
				if(listById > 0)
				{			
					page = numAmountList + 1;
				}
				else
				{
					page = numAmountList;
				}
				_maxPage = page;

				if(nowPage < MIN_PAGE)
				{
					return;
				}
				if(nowPage > _maxPage)
				{
					nowPage = MIN_PAGE;
				}
				_nowPage = nowPage;
				
				
				if(_backpackList.Count == 0)
				{
					//沒道具
					MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_ITEM);
					_AmountWnd.visible = false;
				}
				else
				{
					Item itemData = null;
					_bDraggableItemAmountFlag = true;
					for(int i = 0; i < (int)DefConst.BackpackMax.ITEM_PAGELIMIT; i++)
					{
						int realIndex = (nowPage - 1) * (int)DefConst.BackpackMax.ITEM_PAGELIMIT + i;
						if(realIndex < _backpackList.Count)
						{
							itemData = _backpackList[realIndex];
							GameObject addingItem = _BackpackScrollView.addItemWithKey(_itemObj, (int)itemData.ID, false);
							if(_bDraggableItemAmountFlag)
							{
								_bDraggableItemAmountFlag = false;
								if(addingItem != null)
								{
									float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
									MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
								}
							}
							if(addingItem != null)
							{
								setItemObjInfo(addingItem, itemData);
							}
						}
					}
					_AmountWnd.visible = true;
                    pageAmount = DefConst.DefString.PageAmount + " " + _nowPage.ToString() 
                                + "/" + _maxPage.ToString();
                    cardAmount = _backpackList.Count.ToString() + "/" + (int)Item.eEleValue.ITEM_BACK_LIMIT;
					_AmountWnd.setData(pageAmount, cardAmount);
				}
			}
			break;
		// Keeps only equipment whose position equals the slot chosen on the parent proc and stores
		// the filtered list as the shared _equipmentList, so later UID lookups search only it. The
		// count text here is prefixed with GridAmount and compares the filtered count with the
		// player's full equipment limit.
		case ProcBackpack.WindowType.CHOOSE_EQUIPMENT:
			{
				//更換道具專用的列表
				List<Equipment> tempEquipmentList = new List<Equipment>();
				_equipmentList = new List<Equipment>();
				tempEquipmentList = PlayerData.instance.equipmentMgr.GetEquipmentList();
				
				for(int i = 0; i < tempEquipmentList.Count; i++)
				{
					if(tempEquipmentList[i].position == (int)nowChooseEquipmentPositionType)
					{
						_equipmentList.Add(tempEquipmentList[i]);
					}
				}

				numAmountList = _equipmentList.Count / 20;
				listById = _equipmentList.Count - (numAmountList * 20);
				page = 0;
				if(listById > 0)
				{			
					page = numAmountList + 1;
				}
				else
				{
					page = numAmountList;
				}
				_maxPage = page;
	
				if(nowPage < MIN_PAGE)
				{
					return;
				}
				if(nowPage > _maxPage)
				{
					nowPage = MIN_PAGE;
				}
				_nowPage = nowPage;

				if(_equipmentList.Count == 0)
				{
					//沒裝備
					MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_EQUIPMENT);
					_AmountWnd.visible = false;
				}
				else
				{
					equipment = null;
					_bDraggableItemAmountFlag = true;
					for(int i = 0; i < (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT; i++)
					{
						int realIndex = (nowPage - 1) * (int)DefConst.BackpackMax.EQUIPMENT_PAGELIMIT + i;
						if(realIndex < _equipmentList.Count)
						{
							equipment = _equipmentList[realIndex];
							GameObject addingItem = _BackpackScrollView.addItemWithKey(_equipmentObj, (int)equipment.UID, false);
							if(_bDraggableItemAmountFlag)
							{
								_bDraggableItemAmountFlag = false;
								if(addingItem != null)
								{
									float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
									MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
								}
							}
							if(addingItem != null)
							{
								setEquipmentObjInfo(addingItem, equipment);
							}
						}
					}
					_AmountWnd.visible = true;
                    pageAmount = DefConst.DefString.PageAmount + " " + _nowPage.ToString()
                                + "/" + _maxPage.ToString();
                    cardAmount = DefConst.DefString.GridAmount + " " + _equipmentList.Count.ToString() +
                                "/" + PlayerData.instance.equipmentLimit;
					_AmountWnd.setData(pageAmount, cardAmount);
				}
			}
			break;
		}

		// reposition runs with the view forced visible, then the earlier visibility is restored,
		// so this call leaves it as the caller set it.
		bool original = _BackpackScrollView.visible;
		_BackpackScrollView.visible = true;
		_BackpackScrollView.reposition();
		_BackpackScrollView.visible = original;
	}
	
	/// <summary>
	/// Each handled type shows a Return button wired to the parent proc's OnSelectBackBtn, and
	/// EQUIPMENTLIST and CHOOSE_EQUIPMENT share a title. Types not listed, such as
	/// CARD_PERFORMANCE, leave the title bar unchanged.
	/// </summary>
	private void setTitleBar()
	{
		switch(_now_WindowType)
		{
		case ProcBackpack.WindowType.CHOOSELIST:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Bag,
			                                     DefConst.TitleBtnType.RETURN, 
			                                     DefConst.TitleBtnType.NONE, 
			                                     _parentProc.OnSelectBackBtn,
			                                     null);
			break;
		case ProcBackpack.WindowType.EQUIPMENTLIST:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.EquipmentList,
			                                     DefConst.TitleBtnType.RETURN, 
			                                     DefConst.TitleBtnType.NONE, 
			                                     _parentProc.OnSelectBackBtn,
			                                     null);
			break;
		case ProcBackpack.WindowType.SELL_EQUIPMENT:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.EquipmentSell,
			                                     DefConst.TitleBtnType.RETURN, 
			                                     DefConst.TitleBtnType.NONE, 
			                                     _parentProc.OnSelectBackBtn,
			                                     null);
			break;
		case ProcBackpack.WindowType.ITEMLIST:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.ItemList,
			                                     DefConst.TitleBtnType.RETURN, 
			                                     DefConst.TitleBtnType.NONE, 
			                                     _parentProc.OnSelectBackBtn,
			                                     null);
			break;
		case ProcBackpack.WindowType.CHOOSE_EQUIPMENT:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.EquipmentList,
			                                     DefConst.TitleBtnType.RETURN, 
			                                     DefConst.TitleBtnType.NONE, 
			                                     _parentProc.OnSelectBackBtn,
			                                     null);
			break;
		}
	}
	
	/// <summary>
	/// Fills one menu row by category: label text, two decoration sprites, collider enabled so the
	/// row can be clicked, white background, and a yellow outlined label. An unknown ID only logs
	/// an error and leaves the row as cloned.
	/// </summary>
	private void setChooseObjInfo(GameObject gameObj, int chooseID)//選單物件
	{
		gameObj.SetActive(true);
		ChooseObj chooseObj = new ChooseObj(gameObj);

		switch((DefConst.BackpackType)chooseID)
		{
		case DefConst.BackpackType.EQUIPMENT_LIST:
			chooseObj.btnLabel.text = DefConst.DefString.EquipmentUse;
			chooseObj.decorationIcon1.spriteName = "crown";
			chooseObj.decorationIcon2.spriteName = "bear";
			chooseObj.gameObj.collider.enabled = true;
			UISprite equipmentBtnBackground = chooseObj.gameObj.transform.FindChild("Background").GetComponent<UISprite>();
			equipmentBtnBackground.color = Color.white;
			chooseObj.btnLabel.color = COLOR_RGB_YELLOW;
			chooseObj.btnLabel.effectStyle = UILabel.Effect.Outline;
			break;
		case DefConst.BackpackType.ITEM_LIST:
			chooseObj.btnLabel.text = DefConst.DefString.Item;
			chooseObj.decorationIcon1.spriteName = "wine";
			chooseObj.decorationIcon2.spriteName = "ribb";
			chooseObj.gameObj.collider.enabled = true;
			UISprite itemBtnBackground = chooseObj.gameObj.transform.FindChild("Background").GetComponent<UISprite>();
			itemBtnBackground.color = Color.white;
			chooseObj.btnLabel.color = COLOR_RGB_YELLOW;
			chooseObj.btnLabel.effectStyle = UILabel.Effect.Outline;
			break;
		case DefConst.BackpackType.SELL_LIST:
			chooseObj.btnLabel.text = DefConst.DefString.EquipmentSell;
			chooseObj.decorationIcon1.spriteName = "money_box";
			chooseObj.decorationIcon2.spriteName = "money";
			chooseObj.gameObj.collider.enabled = true;
			UISprite sellBtnBackground = chooseObj.gameObj.transform.FindChild("Background").GetComponent<UISprite>();
			sellBtnBackground.color = Color.white;
			chooseObj.btnLabel.color = COLOR_RGB_YELLOW;
			chooseObj.btnLabel.effectStyle = UILabel.Effect.Outline;
			break;
		default:
			Debug.LogError("沒有此編號的按鈕" + chooseID);
			break;
		}
	}
	
	/// <summary>
	/// Fills one item row and registers its icon group for forwarded events. Amounts above 9999 are
	/// shown as 9999, and the label is red from 9999 up and blue below. So 12000 and 9999 both show
	/// 9999 in red, while 9998 shows in blue.
	/// </summary>
	private void setItemObjInfo(GameObject itemObj, Item itemData)//道具物件
	{
		itemObj.SetActive(true);
		ItemObj item = new ItemObj(itemObj);

		item.icon = itemData.GetSprite(item.icon);
		item.rare.spriteName 	= "small_red_num" + itemData.rarity.ToString();
		item.itemName.text 		= itemData.name;
		item.description.text 	= itemData.description;
		item.itemAmount.text 	= itemData.amount.ToString() + DefConst.DefString.ItemUnit;
		if(itemData.amount > 9999)
		{
			item.itemAmount.text 	= "9999" + DefConst.DefString.ItemUnit;
		}
		item.itemAmount.color	= setAmountColor((int)itemData.amount);

		GameObject iconGrp = itemObj.transform.FindChild("IconGrp").gameObject;
		
		MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(iconGrp);
	}
	
	/// <summary>
	/// Fills one equipment row; UpdateEquipmentInfo also calls it to refresh a row in place. Each
	/// of the two effect slots shows a skill name with its param2 bonus when the effect type is
	/// SKILL, or a stat icon with its param1 bonus otherwise. Slot 2 appears only when its effect
	/// type is nonzero.
	/// </summary>
	private void setEquipmentObjInfo(GameObject equipmentObj, Equipment equipmentData)//裝備物件
	{
		equipmentObj.SetActive(true);
		EquipmentObj equipment = new EquipmentObj(equipmentObj);

		Main.SetIconUISprite(gDefines.GetAtlasName(equipmentData.icon), equipment.equipmentIcon);
		equipment.rare.spriteName = "small_red_num" + equipmentData.rarity.ToString();
		equipment.name.text 	= equipmentData.name.ToString();
		equipment.levelText.text 	= DefConst.DefString.LV + equipmentData.level.ToString();
		
		string spriteName = string.Empty;
		
		if(equipmentData.getEffectType(1) == (int)DefConst.EquipmentEffectType.SKILL)
		{
			SkillRow _row = DesignTableMgr.Instance.GetSkillData((UInt32)equipmentData.getEffectParam1(1));
			spriteName = "property_" + _row.icon;
            // [00ffff] is an NGUI color tag that tints the bonus after the skill name.
            equipment.infoText.text = DesignTableMgr.Instance.GetSkillStrData((UInt32)_row.id).skillName + " [00ffff]+" + equipmentData.getEffectParam2(1).ToString();
		}
		else
		{
			spriteName = DefConst.GetEquipmentIcon(equipmentData.getEffectType(1));
			equipment.infoText.text = " +" + equipmentData.getEffectParam1(1).ToString();
		}
			
		equipment.infoIcon.spriteName = spriteName;		
		
		if(equipmentData.getEffectType(2) != 0)
		{
			equipment.infoIcon2.gameObject.SetActive(true);
			equipment.infoText2.gameObject.SetActive(true);
			if(equipmentData.getEffectType(2) == (int)DefConst.EquipmentEffectType.SKILL)
			{
				SkillRow _row = DesignTableMgr.Instance.GetSkillData((UInt32)equipmentData.getEffectParam1(2));
				spriteName = "property_" + _row.icon;
				equipment.infoText2.text = DesignTableMgr.Instance.GetSkillStrData((UInt32)_row.id).skillName + " [00ffff]+" + equipmentData.getEffectParam2(2).ToString();
			}
			else
			{
				spriteName = DefConst.GetEquipmentIcon(equipmentData.getEffectType(2));
				equipment.infoText2.text = " +" + equipmentData.getEffectParam1(2).ToString();
			}
				
			equipment.infoIcon2.spriteName = spriteName;
			// Slot 2 is placed to the right of slot 1's text at the same height as slot 1. For
			// example, with infoText at x 100 and width 80, infoIcon2 goes to 210 and infoText2 to
			// 243.
			equipment.infoIcon2.transform.localPosition = new Vector3(equipment.infoText.transform.localPosition.x + equipment.infoText.width + 30.0f,
															equipment.infoIcon.transform.localPosition.y,
															equipment.infoIcon.transform.localPosition.z);
			equipment.infoText2.transform.localPosition = new Vector3(equipment.infoIcon2.transform.localPosition.x + 33.0f,
															equipment.infoText.transform.localPosition.y,
															equipment.infoText.transform.localPosition.z);
		}
		else
		{
			equipment.infoIcon2.gameObject.SetActive(false);
			equipment.infoText2.gameObject.SetActive(false);
		}
		// The wearing group is switched on in both cases; with no wearer, clearing the atlas
		// leaves its icon blank.
		if(equipmentData.WearingCardUid == 0)
		{
			equipment.wearingIconGrp.SetActive(true);
			equipment.wearingIcon.atlas = null;
		}
		else
		{
			equipment.wearingIconGrp.SetActive(true);
			
			PC pc = new PC();
			pc = PlayerData.instance.pcMgr.GetPC(equipmentData.WearingCardUid);

			// Expects a nonzero WearingCardUid to resolve to a character through GetPC.
			Main.SetIconUISprite(gDefines.GetAtlasName(pc.smallIconID), equipment.wearingIcon);
		}

		GameObject iconGrp = equipmentObj.transform.FindChild("EquipmentIconGrp").gameObject;
		MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(iconGrp);
		

		// Points the wearing group's forward-events addon, when it has one, at this window's
		// panel.
		GameObject wearIconGrp = equipmentObj.transform.FindChild("WearingIconGrp").gameObject;
		UjAddon_ForwardEvents af = wearIconGrp.GetComponent<UjAddon_ForwardEvents>();
		if (af != null)
		{
			af.panelGameobj = _panelGameObj;
		}
	}
	
	
	/// <summary>
	/// Button callback for the use-item message. On BTN1, USE_SKILL and USE_ACTION items are passed
	/// over here, a null item shows a failure box, and any other item is tested with CheckUse.
	/// Success shows the loading circle and requests one use of the item by ID, and each failure
	/// result shows its own one-button message. BTN2 does nothing.
	/// </summary>
	public void requestUseItemObj(DefConst.MsgBoxBtnID i)
	{
		string[] btntext = new string[1];
		btntext = new string[1];
		btntext[0] = DefConst.DefString.Confirm;
		switch(i)
		{
        	case DefConst.MsgBoxBtnID.BTN1:
					if(targetItemObj != null &&
						(targetItemObj.type == (int)DefConst.ItemType.USE_SKILL || 
						targetItemObj.type == (int)DefConst.ItemType.USE_ACTION))
					{
						break;
					}
					if(targetItemObj == null)
					{
						MainBaseBehaviour.procMgr.ShowMsgBox("使用失敗",
						                         string.Empty,
						                         btntext,
						                         null,
						                         null,
						                         (int)DefConst.MsgBoxLv.TOP);
						
					}
					else
					{
						DefConst.ItemCheckUse itemCheckUse = targetItemObj.CheckUse();
						switch(itemCheckUse)
						{
						case DefConst.ItemCheckUse.SUCCESS:
							MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
							NetRequest.instance.requestUseBackpackItem(targetItemObj.ID, 1);
							break;
						// This is the only failure that offers two buttons; the first goes to
						// CB_NoBagSpace.
						case DefConst.ItemCheckUse.FAIL_CARD_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardFull,
							                         string.Empty,
							                         new string[]{DefConst.DefString.AddLimit, DefConst.DefString.Confirm},
							                         CB_NoBagSpace,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						case DefConst.ItemCheckUse.FAIL_EQUIPMENT_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.EquipmentFull,
							                         string.Empty,
							                         btntext,
							                         null,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						case DefConst.ItemCheckUse.FAIL_CARD_AND_EQUIPMENT_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardOrEquipmentFull,
							                         string.Empty,
							                         btntext,
							                         null,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						case DefConst.ItemCheckUse.FAIL_AP_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.APAlreadyFull,
							                         string.Empty,
							                         btntext,
							                         null,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						case DefConst.ItemCheckUse.FAIL_AMOUNT_NOT_ENOUGH:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.ItemNotEnough,
							                         string.Empty,
							                         btntext,
							                         null,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						case DefConst.ItemCheckUse.FIAL_NOT_AVAILABLE_USE:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.ItemNotAvailableUse,
							                         string.Empty,
							                         btntext,
							                         null,
							                         null,
							                         (int)DefConst.MsgBoxLv.TOP);
							break;
						default:
							Debug.LogError("CheckItem Type Error");
							break;
						}
					}
				break;
        	case DefConst.MsgBoxBtnID.BTN2:
				
				break;
        }
	}
	
	/// <summary>
	/// BTN1 asks the server for store information; BTN2 does nothing here.
	/// </summary>
	private void CB_NoBagSpace(DefConst.MsgBoxBtnID ID = 0)
	{
		switch(ID)
		{
        	case DefConst.MsgBoxBtnID.BTN1:
				NetRequest.instance.requestLoadStoreInfo();
				break;
        	case DefConst.MsgBoxBtnID.BTN2:
				
				break;
        }
	}
	
	private void useItemObj()
	{

	}	

	//不用重新Reposition ScrollView 的情況下 只更新Equipment Icon上的穿戴圖示
	public void UpdateEquipmentInfo(Equipment selectEquipment)
	{
		// Rows are looked up by the UID as a string; when the equipment is not on the current page
		// no row is found and nothing changes.
		GameObject selectEquipmentObj = _BackpackScrollView.getItem(selectEquipment.UID.ToString());
		if(selectEquipmentObj != null)
		{
			setEquipmentObjInfo(selectEquipmentObj, selectEquipment);
		}
	}

	/// <summary>
	/// Starts the leaving transition and stores cbFunc as the continuation, and the title bar
	/// slides out only when bTitleTransformAnimation is set. In CARD_PERFORMANCE the continuation
	/// runs at once. Otherwise the scroll view slides toward _changePageOffsetDirection, and
	/// finishTransformSceneOut runs the continuation afterwards.
	/// </summary>
	public void transformSceneOut(FuncPtr cbFunc = null)
	{
		var	draggableCamera = _BackpackScrollView.GetUIDraggableCamera();
		draggableCamera.Press(true);
        _callBackFunc = cbFunc;
        if (bTitleTransformAnimation)
        {
            MainBaseBehaviour.procMgr.MainTitleTransformOut();
        }

        if (_now_WindowType == ProcBackpack.WindowType.CARD_PERFORMANCE)
        {
            finishTransformSceneOut();
            return;
        }

        if ( _changePageOffsetDirection != string.Empty )
        {
            MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut(_changePageOffsetDirection, finishTransformSceneOut);
        }
    }
    /// <summary>
    /// Entering counterpart of transformSceneOut with the same rules; during a page flip it runs
    /// from inside switchPage and replaces _callBackFunc with afterSwitchPage.
    /// </summary>
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        if (bTitleTransformAnimation)
        {
            MainBaseBehaviour.procMgr.MainTitleTransformIn();
        }

        if (_now_WindowType == ProcBackpack.WindowType.CARD_PERFORMANCE)
        {
            finishTransformSceneIn();
            return;
        }

        if ( _changePageOffsetDirection != string.Empty )
        {
            MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn(_changePageOffsetDirection, finishTransformSceneIn);
        }
    }
    /// <summary>
    /// The slot is cleared before the call because the continuation may start the next transition
    /// and store a new callback. switchPage, run from finishTransformSceneOut, calls
    /// transformSceneIn, which stores afterSwitchPage; clearing the slot after the call would erase
    /// it.
    /// </summary>
    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            FuncPtr bottomOut = _callBackFunc;
            _callBackFunc = null;
            bottomOut();
        }

    }
    /// <summary>
    /// Uses the same clear-then-call order as finishTransformSceneIn, for the same reason.
    /// </summary>
    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            FuncPtr bottomIn = _callBackFunc;
            _callBackFunc = null;
            bottomIn();
        }        
    }

    /// <summary>
    /// Locks only this scroll view; OnDragEvent pairs it with the proc manager's global lock, and
    /// afterSwitchPage releases both.
    /// </summary>
    public void LockInput()
    {
    	_BackpackScrollView.LockInput();
    }
    public void UnlockInput()
    {
    	_BackpackScrollView.UnlockInput();
    }
    /// <summary>
    /// The red threshold is 9999 or more, while setItemObjInfo trims the displayed number only
    /// above 9999.
    /// </summary>
    private Color setAmountColor(int amount)
    {
    	if(amount >= 9999)
        {
        	return Color.red;
        }
        else
        {
        	return COLOR_RGB_BLUE;
        }
    }
}
