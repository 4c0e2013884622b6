using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using EldaTor;
using static DefConst;

/// <summary>
/// Paged list of the player's cards in the shared main scroll view. A tap on a row picks the card,
/// a tap on its icon opens the card's details; a horizontal swipe turns the page. The list itself
/// is ProcCardList.cardList_.
/// </summary>
public class CardListWnd : WndBase
{
	private const int MIN_PAGE = 1;
	public delegate void FuncPtr();
	private FuncPtr _callBackFunc = null;

	private ProcCardList _parentProc = null;
	private List<PC> cardList_
	{
		get { return _parentProc.cardList_; }
		set { _parentProc.cardList_ = value; }
	}

	private GameObject _cardItem = null;
	private UIDraggableCamera _draggableCamera = null;
	private DCatScrollViewUI _CardListScrollView;
	private CardListAmountWnd _AmountWnd = null;

	public string _ChangePageOffsetDirection = string.Empty;
	public bool bTitleTransformAnimation = true;

	private int _nowPage = 0;
	private int _maxPage = 0;
	private int _numChangePage = 0;
	private bool _bDraggableItemAmountFlag = true;

	/// <summary>
	/// The sort and filter last applied, so updateCardList can rebuild the list the same way.
	/// </summary>
	private int _sortType = 0;
	private bool[] _filterNowChecked = null;

	/// <summary>
	/// Sort indices as CardFilterWnd shows them: 0 rarity, 1 level, 2 health, 3 attack, 4 time.
	/// </summary>
	private Dictionary<int, PCManager.CardListOrderType> dicSort;
	/// <summary>
	/// Filter boxes 0 to 5 are the ability codes 1 to 6; 6 and 7 are the lock and unlock toggles.
	/// </summary>
	private Dictionary<int, int> dicFilter;

	public class CardItem
	{
		public GameObject gameObj;
		public UISprite _icon;
		public UISprite _rare;
		public UILabel _level;
		public UISprite _lockIcon;
		public UISprite _inUseIcon;

