/*
 * Lists the player's mail in pages of 20 inside a scroll view that procMgr provides, and shows
 * page and mail counts in a small panel anchored at the bottom. initSetting works out the page
 * count, then setPageData fills the view with one page of items. setPageData uses _MailViewWnd,
 * which only setScrollView assigns. A sideways drag picks the next or previous page, wrapping at
 * both ends. It locks input and starts an out transition whose callback, switchPage, loads the
 * page and starts the in transition, and afterSwitchPage then unlocks input. A fixed-update
 * callback registered as "aLoadingMailSysWnd" pulses the page arrows while the window is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using DefString = DefConst.DefString;

public class WndMailSys : WndBase
{
    private ProcMailSys _parentProc;
    private GameObject _panelBackground;
	
    /// <summary>
    /// Callback saved when a transition starts, and run once when that transition finishes.
    /// </summary>
    private FuncPtr _callBackFunc = null;
	
	/// <summary>
	/// _nowPage counts from 1, and 0 means no page has been filled. _numChangePage is the page a
	/// pending switch will load.
	/// </summary>
	private int _nowPage = 0;
	private int _maxPage = 0;
	private int _numChangePage = 0;
	
	private UISprite _leftPageArrow;
	private UISprite _rightPageArrow;
	
	private UIDraggableCamera _draggableCamera;
	
    //當前分類  和過濾積極 的記錄
    private Dictionary<int, PCManager.CardListOrderType> dicSort;
    private Dictionary<int, int> dicFilter;

    /// <summary>
    /// First page number. Moving right from it wraps to _maxPage.
    /// </summary>
    private const int MIN_PAGE = 1;

    private DCatScrollViewUI _MailViewWnd;
    private GameObject _itemObj;

    /// <summary>
    /// Created once by setAmountPanel and registered with the parent.
    /// </summary>
    private aAmountWnd _AmountWnd = null;

    /// <summary>
    /// 移動滾動視圖時是需要有動畫或只要跳到資料位置
    /// </summary>
    public string _ChangePageOffsetDirection = string.Empty;
    /// <summary>
    /// Page switches set this to false so only the list moves, not the title bar.
    /// </summary>
    public bool bTitleTransformAnimation = true;

	/// <summary>
	/// True while _arrowAlpha is falling, false while it is rising.
	/// </summary>
	private bool _pageArrowState = true;
	private float _arrowAlpha = 1f;
	private List<int> _deckUID = new List<int>();
	
    public WndMailSys(ProcBase proc) : base(proc)
    {
        _prefabName = "Mail_Top_Panel";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcMailSys;
        _AmountWnd = null;
    }

    /// <summary>
    /// The current page is stored on the parent ProcMailSys rather than in this window.
    /// </summary>
    private int RecordNowPage
    {
        get
        {
            return _parentProc.recordNowPage;
        }
        set
        {
            _parentProc.recordNowPage = value;
        }
    }

    public void setScrollView()
    {
		MainBaseBehaviour.procMgr.InitScrollView();
		_MailViewWnd = MainBaseBehaviour.procMgr.GetScrollViewUI(30);
		_MailViewWnd.visible = true;
		_draggableCamera = _MailViewWnd.GetUIDraggableCamera();
		// The scroll view forwards item clicks to OnClickEvent and drags to OnDragEvent.
		MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);
		MainBaseBehaviour.procMgr.ScrollViewOnDragEvent(OnDragEvent);
		MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(true);
    }

    protected override void V_Create_End()
    {
    }

    private void setAmountPanel()
    {
        // Guard so that repeated calls create only one amount panel.
        if (_AmountWnd != null) return;
        _AmountWnd = new aAmountWnd(_parentProc);
        _parentProc.AddWnd("aAmountWnd", _AmountWnd);
    }
		
    protected override void V_Create()
    {
        _itemObj = _panelGameObj.transform.Find("Mail_Item").gameObject;
        _itemObj.SetActive(false);
        setAmountPanel();
		
		// The arrow pulse is registered here. V_postVisible adds or removes it as visibility
		// changes, and V_Destroy removes it.
		Main.Instance.FuRegCb("aLoadingMailSysWnd", new MainBaseBehaviour.CB_FixedUpdate(MailListUpdate));
		_leftPageArrow = _panelGameObj.transform.Find("Change_Page_Arrow/Left_Arrow").gameObject.GetComponent<UISprite>();
		_rightPageArrow = _panelGameObj.transform.Find("Change_Page_Arrow/Right_Arrow").gameObject.GetComponent<UISprite>();
    }
	
	protected override void V_Destroy()
    {
		if(Main.Instance.FuContain("aLoadingMailSysWnd")) {
			Main.Instance.FuUnRegCb("aLoadingMailSysWnd");
		}
    }
	
    /// <summary>
    /// The order matters: updateMailList sets _maxPage, which setPageData then uses to limit the
    /// recorded page.
    /// </summary>
    public void initSetting()
    {
        setTitleBar();
        ExecFilter();
        updateMailList();
        setPageData(RecordNowPage);
		MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
    }

    private void setTitleBar()
    {
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(
            DefConst.DefString.Mail, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnClickLeftBtn, null);
    }

    public void ExecFilter(bool[] sortNowChecked = null , bool[] filterNowChecked = null)
    {
    }

    public void updateMailList()
    {
        // With no mail, the cat message is shown and _maxPage keeps its previous value.
        int mailAmount = PlayerData.instance.MailDatalMgr.GetMailListCount();

        if (mailAmount == 0)
        {
            MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_MAIL);
            return;
        }

        // Rounds up to whole pages. For example, 45 mails give 2 full pages with 5 left over, so 3
        // pages, while 40 mails give exactly 2.
        int fullPage = mailAmount / 20;
        int nonFillPageItem = mailAmount % 20;
        int totalPage = 0;
        if (nonFillPageItem > 0)
        {
            totalPage = fullPage + 1;
        }
        else
        {
            totalPage = fullPage;
        }
        _maxPage = totalPage;
    }

    public void focusOnCard(int cardUID)
    {
    }
	
	/// <summary>
	/// Runs every fixed update when there is more than one page. _arrowAlpha moves by 0.03 per call
	/// and changes direction once it goes above 1.5 or below 0. The sprites are clamped to the
	/// range 0 to 1, so the arrows stay fully shown while _arrowAlpha is between 1 and 1.5 and
	/// fully hidden just below 0.
	/// </summary>
	public void MailListUpdate() {
		if(_maxPage > 1) {
			if(_pageArrowState) {
				_arrowAlpha -= 0.03f;
			} else if(_pageArrowState == false) {
				_arrowAlpha += 0.03f;
			}

			_leftPageArrow.alpha = _arrowAlpha;
			_rightPageArrow.alpha = _arrowAlpha;
			
			if(_leftPageArrow.alpha >= 1 || _rightPageArrow.alpha >= 1) {
				_leftPageArrow.alpha = 1;
				_rightPageArrow.alpha = 1;
			} else if (_leftPageArrow.alpha <= 0 || _rightPageArrow.alpha <= 0) {
				_leftPageArrow.alpha = 0;
				_rightPageArrow.alpha = 0;
			}
			
			if(_arrowAlpha > 1.5f) {
				_pageArrowState = true;
			} else if (_arrowAlpha < 0f) {
				_pageArrowState = false;
			}
		}
	}
	
	public void setPageData(int nowPage = 1)
    {
		// A page one past the end is moved back to the last page. For example, page 3 becomes page
		// 2 after the mail shrinks to 2 pages.
		if (nowPage > _maxPage) nowPage--;
		_nowPage = nowPage;
		
		_MailViewWnd.DestroyItem();
		
		MailData tmpLevelData = null;
		int mailKey = 0;
		int j = 0;
		int num = PlayerData.instance.MailDatalMgr.GetMailListCount();
		bool firstAct = true;
		
		// Page 0 adds no items. Page n shows indexes (n-1)*20 to (n-1)*20+19, stopping at the mail
		// count. For example, page 3 of 45 mails shows indexes 40 to 44.
		if (nowPage != 0) {
			for (int i = 0; i < 20; ++i) {
				j = ((nowPage-1) * 20 + i);
				if (j < num) {
					mailKey = PlayerData.instance.MailDatalMgr.GetKeyByIndex(j);
					tmpLevelData = PlayerData.instance.MailDatalMgr.GetMail((uint)mailKey);
					
					// The new item is keyed by the mail's UID.
					GameObject newItem = _MailViewWnd.addItemWithKey(_itemObj, (int)tmpLevelData.UID, false);
					// Only the first item added is measured, and its background height becomes the
					// scroll drag amount.
					if(firstAct) {
						firstAct = false;
						if(newItem != null) {
							float scrollDiff = newItem.transform.FindChild("Mail_Background").GetComponent<UISprite>().height;
							MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(scrollDiff);
						}
					}
					
					setItemInfo(newItem, tmpLevelData, mailKey);
				}
			}
		}
		
		// reposition runs with the view made visible, and the earlier visibility is restored
		// afterwards, so filling a hidden list does not show it.
		bool tmpVisible = _MailViewWnd.visible;
		_MailViewWnd.visible = true;
		_MailViewWnd.reposition();
		_MailViewWnd.visible = tmpVisible;
		
        string pageAmount = DefConst.DefString.PageAmount + " " + _nowPage.ToString() + "/" + _maxPage.ToString();
        string mailAmount = string.Format(DesignTableMgr.Instance.GetOthersStrData(218).stringName , PlayerData.instance.MailDatalMgr.GetMailListCount());
        _AmountWnd.setData(pageAmount, mailAmount);

        //只有一页时隐藏翻页箭头
        if (_maxPage > 1) {
			_leftPageArrow.transform.gameObject.SetActive(true);
			_rightPageArrow.transform.gameObject.SetActive(true);
        } else {
			_leftPageArrow.transform.gameObject.SetActive(false);
			_rightPageArrow.transform.gameObject.SetActive(false);
		}
		
		MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
    }

    /// <summary>
    /// Builds a fresh MailItem wrapper for each item and fills it in. If the mail's icon leaves no
    /// sprite name, a fixed default icon is assigned.
    /// </summary>
    private void setItemInfo(GameObject gameObj, MailData mailData, int num)
    {
        gameObj.SetActive(true);
        MailItem _mailData = new MailItem(gameObj);

        _mailData._id = mailData.UID;
		_mailData._count.text = num.ToString();
        _mailData._name.text = mailData.Name;
		// Clears the label that the MailItem constructor had just set to the in-use text.
		_mailData._inUse.text = string.Empty;
		
        _mailData._title.text = mailData.Title;
		
		//显示邮件图标
		string iconStr = mailData.Icon;
        WndBase.AssignUISpriteAtlas(iconStr, "Icon", _mailData._icon);
        if (_mailData._icon.spriteName == null)
        {
            WndBase.AssignUISpriteAtlas("cp001a", "Icon", _mailData._icon);
        }
		
		_mailData._limitTime.text = _parentProc.GetLimitTimeStr(mailData.EffectiveTime);
		_mailData._itemBackground.color = UnityEngine.Color.white;
		
		GameObject _temp = gameObj.transform.Find("Mail_Icon").gameObject;
		// The icon child is handed to procMgr for its forwarded-event handling.
		MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(_temp);
    }

    /// <summary>
    /// Finds one list item's child widgets by path, and hides the lock sprite and count label.
    /// </summary>
    public class MailItem
    {
        public GameObject gameObj;
        public uint _id;
        public UISprite _icon;
        public UISprite _Lock;
        public UILabel _name;
        public UILabel _count;
        public UILabel _title;
        public UILabel _inUse;
		public UILabel _limitTime;
		public UISprite _itemBackground;

        public MailItem(GameObject _gameObj)
        {
            gameObj = _gameObj;

            _icon = gameObj.transform.Find("Mail_Icon/Icon").gameObject.GetComponent<UISprite>();
            _Lock = gameObj.transform.Find("Mail_Sprite_Lock").gameObject.GetComponent<UISprite>();

            _name = gameObj.transform.Find("Mail_Text_Name").gameObject.GetComponent<UILabel>();
            _count = gameObj.transform.Find("Mail_Text_Star").gameObject.GetComponent<UILabel>();
            _title = gameObj.transform.Find("Mail_Text_Title").gameObject.GetComponent<UILabel>();
            _inUse = gameObj.transform.Find("Mail_Text_Read").gameObject.GetComponent<UILabel>();
			
			_inUse.text = DefString.InUse;
			
			_limitTime = gameObj.transform.Find("Mail_Annex/Mail_Text_Time").gameObject.GetComponent<UILabel>();
			
			_itemBackground = gameObj.transform.Find("Mail_Background").gameObject.GetComponent<UISprite>();
			
			_Lock.enabled = false;
			_count.enabled = false;
        }
    }

    /// <summary>
    /// Bottom-anchored panel that shows the page text and mail-count text. pageHeight returns the
    /// page background's height, read in V_Create.
    /// </summary>
    private class aAmountWnd : WndBase
    {
        private int backgroundheight;
        public int pageHeight
        {
            get
            {
                return backgroundheight;
            }
        }

        private UILabel _pageAmount;
        private UILabel _mailAmount;

        public aAmountWnd(ProcBase proc) : base(proc)
        {
            _prefabName = "Mail_Top_AmountPanel";
            _anchor = UIAnchor.Side.Bottom;
            _bUIRoot = false;
            _pixelPerfect = false;
        }

        protected override void V_Create()
        {
            _pageAmount = _panelGameObj.transform.Find("Label_PageAmount/Text").gameObject.GetComponent<UILabel>();
            _mailAmount = _panelGameObj.transform.Find("Label_MailAmount/Text").gameObject.GetComponent<UILabel>();

            backgroundheight = _panelGameObj.transform.Find("Label_PageAmount/PageAmount_Background").GetComponent<UISprite>().height;
        }

        public void setData(string pageAmountText, string mailAmountText)
        {
            _pageAmount.text = pageAmountText;
            _mailAmount.text = mailAmountText;
        }
    }

    public delegate void FuncPtr();

    /// <summary>
    /// Stores cbFunc, which finishTransformSceneOut will run after the scroll animation.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        if (bTitleTransformAnimation) MainBaseBehaviour.procMgr.MainTitleTransformOut(null);
        if (_ChangePageOffsetDirection != string.Empty) MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut(_ChangePageOffsetDirection, finishTransformSceneOut);
    }

    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        if (bTitleTransformAnimation) MainBaseBehaviour.procMgr.MainTitleTransformIn(null);
        if (_ChangePageOffsetDirection != string.Empty) MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn(_ChangePageOffsetDirection, finishTransformSceneIn);
    }

    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            // The field is cleared before the callback runs because switchPage starts
            // transformSceneIn, which stores a new callback. Clearing afterwards would discard it.
            FuncPtr callBackFunc = _callBackFunc;
            _callBackFunc = null;
            callBackFunc();
        }
    }

    private void finishTransformSceneOut()
    {
        //trigger下一個動作
        if (_callBackFunc != null)
        {
            FuncPtr callBackFunc = _callBackFunc;
            _callBackFunc = null;
            callBackFunc();
        }
    }

    /// <summary>
    /// Recomputes the page count and acts only when it has shrunk. It then moves one page back,
    /// wrapping from page 1 to the last page, with a right-side transition. For example, with 41
    /// mails on page 3, dropping to 40 mails makes 2 pages and moves to page 2. If the count falls
    /// to zero, the target page is left as it was.
    /// </summary>
    public void ResetWnd()
    {
        int cardAmount = PlayerData.instance.MailDatalMgr.GetMailListCount();
        int fullPage = cardAmount / 20;
        int nonFillPageItem = cardAmount % 20;
        int totalPage = 0;
        if (nonFillPageItem > 0)
        {
            totalPage = fullPage + 1;
        }
        else
        {
            totalPage = fullPage;
        }

        bool haveNext = false;
        if (_maxPage > totalPage)
        {
            haveNext = true;
        }

        if (haveNext)
        {
            _maxPage = totalPage;
            _draggableCamera.enabled = false;
            _ChangePageOffsetDirection = "Right";
            if ((_nowPage != 0) && (_maxPage != 0) )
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
            RecordNowPage = _numChangePage;
            bTitleTransformAnimation = false;
            LockInput();
            MainBaseBehaviour.procMgr.LockInput("defaultKey");
            transformSceneOut(switchPage);
        }
    }
	
    protected override void V_postVisible(bool bVisible)
    {
		// The arrow pulse runs only while the window is visible. The amount panel, scroll view and
		// dragging follow the same visibility.
		if(bVisible) {
			if(!Main.Instance.FuContain("aLoadingMailSysWnd")) {
				Main.Instance.FuRegCb("aLoadingMailSysWnd", new MainBaseBehaviour.CB_FixedUpdate(MailListUpdate));
			}
		} else {
			if(Main.Instance.FuContain("aLoadingMailSysWnd")) {
				Main.Instance.FuUnRegCb("aLoadingMailSysWnd");
			}
		}
		
		_AmountWnd.visible = bVisible;
		_MailViewWnd.visible = bVisible;
		MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(bVisible);
    }
	
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput()) return false;
		return false;
    }
	
	private void OnClickEvent(GameObject fromGameObj) {
		// Only objects whose name contains "A_Item" count as mail clicks. Their stored key is
		// converted to an int and passed to the parent.
		if(fromGameObj.name.Contains("A_Item")) {
			KeyDataScript tmpKD = fromGameObj.GetComponent<KeyDataScript>();
			_parentProc.OnClickMail( System.Convert.ToInt32(tmpKD.key) );
		}
    }
	
	/// <summary>
	/// Drags are ignored with fewer than two pages. A negative deltaX goes to the next page and
	/// wraps from the last page to 1, and a positive one goes to the previous page and wraps from 1
	/// to the last. For example, dragging left on page 3 of 3 loads page 1. Dragging the camera is
	/// switched off until afterSwitchPage.
	/// </summary>
	private void OnDragEvent(float deltaX) {
		if(_maxPage < 2) return;
		
		_draggableCamera.enabled = false;
        if (deltaX < 0)
        {
            _ChangePageOffsetDirection = "Left";
            if ((_nowPage != 0) && (_maxPage != 0) )
            {
                if (_nowPage == _maxPage)
                {
                    _numChangePage = 1;
                }
                else
                {
                    _numChangePage = _nowPage + 1;
                }
            }
        }
        else if (deltaX > 0)
        {
            _ChangePageOffsetDirection = "Right";
            if ((_nowPage != 0) && (_maxPage != 0) )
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
        RecordNowPage = _numChangePage;
        bTitleTransformAnimation = false;
        LockInput();
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        transformSceneOut(switchPage);
	}
	
    /// <summary>
    /// Runs as the out-transition callback. It loads the target page, then starts the in
    /// transition.
    /// </summary>
    private void switchPage()
    {
        setPageData(_numChangePage);
        transformSceneIn(afterSwitchPage);
    }

    /// <summary>
    /// Undoes the input locks and the camera disable set before the page switch.
    /// </summary>
    private void afterSwitchPage()
    {
        UnlockInput();
        MainBaseBehaviour.procMgr.UnLockInput();
        _draggableCamera.enabled = true;
    }

    public void LockInput()
    {
        _MailViewWnd.LockInput();
    }

    public void UnlockInput()
    {
        _MailViewWnd.UnlockInput();
    }
}