		public CardItem(GameObject _gameObj)
		{
			gameObj = _gameObj;
			_icon = gameObj.transform.Find("Card_Icon/Icon").GetComponent<UISprite>();
			_rare = gameObj.transform.Find("Card_Star/Card_Text_Star").GetComponent<UISprite>();
			_level = gameObj.transform.Find("LevelText").GetComponent<UILabel>();
			_lockIcon = gameObj.transform.Find("LockIcon").GetComponent<UISprite>();
			_inUseIcon = gameObj.transform.Find("InUseIcon").GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Bottom-anchored panel showing "page n/max" and "count/limit".
	/// </summary>
	private class CardListAmountWnd : WndBase
	{
		private UILabel _cardAmount;
		private UILabel _pageAmount;

		public CardListAmountWnd(ProcBase proc)
			: base(proc)
		{
			_prefabName = "CardList_Bottom_AmountPanel";
			_anchor = UIAnchor.Side.Bottom;
			_bUIRoot = false;
			_pixelPerfect = false;
		}
		protected override void V_Create()
		{
			_cardAmount = _panelGameObj.transform.Find("Label_CardAmount/Text").gameObject.GetComponent<UILabel>();
			_pageAmount = _panelGameObj.transform.Find("Label_PageAmount/Text").gameObject.GetComponent<UILabel>();
		}

		public void setData(string pageAmountText, string cardAmountText)
		{
			_cardAmount.text = cardAmountText;
			_pageAmount.text = pageAmountText;
		}
	}

	public CardListWnd(ProcBase proc)
		: base(proc)
	{
		_anchor = UIAnchor.Side.Top;
		_prefabName = "CardList_Top";
		_parentProc = proc as ProcCardList;
		_AmountWnd = null;
	}

	protected override void V_Create()
	{
		_cardItem = _panelGameObj.transform.FindChild("CardList_Item").gameObject;
		_cardItem.SetActive(false);

		setAmountPanel();
	}

	protected override void V_Destroy()
	{
	}

	protected override void V_postVisible(bool bVisible)
	{
		_AmountWnd.visible = bVisible;
		_CardListScrollView.visible = bVisible;
		MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(bVisible);
	}

	protected override bool V_OnNguiWndEvent(aNguiEvent e)
	{
		if (MainBaseBehaviour.procMgr.IsLockInput())
			return false;

		return false;
	}

	/// <summary>
	/// The row key is the card UID. The icon carries its key on its parent row and opens the
	/// card's details; the row itself picks the card.
	/// </summary>
	private void OnClickEvent(GameObject fromGameObj)
	{
		if (fromGameObj.name.Equals("Card_Icon"))
		{
			KeyDataScript keyData = fromGameObj.transform.parent.GetComponent<KeyDataScript>();
			if (keyData == null)
				return;
			_parentProc.OnClickCardIcon(PlayerData.instance.pcMgr.GetPC(Convert.ToUInt32(keyData.key)));
		}
		else
		{
			KeyDataScript keyData = fromGameObj.GetComponent<KeyDataScript>();
			if (keyData == null)
				return;
			_parentProc.OnClickCardItem(Convert.ToUInt32(keyData.key));
		}
	}

	/// <summary>
	/// A horizontal swipe moves one page and wraps at both ends. Lists with fewer than 2 pages
	/// ignore swipes.
	/// </summary>
	private void OnDragEvent(float deltaX)
	{
		if (_maxPage < 2)
		{
			return;
		}

		_draggableCamera.enabled = false;
		if (deltaX < 0)
		{
			_ChangePageOffsetDirection = "Left";
			_numChangePage = (_nowPage == _maxPage) ? MIN_PAGE : _nowPage + 1;
		}
		else if (deltaX > 0)
		{
			_ChangePageOffsetDirection = "Right";
			_numChangePage = (_nowPage == MIN_PAGE) ? _maxPage : _nowPage - 1;
		}

		bTitleTransformAnimation = false;
		LockInput();
		MainBaseBehaviour.procMgr.LockInput();
		// Slide out, rebuild the page and slide in, then unlock input.
		transformSceneOut(switchPage);
	}

	private void switchPage()
	{
		setPageData(_numChangePage);
		transformSceneIn(afterSwitchPage);
	}

	private void afterSwitchPage()
	{
		UnlockInput();
		MainBaseBehaviour.procMgr.UnLockInput();
		_draggableCamera.enabled = true;
		bTitleTransformAnimation = true;
	}

	/// <summary>
	/// Must run before any page is built, because the list and swipes use the scroll view set here.
	/// </summary>
	public void setScrollView()
	{
		MainBaseBehaviour.procMgr.InitScrollView();
		_CardListScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI(MAX_CARD_NUMBER_IN_CARD_LIST_ONE_PAGE);
		_CardListScrollView.visible = true;
		_draggableCamera = _CardListScrollView.GetUIDraggableCamera();
		MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);
		MainBaseBehaviour.procMgr.ScrollViewOnDragEvent(OnDragEvent);
		MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(true);
	}

	protected override void V_Create_End()
	{
	}

	private void setAmountPanel()
	{
		if (_AmountWnd != null)
		{
			return;
		}
		_AmountWnd = new CardListAmountWnd(_parentProc);
		_parentProc.AddWnd("CardListAmountWnd", _AmountWnd);
	}

	/// <summary>
	/// Opens on the page the proc recorded.
	/// </summary>
	public void initSetting()
	{
		updateCardList();
		setPageData(_parentProc.recordCardListNowPage);
	}

	public void ExecSort(int sortType)
	{
		_sortType = sortType;
		_filterNowChecked = null;
		cardList_ = getSortedAndFilteredList();
	}

	/// <summary>
	/// An empty result shows the no-result message.
	/// </summary>
	public void ExecFilter(int sortType, bool[] filterNowChecked)
	{
		_sortType = sortType;
		_filterNowChecked = filterNowChecked;
		cardList_ = getSortedAndFilteredList();

		if (cardList_.Count == 0)
		{
			string[] str = new string[] { DefString.Confirm };
			MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.NoFilterResault, str, null, null, 0);
		}
	}

	/// <summary>
	/// Rebuilds the list from the player's cards with the last sort and filter, then keeps only the
	/// cards the open type may pick.
	/// </summary>
	public void updateCardList()
	{
		List<PC> sourceList = getSortedAndFilteredList();
		List<PC> workList = new List<PC>();

		switch (_parentProc.openType)
		{
		case CardListOpenType.CARD_LIST_OPEN_TYPE_EVOLUCTION:
			// Evolution materials share the main card's CardID and rarity and are not the main
			// card itself.
			foreach (PC card in sourceList)
			{
				if (card.CardID == _parentProc.param_EvoluctionMainCard.CardID
				    && card.UID != _parentProc.param_EvoluctionMainCard.UID
				    && card.nowRare == _parentProc.param_EvoluctionMainCard.nowRare)
				{
					workList.Add(card);
				}
			}
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN:
			// Skill-learn materials are other cards that have a second skill.
			foreach (PC card in sourceList)
			{
				if (card.skill02 > 0 && card.UID != _parentProc.param_SkillLearnMainCard.UID)
				{
					workList.Add(card);
				}
			}
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			// The current helper is moved to the front.
			foreach (PC card in sourceList)
			{
				if (_parentProc.param_HelperPC != null && card.UID == _parentProc.param_HelperPC.UID)
					workList.Insert(0, card);
				else
					workList.Add(card);
			}
			break;
		default:
			workList.AddRange(sourceList);
			break;
		}

		cardList_ = workList;
	}

	private List<PC> getSortedAndFilteredList()
	{
		if (dicSort == null)
		{
			dicSort = new Dictionary<int, PCManager.CardListOrderType>();
			dicSort.Add(0, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);
			dicSort.Add(1, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL);
			dicSort.Add(2, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP);
			dicSort.Add(3, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT);
			dicSort.Add(4, PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_TIME);
		}
		List<PC> sortedList = PlayerData.instance.pcMgr.getCardListByOrder(dicSort[_sortType]);

		if (_filterNowChecked == null)
			return sortedList;

		if (dicFilter == null)
		{
			dicFilter = new Dictionary<int, int>();
			for (int i = 0; i <= 5; i++)
				dicFilter.Add(i, i + 1);
		}

		// A card passing a ticked lock toggle is kept and skips the ability check; otherwise it is
		// kept when either ability code matches a ticked box. With no box ticked every card stays.
		List<PC> tmpFilterCardList = new List<PC>();
		bool bFoundFilter = false;
		foreach (PC card in sortedList)
		{
			if (_filterNowChecked[6])
			{
				bFoundFilter = true;
				if (card.isLock)
				{
					tmpFilterCardList.Add(card);
					continue;
				}
			}
			if (_filterNowChecked[7])
			{
				bFoundFilter = true;
				if (card.isLock == false)
				{
					tmpFilterCardList.Add(card);
					continue;
				}
			}
			for (int i_filter = 0; i_filter <= 5; ++i_filter)
			{
				if (_filterNowChecked[i_filter])
				{
					bFoundFilter = true;
					if (card.abilityCode01 == dicFilter[i_filter] || card.abilityCode02 == dicFilter[i_filter])
					{
						tmpFilterCardList.Add(card);
						break;
					}
				}
			}
		}

		return bFoundFilter ? tmpFilterCardList : sortedList;
	}

	/// <summary>
	/// Builds one page of MAX_CARD_NUMBER_IN_CARD_LIST_ONE_PAGE cards. A page above the last wraps
	/// to the first; the page shown is recorded on the proc.
	/// </summary>
	public void setPageData(int nowPage)
	{
		setTitleBar();
		MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
		_CardListScrollView.DestroyItem();

		int pageSize = MAX_CARD_NUMBER_IN_CARD_LIST_ONE_PAGE;
		_maxPage = (cardList_.Count + pageSize - 1) / pageSize;

		if (nowPage < MIN_PAGE || nowPage > _maxPage)
		{
			nowPage = MIN_PAGE;
		}
		_nowPage = nowPage;
		_parentProc.recordCardListNowPage = _nowPage;

		_bDraggableItemAmountFlag = true;
		for (int i = 0; i < pageSize; i++)
		{
			int realIndex = (nowPage - 1) * pageSize + i;
			if (realIndex >= cardList_.Count)
				break;

			PC card = cardList_[realIndex];
			GameObject addingItem = _CardListScrollView.addItemWithKey(_cardItem, (int)card.UID, false);
			if (_bDraggableItemAmountFlag)
			{
				_bDraggableItemAmountFlag = false;
				if (addingItem != null)
				{
					float dragAmountPerPixel = addingItem.transform.FindChild("Background").GetComponent<UISprite>().height;
					MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(dragAmountPerPixel);
				}
			}
			if (addingItem != null)
			{
				setCardItemInfo(addingItem, card);
			}
		}

		_AmountWnd.visible = true;
		_AmountWnd.setData(DefString.PageAmount + " " + _nowPage.ToString() + "/" + _maxPage.ToString(),
		                   cardList_.Count.ToString() + "/" + PlayerData.instance.cardLimit.ToString());

		bool original = _CardListScrollView.visible;
		_CardListScrollView.visible = true;
		_CardListScrollView.reposition();
		_CardListScrollView.visible = original;
	}

	/// <summary>
	/// The view list offers the lock list on the left; the picking lists go back. The right button
	/// opens the sort and filter popup.
	/// </summary>
	private void setTitleBar()
	{
		switch (_parentProc.openType)
		{
		case CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.ViewCardDetail, TitleBtnType.LOCK, TitleBtnType.SORT,
			                                                 _parentProc.OnClickLeftBtn, _parentProc.OnClickRightBtn);
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectHelpCard, TitleBtnType.RETURN, TitleBtnType.SORT,
			                                                 _parentProc.OnClickLeftBtn, _parentProc.OnClickRightBtn);
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_UPGRADE_SELECT_UPGRADE_CARD:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMainCard, TitleBtnType.RETURN, TitleBtnType.SORT,
			                                                 _parentProc.OnClickLeftBtn, _parentProc.OnClickRightBtn);
			break;
		default:
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefString.TitleSelectMaterialCard, TitleBtnType.RETURN, TitleBtnType.SORT,
			                                                 _parentProc.OnClickLeftBtn, _parentProc.OnClickRightBtn);
			break;
		}
	}

	private void setCardItemInfo(GameObject gameObj, PC dData)
	{
		gameObj.SetActive(true);
		CardItem cardItem = new CardItem(gameObj);

		cardItem._rare.spriteName = "small_red_num" + dData.nowRare.ToString();
		cardItem._level.text = DefString.LV + dData.level.ToString();
		cardItem._lockIcon.enabled = dData.isLock;
		cardItem._inUseIcon.enabled = dData.isInUse;

		// Cards with no small icon ID get the default icon.
		if (String.IsNullOrEmpty(dData.smallIconID))
			AssignUISpriteAtlas(DEFAULT_ICON_NAME, "Icon", cardItem._icon, true);
		else
			AssignUISpriteAtlas(dData.smallIconID, "Icon", cardItem._icon, true);

		GameObject iconObj = gameObj.transform.FindChild("Card_Icon").gameObject;
		MainBaseBehaviour.procMgr.SetAddonForwardEventPanelGameObject(iconObj);
	}

	/// <summary>
	/// cbFunc runs only when a direction is set; with an empty direction nothing slides.
	/// </summary>
	public void transformSceneOut(FuncPtr cbFunc = null)
	{
		// Pressing the draggable camera stops any scroll still in motion before the slide begins.
		_CardListScrollView.GetUIDraggableCamera().Press(true);
		_callBackFunc = cbFunc;
		if (bTitleTransformAnimation)
		{
			MainBaseBehaviour.procMgr.MainTitleTransformOut();
		}

		if (_ChangePageOffsetDirection != string.Empty)
		{
			MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut(_ChangePageOffsetDirection, finishTransformSceneOut);
		}
	}

	public void transformSceneIn(FuncPtr cbFunc = null)
	{
		_callBackFunc = cbFunc;
		if (bTitleTransformAnimation)
		{
			MainBaseBehaviour.procMgr.MainTitleTransformIn();
		}

		if (_ChangePageOffsetDirection != string.Empty)
		{
			MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn(_ChangePageOffsetDirection, finishTransformSceneIn);
		}
	}

	private void finishTransformSceneIn()
	{
		if (_callBackFunc != null)
		{
			FuncPtr func = _callBackFunc;
			_callBackFunc = null;
			func();
		}
	}

	private void finishTransformSceneOut()
	{
		if (_callBackFunc != null)
		{
			FuncPtr func = _callBackFunc;
			_callBackFunc = null;
			func();
		}
	}

	public void LockInput()
	{
		_CardListScrollView.LockInput();
	}

	public void UnlockInput()
	{
		_CardListScrollView.UnlockInput();
	}
}
