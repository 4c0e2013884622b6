/*
 * Draws the friend screens: a menu, the friend list, a search-by-UID form, the invitation list and
 * the battle-partner list. It puts them into one shared scroll view plus a bottom amount panel,
 * and hands every click to the owning ProcFriend. setPage is the entry point: it records the
 * window type, sets the title bar, clears the scroll view and fills it with copies of hidden
 * templates, each filled by a set…Info method through a small holder class that finds child nodes
 * by path. The lists live on ProcFriend and are reached through pass-through properties, so the
 * sort methods change what the next setPage draws. V_Create and setFriendScrollView must both run
 * before setPage or any visibility change, because those use the templates, the amount panel and
 * the scroll view. Transitions slide the title bar and either the scroll view or the search panel,
 * then run a stored callback once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 與好友相關之所有介面繪製
/// </summary>
public partial class WndFriend : WndBase
{
	
	
	#region Change_mode(繪圖專用)

	/// <summary>
	/// Signature of the callbacks that transformSceneIn and transformSceneOut store and run once
	/// the title bar animation ends.
	/// </summary>
	public delegate void FuncPtr ();
	
	/// <summary>
	/// Callback waiting for the current transition; finishTransformSceneIn and
	/// finishTransformSceneOut clear it before calling it.
	/// </summary>
	private FuncPtr _callBackFunc = null;
	
	/// <summary>
	/// The base proc cast with `as`, so it is null when the proc is not a ProcFriend; every list
	/// property and click handler goes through it.
	/// </summary>
	private ProcFriend _parentProc = null;
	
	#endregion
	
	
	
	/// <summary>
	/// Sets the prefab name and top anchor the base window uses to build the panel. It also caches
	/// the typed proc that the properties and click handlers use.
	/// </summary>
	public WndFriend(ProcBase proc) : base(proc)
	{
		_anchor = UIAnchor.Side.Top;
		_prefabName = "Friend_Top";
		
		_parentProc = _proc as ProcFriend;
	}
	
	
	#region 宣告繪圖物件
	
	//GameObject
	GameObject _chooseItem = null; 
	/// <summary>
	/// Item templates found in V_Create and hidden there; setPage copies them into the scroll view
	/// with addItemWithKey.
	/// </summary>
	GameObject _friendItem = null; 
	GameObject _inviteItem = null; 
	GameObject _fightFriendItem = null;
	GameObject _findFriendItem = null; 
	/// <summary>
	/// The search button and UID input, both children of _findFriendItem; the click handler
	/// recognises the button by its name "FindFriend_Btn".
	/// </summary>
	GameObject _findFriendBtn = null;
	GameObject _findFriendInput = null; 
	/// <summary>
	/// Label under the UID input; its text is the UID sent when the search button is clicked, and
	/// it is cleared together with the UIInput value.
	/// </summary>
	UILabel _inputLabel = null; 
	
	//ScrollView
	DCatScrollViewUI _FriendScrollView = null;
	/// <summary>
	/// Bottom panel, created and registered with the proc in setAmountPanel; setPage switches its
	/// groups on and off per window type.
	/// </summary>
	AmountWnd _AmountWnd = null;
	
	//Position
	Vector3 _startFindFriendItemPosition = Vector3.zero;
	/// <summary>
	/// The search panel's prefab position and a point 1000 units further along x; transitions tween
	/// between the two.
	/// </summary>
	Vector3 _endFindFriendItemPosition = Vector3.zero;
	/// <summary>
	/// One TweenParms shared by both transitions; each call sets its localPosition target again
	/// with Prop before tweening.
	/// </summary>
	TweenParms tweenOffset;
	
	#endregion
	
	
	
	/// <summary>
	/// 好友-最多好友人數
	/// </summary>
	uint friendAmount_Max 
	{
		// Limit shown as the maximum in the friend count label of the FRIEND page.
		get{ return _parentProc.friendLimit; }
	}
	
	/// <summary>
	/// 好友-目前好友列表
	/// </summary>
	List<FriendData> friendList
	{
		// Reads and writes go straight to the proc, so a list assigned by ExecSortFriend is the
		// one setPage draws next.
		get{ return _parentProc.friendList; }
		set{ _parentProc.friendList = value; }
	}
	
	/// <summary>
	/// 好友-現有邀請
	/// </summary>
	List<Invitation> invitationList
	{
		get{ return _parentProc.invitationList; }
		set{ _parentProc.invitationList = value; }
	}
	
	/// <summary>
	/// 好友-目前戰友朋友列表
	/// </summary>
	List<BattleFriendData> battleFriendList_Friend
	{
		get{ return _parentProc.battleFriendList_Friend; }
		set{ _parentProc.battleFriendList_Friend = value; }
	}
	
	/// <summary>
	/// 好友-目前戰友路人列表
	/// </summary>
	List<BattleFriendData> battleFriendList_Passby
	{
		get{ return _parentProc.battleFriendList_Passby; }
		set{ _parentProc.battleFriendList_Passby = value; }
	}
	
	/// <summary>
	/// 好友-目前戰友所有列表
	/// </summary>
	List<BattleFriendData> _battleFriendList_All = null;
	/// <summary>
	/// Rebuilt on every read: the one cached list is cleared and refilled each time, so every
	/// .Count or index access in setPage's FIGHT_FRIEND loop redoes the merge.
	/// </summary>
	List<BattleFriendData> battleFriendList_All
	{
		get
		{ 
			// Created once on first read; later reads reuse and clear the same instance, so
			// callers must not keep it across reads.
			if(_battleFriendList_All == null)
			{ _battleFriendList_All = new List<BattleFriendData>(); }
			_battleFriendList_All.Clear();	
			
			// With bean sorting, friends already used at least once go behind all passersby.
			// Example: friends A (useTimes 0), B (1), C (0) and passersby P, Q give A, C, P, Q, B,
			// then the no-partner entry.
			bool useBean = _parentProc.BattleFriendSortTypeByBean();
			if(useBean)
			{
				List<BattleFriendData> list0 = new List<BattleFriendData>();
				//把路人與朋友-前24個加進來
				for(int i = 0; i < (int)battleFriendList_Friend.Count; i++)
				{
					// Only the first DefConst.FriendBattleFriendAmount friends are taken; the rest
					// are dropped. Every passerby is added.
					if(i >= DefConst.FriendBattleFriendAmount)
					{ break; }
					//如果使用次數有大於1次則紀錄在特別列表中
					if(battleFriendList_Friend[i].useTimes >= 1)
					{ list0.Add(battleFriendList_Friend[i]); }
					else
					{ _battleFriendList_All.Add(battleFriendList_Friend[i]); }
				}
				for(int i = 0; i < (int)battleFriendList_Passby.Count; i++)
				{
					_battleFriendList_All.Add(battleFriendList_Passby[i]);
				}
				//把特殊列表中的資料加入到最後面的順位
				_battleFriendList_All.AddRange(list0);
			}
			else
			{
				//把路人與朋友-前24個加進來
				for(int i = 0; i < (int)battleFriendList_Friend.Count; i++)
				{
					// Same cap as in the bean branch, but friends keep their order and come before
					// the passersby.
					if(i >= DefConst.FriendBattleFriendAmount)
					{ break; }
					_battleFriendList_All.Add(battleFriendList_Friend[i]);
				}
				for(int i = 0; i < (int)battleFriendList_Passby.Count; i++)
				{
					_battleFriendList_All.Add(battleFriendList_Passby[i]);
				}
			}
			
			//最後加入不使用夥伴
			_battleFriendList_All.Add(PlayerData.instance.battleFriendDataManager.GetBattleFriendData("0"));
			// The last element is the entry fetched with uid "0", which setBattleFriendItemInfo
			// draws as the "don't use a partner" row.
			return _battleFriendList_All; 
		}
	}
	
	/// <summary>
	/// 玩家個人UID
	/// </summary>
	string playerUID
	{
		// The player's own UID, shown on the search page so it can be given to others.
		get{ return PlayerData.instance.UID; }
	}
	#region 繪圖程式 

	/// <summary>
	/// Finds the templates by name under the loaded panel, clears and hides them, creates the
	/// bottom panel, and records the search panel's start and end positions for the transitions.
	/// </summary>
	protected override void V_Create ()
	{	
		//抓出主要物件
		_chooseItem = _panelGameObj.transform.Find("Friend_Item_ChooseItem").gameObject;
		_friendItem = _panelGameObj.transform.Find("Friend_Item_FriendItem").gameObject;
		_inviteItem = _panelGameObj.transform.Find("Friend_Item_InviteItem").gameObject;
		_fightFriendItem = _panelGameObj.transform.Find("Friend_Item_FightFriendItem").gameObject;
		_findFriendItem = _panelGameObj.transform.Find("Friend_Item_FindFriendItem").gameObject;
		_findFriendBtn = _findFriendItem.transform.Find("FindFriend_Btn").gameObject;
		_findFriendInput = _findFriendItem.transform.Find("FriendUID_Input").gameObject;
		
		_inputLabel = _findFriendInput.transform.Find("Text").GetComponent<UILabel>();
		_inputLabel.text = string.Empty;
		
		//列表介面先不顯示
		_chooseItem.SetActive(false);
		_friendItem.SetActive(false);
		_inviteItem.SetActive(false);
		_fightFriendItem.SetActive(false);
		_findFriendItem.SetActive(false);
		
		//繪圖Class
		setAmountPanel();
		// Validation is off so any characters can be typed; the click handler only checks that the
		// text is not empty.
		_findFriendInput.GetComponent<UIInput>().validation = UIInput.Validation.None;
		
		//處理找尋好友顯示初始座標與顯示座標
		if(_findFriendItem != null)
		{
			_startFindFriendItemPosition = _findFriendItem.transform.localPosition;
			// The end point shares y and z and adds 1000 to x; for example, a start at (0, 50, 0)
			// gives (1000, 50, 0).
			_endFindFriendItemPosition = new Vector3(_findFriendItem.transform.localPosition.x + 1000,
													 _findFriendItem.transform.localPosition.y,
													 _findFriendItem.transform.localPosition.z);
			
		}
		tweenOffset = new TweenParms();
	}
	
	protected override void V_Destroy ()
	{
	}
	
	/// <summary>
	/// True until the first item of a setPage pass is added; that item's background height sets the
	/// scroll drag step. setPage sets it back to true at the start of each pass.
	/// </summary>
	bool _bDraggableItemAmountFlag = true;	//紀錄第一次loop時要拿來用的物件
	
	/// <summary>
	/// Passes visibility on to the scroll view and the amount panel; both must exist, so
	/// setFriendScrollView and V_Create have to run first.
	/// </summary>
	protected override void V_postVisible (bool bVisible)
	{
		_FriendScrollView.visible = bVisible;
		_AmountWnd.visible = bVisible;
	}
	
	/// <summary>
	/// Handles only the search button click on the FIND_FRIEND page and returns false on every
	/// path. The input-lock check comes first so that nothing fires while a drag is in progress.
	/// </summary>
	protected override bool V_OnNguiWndEvent (aNguiEvent e)
	{
		
		//拖曳中禁止觸發任何動作事件（要在任何事件之前）
		if(MainBaseBehaviour.procMgr.IsLockInput())
		{ return false; }
		
		
		if(e.eventType == NguiEventType.onClick)
		{
			if(_now_WindowType == ProcFriend.WindowType.FIND_FRIEND &&
				e.fromGameObj.name.Equals("FindFriend_Btn"))
			{
				// Only an empty or null label counts as an error; text of spaces passes and is
				// sent as typed.
				bool checkAnyError = false;
				//判斷格式上的問題
				if(string.IsNullOrEmpty(_inputLabel.text))
				{ checkAnyError = true; }

				//有錯誤顯示錯誤提示
				if(checkAnyError)
				{
					// Clears the UIInput value and its label together so the two stay in step,
					// then lets the proc show the error.
					_findFriendInput.GetComponent<UIInput>().value = string.Empty;
					_inputLabel.text = string.Empty;
					_parentProc.checkFindUIDError();
					return false;
				}
				else
				{
					//送出要求尋找好友的要求
					string findFriendUID = _inputLabel.text;
					// The raw label text goes to the proc, which runs the search.
					_parentProc.onSelectFindFriendBtn(findFriendUID);
				}
			}
		}
		return false;
	}
	
	//UI與函式事件施放者（數字是索取keyData數值的Convert型態）
	void OnClickEvent(GameObject fromGameObj)
	{
		// Reads the KeyDataScript on the clicked object. CHOOSE items use its numeric key; the
		// other pages use stringKey, the uid written onto each row in setPage and onto its card
		// icon in the set…Info methods.
		KeyDataScript kds = fromGameObj.GetComponent<KeyDataScript>();
		
		switch(_now_WindowType)
		{
		case ProcFriend.WindowType.CHOOSE:
				// Convert.ToUInt32 on the key gives the menu id 1 to 3 that setChooseItemInfo
				// assigned, which the proc maps to a page.
				uint chooseID = Convert.ToUInt32(kds.key); 
				_parentProc.onSelectFunctionItem(chooseID);
			break;
		case ProcFriend.WindowType.FRIEND:
				// The card icon object is named "Friend_Card_Icon" and carries its own uid key, so
				// a click on the icon opens the card and a click elsewhere on the row selects the
				// friend.
				string friendUID = kds.stringKey;  
			
				//判斷是否有設定小圖icon
				if(fromGameObj.name.Equals("Friend_Card_Icon"))
				{ _parentProc.onSelectCardIcon(friendUID); }
				else
				{ _parentProc.onSelectFriendItem(friendUID); }
			
			break;
		case ProcFriend.WindowType.INVITE:
				string inviteUID = kds.stringKey; 
				
				//判斷是否有設定小圖icon
				if(fromGameObj.name.Equals("Friend_Card_Icon"))
				{ _parentProc.onSelectCardIcon(inviteUID); }
				else
				{ _parentProc.onSelectInviteItem(inviteUID); }
			break;
		case ProcFriend.WindowType.FIGHT_FRIEND:
				string fightFriendUID = kds.stringKey; 
				//判斷是否有設定小圖icon
				if(fromGameObj.name.Equals("Friend_Card_Icon"))
				{ _parentProc.onSelectCardIcon(fightFriendUID); }
				else
				{ _parentProc.onSelectFightFriendItem(fightFriendUID); }
			break;
		// FIND_FRIEND has no scroll rows, so clicks reaching here in that mode only log an error.
		default:
				Debug.LogError("好友沒有這個介面可以觸發的CLICK事件");
			break;
		}
	}
	
	
	/// <summary>
	/// Sets up the proc manager's scroll view, keeps the one with id 100, and routes its item
	/// clicks to OnClickEvent. It must run before setPage, V_postVisible and the input lock
	/// methods.
	/// </summary>
	public void setFriendScrollView()
	{
		procMgr.InitScrollView();
		_FriendScrollView = procMgr.GetScrollViewUI(100);
		_FriendScrollView.visible = true;
		procMgr.ScrollViewOnClickEvent(OnClickEvent);
	}
	
	protected override void V_Create_End ()
	{
	}
	
	/// <summary>
	/// Creates the bottom panel and registers it with the proc under "aFriendAmountWnd" so it is
	/// loaded alongside this window.
	/// </summary>
	void setAmountPanel()
	{
		_AmountWnd = new AmountWnd(_parentProc);
		_parentProc.AddWnd("aFriendAmountWnd", _AmountWnd);
	} 
	
	#endregion
	
	#region 調用設定頁面繪圖方法

	/// <summary>
	/// Set by setPage; OnClickEvent, the NGUI event handler and the transitions all branch on it.
	/// </summary>
	ProcFriend.WindowType _now_WindowType;
	
	/// <summary>
	/// 設定介面頁面
	/// </summary>
	/// <param name='windowType'>
	/// Window type.
	/// </param>
	public void setPage(ProcFriend.WindowType windowType)
	{
		// Rebuilds the whole page: title bar, scroll position, removal of old items, then one
		// branch per window type fills rows and sets the bottom panel. The search panel is hidden
		// first and shown again only in FIND_FRIEND.
		_now_WindowType = windowType;
		
		//設置Title Bar
		setTitleBar(_now_WindowType);
		//把位置位移到起始點
		procMgr.MoveScrollViewCameraToTop();
		
	    //把所有Item刪除
		_FriendScrollView.DestroyItem();
		//把尋找
		_findFriendItem.SetActive(false);
		
		//Add好友Class
		GameObject goScrollItem = null;
		_bDraggableItemAmountFlag = true; 
		
		switch(_now_WindowType)
		{
		case ProcFriend.WindowType.CHOOSE:
			
			// Menu keys 1 to 3 match the cases in setChooseItemInfo: friend list, find friend,
			// invitations. Only 3 shows a badge with the invitation count.
			for(int i = 1; i < 4; i++)
			{
				//各物件調用
				goScrollItem = _FriendScrollView.addItemWithKey(_chooseItem, i, false);
				
				if(goScrollItem != null)
				{ setChooseItemInfo(goScrollItem, i, invitationList.Count); }
				else
				{ Debug.LogError("找不到列表上的'選單物件(ChooseItem)'"); }
				
				//設定第一個Items設置物件的長寬
				if(_bDraggableItemAmountFlag)
				{
					_bDraggableItemAmountFlag = false;
					
					if(goScrollItem != null)
					{
						// The first row's background height becomes the drag step of the scroll
						// view.
						float pictureHeight = goScrollItem.transform.FindChild("Choose_Background").GetComponent<UISprite>().height;
						procMgr.SetScrolLViewDragAmount(pictureHeight);
					}				
				}
			}
			_AmountWnd.FriendAmountVisable(false);
			_AmountWnd.BeanAmountVisable(false);
			break;
		case ProcFriend.WindowType.FRIEND:
			// An empty friend list adds no rows; a cat message is shown instead and both bottom
			// groups are hidden.
			if(friendList.Count == 0)
			{ 
				procMgr.ShowCatSay(DefConst.CatSayType.NO_FRIEND);
				_AmountWnd.FriendAmountVisable(false);
				_AmountWnd.BeanAmountVisable(false);
			}
			else
			{
		        FriendData friendData = null;
				for(int i = 0; i < friendList.Count; i++)
				{
		        	friendData = friendList[i];
				   //各物件調用
					goScrollItem = _FriendScrollView.addItemWithKey(_friendItem, i, false);
					//存取KeyDataScript
					goScrollItem.GetComponent<KeyDataScript>().stringKey = friendData.uid;
					
					if(goScrollItem != null)
					{ setFriendItemInfo(goScrollItem, friendData); }
					else
					{ Debug.LogError("找不到列表上的'好友物件(FreindItem)'"); }
					
					//設定第一個Items設置物件的長寬
					if(_bDraggableItemAmountFlag)
					{
						_bDraggableItemAmountFlag = false;
						
						if(goScrollItem != null)
						{
							float pictureHeight = goScrollItem.transform.FindChild("Friend_Background").GetComponent<UISprite>().height;
							procMgr.SetScrolLViewDragAmount(pictureHeight); 
						}					
					}	
				}
				_AmountWnd.FriendAmountVisable(true);
				_AmountWnd.BeanAmountVisable(true);
				// Page 1, current count and friend limit; setFriendAmountData caps the shown count
				// at the limit.
				_AmountWnd.setFriendAmountData(_now_WindowType, 1, (uint)friendList.Count, friendAmount_Max);
				// Beans still available out of 100. For example, 30 received gives 70;
				// setGetBeanNumData turns negative results into 0.
				_AmountWnd.setGetBeanNumData(100 - PlayerData.instance.receivedBeanCount);
			}
			break;
		case ProcFriend.WindowType.FIND_FRIEND:
			// The search page uses the fixed _findFriendItem instead of scroll rows; its
			// background is sized to 540 by 580 in setFindFriendItem.
			string nowPlayerUID = playerUID;
			_findFriendItem.SetActive(true);
			goScrollItem = _findFriendItem;
			
			if(goScrollItem != null)
			{ setFindFriendItem(goScrollItem, nowPlayerUID, new int[2]{540, 580});}
			else
			{ Debug.LogError("找不到'找尋好友物件(FindFriendItem)'"); }
			
			// Clears any earlier input each time the page opens.
			_findFriendInput.GetComponent<UIInput>().value = string.Empty;
			_inputLabel.text = string.Empty;
			_AmountWnd.FriendAmountVisable(false);
			_AmountWnd.BeanAmountVisable(false);
			break;
		case ProcFriend.WindowType.INVITE:
			//開啟邀請介面前一定確認是否有邀請否則會通知Server,做兩道手，至寬轉面方便理解。
			//在通知前與進入介面後做相同的事。
			if(invitationList.Count == 0)
			{ 
				// With no invitations, a cat message is shown instead of rows. The comment above
				// says the same check is also made before the page is opened.
				procMgr.ShowCatSay(DefConst.CatSayType.NO_INVITATION);
				_AmountWnd.FriendAmountVisable(false);
				_AmountWnd.BeanAmountVisable(false);
			}
			else
			{
				Invitation invitationData = null;
				for(int i = 0; i < invitationList.Count; i++)
				{
		        	invitationData = invitationList[i];
					
					goScrollItem = _FriendScrollView.addItemWithKey(_inviteItem, i, false);
					//存取KeyDataScript
					goScrollItem.GetComponent<KeyDataScript>().stringKey = invitationData.uid;
					
					if(goScrollItem != null)
					{ setInviteItemInfo(goScrollItem, invitationData); }
					else
					{ Debug.LogError("找不到列表上的'邀請函物件(InviteItem)'"); }
					
					//設定第一個Items設置物件的長寬
					if(_bDraggableItemAmountFlag)
					{
						_bDraggableItemAmountFlag = false;
						
						if(goScrollItem != null)
						{
							float pictureHeight = goScrollItem.transform.FindChild("Friend_Background").GetComponent<UISprite>().height;
							procMgr.SetScrolLViewDragAmount(pictureHeight);
						}					
					}	
				}
				_AmountWnd.FriendAmountVisable(true);
				_AmountWnd.BeanAmountVisable(false);
				// 20 is passed as the cap, so for example 25 invitations display as 20.
				_AmountWnd.setFriendAmountData(_now_WindowType, 1, (uint)invitationList.Count, 20);
			}
			break;
		case ProcFriend.WindowType.FIGHT_FRIEND:
			BattleFriendData battleFriendData = null;
			// Each access to battleFriendList_All rebuilds the merged list, so index i reads the
			// order of the current rebuild.
			for(int i = 0; i < battleFriendList_All.Count; i++)
			{
				battleFriendData = battleFriendList_All[i];
				
				goScrollItem = _FriendScrollView.addItemWithKey(_fightFriendItem, i, false);
				//存取KeyDataScript
				goScrollItem.GetComponent<KeyDataScript>().stringKey = battleFriendData.uid;
				
				if(goScrollItem != null)
				{ setBattleFriendItemInfo(goScrollItem, battleFriendData); }
				else
				{ Debug.LogError("找不到列表上的'戰友物件(FightFriendItem)'"); }
				
				//設定第一個Items設置物件的長寬
				if(_bDraggableItemAmountFlag)
				{
					_bDraggableItemAmountFlag = false;
					
					if(goScrollItem != null)
					{
						float pictureHeight = goScrollItem.transform.FindChild("Friend_Background").GetComponent<UISprite>().height;
						procMgr.SetScrolLViewDragAmount(pictureHeight);
					}					
				}	
			}
			_AmountWnd.FriendAmountVisable(true);
			_AmountWnd.BeanAmountVisable(true);
			// The shown count adds the full friend and passerby lists, so it ignores the friend
			// cap and the extra entry that battleFriendList_All adds. The page maximum is 1.
			_AmountWnd.setFriendAmountData(_now_WindowType, 1, (uint)(battleFriendList_Friend.Count + battleFriendList_Passby.Count), 0, 1);
			_AmountWnd.setGetBeanNumData(100 - PlayerData.instance.receivedBeanCount);
			break;
		default:
			Debug.LogError("好友沒有此開啟模式");
			break;
		}
		
		//因UIGrid挑動時機間關係，物件必須在Enable下Reposition才有用
		bool lastVisable = _FriendScrollView.visible;
		_FriendScrollView.visible = true;
		_FriendScrollView.reposition();
		_FriendScrollView.visible = lastVisable;
	}
	
	Dictionary<int, FriendDataManager.FriendListOrderType> dicSort;
	public void ExecSortFriend(int sortMode)
	{
		// Built on first use; sort modes 0 to 2 map to last login, level and closeness. Any other
		// mode makes the dictionary indexer throw KeyNotFoundException.
		if(dicSort == null)
		{
			dicSort = new Dictionary<int, FriendDataManager.FriendListOrderType>();
			dicSort.Add(0, FriendDataManager.FriendListOrderType.ORDER_BY_LAST_LOGIN_TIME);
			dicSort.Add(1, FriendDataManager.FriendListOrderType.ORDER_BY_LEVEL);
			dicSort.Add(2, FriendDataManager.FriendListOrderType.ORDER_BY_CLOSENESS);
		}
		
		// Replaces the proc's friend list with a newly ordered list; setPage must be called again
		// to redraw it.
		friendList = PlayerData.instance.friendDataManager.getFriendListByOrder(dicSort[sortMode]);
	}
	
	Dictionary<int, BattleFriendDataManager.BattleFriendListOrderType> dicSortBattleFriend;
	public void ExecSortBattleFriend(int sortMode)
	{
		if(dicSortBattleFriend == null)
		{
			// Modes 0 to 5 map to closeness, bean, level, HP, attack and rarity. Modes 3 and 4
			// also choose the stat that setBattleFriendItemInfo shows.
			dicSortBattleFriend = new Dictionary<int, BattleFriendDataManager.BattleFriendListOrderType>();
			dicSortBattleFriend.Add(0, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_CLOSENESS);
			dicSortBattleFriend.Add(1, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_Bean);
			dicSortBattleFriend.Add(2, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_LV);
			dicSortBattleFriend.Add(3, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_HP);
			dicSortBattleFriend.Add(4, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_ATK);
			dicSortBattleFriend.Add(5, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_RARELY);
		}
		
		// Fetches friends (true, false) and passersby (false, true) separately with the same
		// order; battleFriendList_All merges them later.
		battleFriendList_Friend = PlayerData.instance.battleFriendDataManager.GetBattleFriendListByOrder(true, false, dicSortBattleFriend[sortMode]);
		battleFriendList_Passby = PlayerData.instance.battleFriendDataManager.GetBattleFriendListByOrder(false, true, dicSortBattleFriend[sortMode]);
	}
	
	Dictionary<int, int> dicFilter;	
	Dictionary<int, int> dicFilterBattleFriend;	
	
	
	/// <summary>
	/// 物件：選單項目
	/// </summary>
	public class ChooseItem
	{
		/// <summary>
		/// 物件集合
		/// </summary>
		public GameObject gameObj = null;
		
		//--------------------------------------------
		/// <summary>
		/// 背景
		/// </summary>
		public UISprite _background = null;
		/// <summary>
		/// 功能列表文字
		/// </summary>
		public UILabel _functionText = null;
		/// <summary>
		/// 新資訊物件
		/// </summary>
		public UISprite _newsSprite = null;
		/// <summary>
		/// 新資訊文字
		/// </summary>
		public UILabel _newsLabel = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ChooseItem"/> class.
		/// </summary>
		/// <param name='_gameObj'>
		/// _game object.
		/// </param>
		public ChooseItem(GameObject _gameObj)
		{
			// Finds the background, function label and news badge sprite and label by path under
			// the given row.
			gameObj = _gameObj;
			
			_background = gameObj.transform.Find("Choose_Background").GetComponent<UISprite>();
			_functionText = gameObj.transform.Find("Friend_Function/Text").GetComponent<UILabel>();
			_newsSprite = gameObj.transform.Find("News/Sprite").GetComponent<UISprite>();
			_newsLabel = gameObj.transform.Find("News/Text").GetComponent<UILabel>();
		}
	}
	
	/// <summary>
	/// 設置選單物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	/// <param name='chooseID'>
	/// Choose ID.
	/// </param>
	/// <param name='invitationNum'>
	/// Invitation number.
	/// </param>
	void setChooseItemInfo(GameObject gameObj, int chooseID, int invitationNum)
	{
		// The badge starts enabled and each case turns it off, except case 3 with a positive
		// count. For example, invitationNum 3 shows "3".
		gameObj.SetActive(true);
		ChooseItem _c = new ChooseItem(gameObj);
		
		_c._newsSprite.enabled = true;
		_c._newsLabel.enabled = true;
		
		switch(chooseID)
		{
		case 1:
			_c._functionText.text = DefConst.DefString.FriendList;
			_c._newsSprite.enabled = false;
			_c._newsLabel.enabled = false;
			break;
		case 2:
			_c._functionText.text = DefConst.DefString.FindFriend;
			_c._newsSprite.enabled = false;
			_c._newsLabel.enabled = false;
			break;
		case 3:
			_c._functionText.text = DefConst.DefString.FriendsInvitation;
			//沒有邀請函時不顯示新資訊
			if(invitationNum <= 0)
			{
				_c._newsSprite.enabled = false;
				_c._newsLabel.enabled = false;
			}
			else
			{ _c._newsLabel.text = invitationNum.ToString(); }
			break;
		default:
			// An unknown id logs the error code and leaves the badge on and the label unchanged.
			Debug.LogError(DefConst.DefString.ErrorCode + chooseID);
			break;
		}
	}
	
	/// <summary>
	///	物件：好友背景項目 
	/// </summary>
	public class FriendItem
	{
		/// <summary>
		/// 物件集合
		/// </summary>
		public GameObject gameObj = null;
		
		//--------------------------------------------
		/// <summary>
		/// 背景
		/// </summary>
		public UISprite _background = null;
		/// <summary>
		/// 卡片小圖
		/// </summary>
		public UISprite _friendCardIcon = null;
		/// <summary>
		/// 卡片等級文字
		/// </summary>
		public UILabel _friendCardLevel = null;
		/// <summary>
		/// 關係深度文字
		/// </summary>
		public UILabel _friendCloseness = null;
		/// <summary>
		/// 等級文字
		/// </summary>
		public UILabel _friendLevel = null;
		/// <summary>
		/// 登入時間文字
		/// </summary>
		public UILabel _friendLoginTime = null;
		/// <summary>
		/// 名稱文字
		/// </summary>
		public UILabel _friendName = null;
		/// <summary>
		/// 卡片星星
		/// </summary>
		public UISprite _friendCardStar = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FriendItem"/> class.
		/// </summary>
		/// <param name='_gameObj'>
		/// _game object.
		/// </param>
		public FriendItem(GameObject _gameObj)
		{
			// Looks up each display part by its child path; the card icon's parent is the
			// "Friend_Card_Icon" node that OnClickEvent tests for.
			gameObj = _gameObj;
			
			_background = gameObj.transform.Find("Friend_Background").GetComponent<UISprite>();
			_friendCardIcon = gameObj.transform.Find("Friend_Card_Icon/Icon").GetComponent<UISprite>();
			_friendCardLevel = gameObj.transform.Find("Friend_Card_Level/Text").GetComponent<UILabel>();
			_friendCloseness = gameObj.transform.Find("Friend_Closeness/Text").GetComponent<UILabel>();
			_friendLevel = gameObj.transform.Find("Friend_Level/Text").GetComponent<UILabel>();
			_friendLoginTime = gameObj.transform.Find("Friend_Login_Time/Text").GetComponent<UILabel>();
			_friendName = gameObj.transform.Find("Friend_Name/Text").GetComponent<UILabel>();
			_friendCardStar = gameObj.transform.Find("Friend_Star/Card_Text_Star").GetComponent<UISprite>();
		}
	}
	
	/// <summary>
	/// 設置好友物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	/// <param name='fData'>
	/// Friend data.
	/// </param>
	void setFriendItemInfo(GameObject gameObj, FriendData fData)
	{
		// Fills one friend row from FriendData: name, player level, time since last login,
		// closeness, and the card icon, level and rarity star.
		gameObj.SetActive(true);
		FriendItem _c = new FriendItem(gameObj);
		
		_c._friendName.text = fData.nickname;
		_c._friendLevel.text = getFriendLevelText(fData.level);
		_c._friendLoginTime.text = getLoginTimeText(fData.lastConnectTime);
		_c._friendCloseness.text = getClosenessText(true, fData.closeness);
		
		PC pc = fData.pc;
		getCardIconAtlas(pc.smallIconID, _c._friendCardIcon);
		_c._friendCardLevel.text = getCardLevelText((uint)pc.level);
		_c._friendCardStar.enabled = true;
		// The star sprite name ends with the card's rarity number; for example, nowRare 4 gives
		// "small_red_num4".
		_c._friendCardStar.spriteName = "small_red_num" + pc.nowRare.ToString();
		
		//設定小圖icon的KeyDataScript
		GameObject iconObj = _c._friendCardIcon.transform.parent.gameObject;
		KeyDataScript kds = iconObj.GetComponent<KeyDataScript>();
		if(kds == null)
		{
			iconObj.AddComponent<KeyDataScript>().stringKey = fData.uid;
			iconObj.GetComponent<KeyDataScript>().enabled = false;
		}
		else
		{ kds.stringKey = fData.uid; }
		
		GameObject pushItem = gameObj.transform.Find("Friend_Card_Icon").gameObject;
		// Passes the icon node to the proc manager through SetAddonForwardEventPanelGameObject,
		// the same call made for every row type.
		procMgr.SetAddonForwardEventPanelGameObject(pushItem);
	}
	
		
	/// <summary>
	/// Before a slide-in, moves the search panel to its end position so transformSceneIn can tween
	/// it back; the other window types are left as they are.
	/// </summary>
	public void initTransformSceneIn()
	{
	    GameObject goScrollItem = null;
		Vector3 originalPos = Vector3.zero;
		Vector3 initPos = Vector3.zero;
		
		if(_now_WindowType == ProcFriend.WindowType.FIND_FRIEND)
		{
			goScrollItem = _findFriendItem;
			originalPos = _startFindFriendItemPosition;
			initPos = _endFindFriendItemPosition;
		}
		
		if(goScrollItem != null &&
		   tweenOffset != null)
		{	
			goScrollItem.transform.localPosition = initPos;
		}
		
	}
	
	/// <summary>
	/// 畫面轉出至上層
	/// </summary>
	/// <param name='cbFunc'>
	/// Cb func.
	/// </param>
	public void transformSceneOut(FuncPtr cbFunc = null)
	{
		//拖曳中離開則解開拖曳位置
		UIDraggableCamera dragScrollView = _FriendScrollView.GetUIDraggableCamera();
		// Press(true) is called on the scroll view's drag camera before anything moves.
		dragScrollView.Press(true);
		
		GameObject goScrollItem = null;
		Vector3 originalPos = Vector3.zero;
		Vector3 initPos = Vector3.zero;
		// The callback runs when the title bar finishes moving out, not when the search panel's
		// tween ends.
		_callBackFunc = cbFunc;
		
		//Title Bar先移動
		procMgr.MainTitleTransformOut(finishTransformSceneOut);
		
		if(_now_WindowType == ProcFriend.WindowType.FIND_FRIEND)
		{
			goScrollItem = _findFriendItem;
			originalPos = _startFindFriendItemPosition;
			initPos = _endFindFriendItemPosition;
			
			if(goScrollItem != null &&
			   tweenOffset != null)
			{	
				// Snaps the panel to its start position, then tweens it to the end position over
				// 0.5 seconds.
				goScrollItem.transform.localPosition = originalPos;
				tweenOffset.Prop("localPosition", initPos);
				HOTween.To(goScrollItem.transform, 0.5f, tweenOffset);
			}
			else
			{
				Debug.LogError("ProcFriend TransformSceneOut Error");
			}
		}
		else
		{
			// On the other pages the scroll view leaves toward the right.
			procMgr.ScrollViewTransformSceneOut("Right", null); 
		}
	}
	
	/// <summary>
	/// 畫面轉場至內層
	/// </summary>
	/// <param name='cbFunc'>
	/// Cb func.
	/// </param>
	public void transformSceneIn(FuncPtr cbFunc = null)
	{
		GameObject goScrollItem = null;
		Vector3 originalPos = Vector3.zero;
		Vector3 initPos = Vector3.zero;
		// Stored like in transformSceneOut; finishTransformSceneIn runs it when the title bar has
		// moved in.
		_callBackFunc = cbFunc;
		
		//Title Bar先移動
		procMgr.MainTitleTransformIn(finishTransformSceneIn); 
		
		if(_now_WindowType == ProcFriend.WindowType.FIND_FRIEND)
		{
			goScrollItem = _findFriendItem;
			originalPos = _startFindFriendItemPosition;
			initPos = _endFindFriendItemPosition;
			
			if(goScrollItem != null &&
			   tweenOffset != null)
			{	
				// Starts the panel at the end position and tweens it back to its start position
				// over 0.5 seconds.
				goScrollItem.transform.localPosition = initPos;
				tweenOffset.Prop("localPosition", originalPos);
				HOTween.To(goScrollItem.transform, 0.5f, tweenOffset);
			}
			else
			{
				Debug.LogError("ProcFriend TransformSceneIn Error");
			}
		}
		else
		{
			// On the other pages the scroll view enters from the left.
			procMgr.ScrollViewTransformSceneIn("Left", null); 
		}
	}
	
	//淡入淡出處理 
	void finishTransformSceneIn()
	{	
		if(_callBackFunc != null)
		{
			// The field is cleared before the call so a callback that starts another transition
			// can store a new one without it being wiped.
			FuncPtr handle = _callBackFunc;
			_callBackFunc = null;
			handle();
		}
	}
	
	//淡入淡出處理
	void finishTransformSceneOut()
	{
		if(_callBackFunc != null)
		{
			FuncPtr handle = _callBackFunc;
			_callBackFunc = null;
			handle();
		}
	}
	
	/// <summary>
	/// 上鎖ScrollView ho
	/// </summary>
	public void LockInput()
	{
		// Both lock methods pass straight to the scroll view, which must already exist.
		_FriendScrollView.LockInput();
	}
	
	/// <summary>
	/// 解鎖ScrollView
	/// </summary>
	public void UnlockInput()
	{
		_FriendScrollView.UnlockInput();
	}
	
	
	#region 加上Title Bar的設置
	
	/// <summary>
	/// 設置上方Title Bar
	/// </summary>
	void setTitleBar(ProcFriend.WindowType _now_WindowType)
	{
		// The parameter hides the field of the same name. FRIEND and FIGHT_FRIEND add a sort
		// button wired to onSelectFilterBtn; the other pages get only a return button.
		switch(_now_WindowType)
		{
		case ProcFriend.WindowType.CHOOSE:
				procMgr.ShowMainTitleBarByType(DefConst.DefString.Friends, 
				    						   DefConst.TitleBtnType.RETURN, 
				    						   DefConst.TitleBtnType.NONE,
				                               _parentProc.onSelectBackBtn);
			break;
		case ProcFriend.WindowType.FRIEND:
				procMgr.ShowMainTitleBarByType(DefConst.DefString.FriendList, 
				    						   DefConst.TitleBtnType.RETURN, 
				    						   DefConst.TitleBtnType.SORT,
				                               _parentProc.onSelectBackBtn,
				                               _parentProc.onSelectFilterBtn);
			break;
		case ProcFriend.WindowType.FIND_FRIEND:
				procMgr.ShowMainTitleBarByType(DefConst.DefString.FindFriend, 
				    						   DefConst.TitleBtnType.RETURN, 
				    						   DefConst.TitleBtnType.NONE,
				                               _parentProc.onSelectBackBtn);
			break;
		case ProcFriend.WindowType.INVITE:
				procMgr.ShowMainTitleBarByType(DefConst.DefString.FriendsInvitation, 
				    						   DefConst.TitleBtnType.RETURN, 
				    						   DefConst.TitleBtnType.NONE,
				                               _parentProc.onSelectBackBtn);
			break;
		case ProcFriend.WindowType.FIGHT_FRIEND:
				procMgr.ShowMainTitleBarByType(DefConst.DefString.TitleSelectBattleFriend, 
				    						   DefConst.TitleBtnType.RETURN, 
				    						   DefConst.TitleBtnType.SORT,
				                               _parentProc.onSelectBackBtn,
				                               _parentProc.onSelectFilterBtn);
			break;
		}
	}
	#endregion
	
	#region (37)加上邀請函介面

	/// <summary>
	/// 物件：邀請函背景項目 
	/// </summary>
	public class InviteItem
	{
		/// <summary>
		/// 物件集合
		/// </summary>
		public GameObject gameObj = null;
		
		//--------------------------------------------
		/// <summary>
		/// (37)背景
		/// </summary>
		public UISprite _background = null;
		/// <summary>
		/// (37)卡片小圖
		/// </summary>
		public UISprite _friendCardIcon = null;
		/// <summary>
		/// (37)卡片等級文字
		/// </summary>
		public UILabel _friendCardLevel = null;
		/// <summary>
		/// (37)等級文字
		/// </summary>
		public UILabel _friendLevel = null;
		/// <summary>
		/// (37)名稱文字
		/// </summary>
		public UILabel _friendName = null;
		/// <summary>
		/// (37)卡片星星
		/// </summary>
		public UISprite _friendCardStar = null;
		/// <summary>
		/// (37)邀請函時間文字
		/// </summary>
		public UILabel _friendTime = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="InviteItem"/> class.
		/// </summary>
		/// <param name='_gameObj'>
		/// _game object.
		/// </param>
		public InviteItem(GameObject _gameObj)
		{
			// Same layout paths as FriendItem, without closeness and login time but with a time
			// label for expiry.
			gameObj = _gameObj;
			
			_background = gameObj.transform.Find("Friend_Background").GetComponent<UISprite>();
			_friendCardIcon = gameObj.transform.Find("Friend_Card_Icon/Icon").GetComponent<UISprite>();
			_friendCardLevel = gameObj.transform.Find("Friend_Card_Level/Text").GetComponent<UILabel>();
			_friendLevel = gameObj.transform.Find("Friend_Level/Text").GetComponent<UILabel>();
			_friendName = gameObj.transform.Find("Friend_Name/Text").GetComponent<UILabel>();
			_friendCardStar = gameObj.transform.Find("Friend_Star/Card_Text_Star").GetComponent<UISprite>();
			_friendTime = gameObj.transform.Find("Friend_Time/Text").GetComponent<UILabel>();
		}
	}
	
	/// <summary>
	/// (37)設置邀請函物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	/// <param name='fiData'>
	/// Invitation data.
	/// </param>
	void setInviteItemInfo(GameObject gameObj, Invitation fiData)
	{
		// Fills one invitation row; the card's icon name comes from the design table by cardId,
		// while its level and rarity come from the invitation itself.
		gameObj.SetActive(true);
		InviteItem _c = new InviteItem(gameObj);
		
		_c._friendName.text = fiData.nickname;
		_c._friendLevel.text = getFriendLevelText(fiData.level);
		_c._friendTime.text = getInvitationTimeText(fiData.expirationTime);
		
		string iconName = DesignTableMgr.Instance.GetCardData(fiData.cardId).smallIcon;
		getCardIconAtlas(iconName, _c._friendCardIcon);
		_c._friendCardLevel.text = getCardLevelText(fiData.cardLevel);
		_c._friendCardStar.enabled = true;
		_c._friendCardStar.spriteName = "small_red_num" + fiData.cardRarity.ToString();
		
		//設定小圖icon的KeyDataScript
		GameObject iconObj = _c._friendCardIcon.transform.parent.gameObject;
		// Same icon key handling as in setFriendItemInfo, so a click on the icon opens the
		// inviter's card.
		KeyDataScript kds = iconObj.GetComponent<KeyDataScript>();
		if(kds == null)
		{
			iconObj.AddComponent<KeyDataScript>().stringKey = fiData.uid;
			iconObj.GetComponent<KeyDataScript>().enabled = false;
		}
		else
		{ kds.stringKey = fiData.uid; }
		
		GameObject pushItem = gameObj.transform.Find("Friend_Card_Icon").gameObject;
		procMgr.SetAddonForwardEventPanelGameObject(pushItem);
	}
	
	/// <summary>
	/// (37)取得邀請函數量
	/// </summary>
	/// <returns>
	/// The invitation amount text.
	/// </returns>
	/// <param name='invitationAmount'>
	/// Invitation amount.
	/// </param>
	string getInvitationAmountText(int invitationAmount)
	{
		// Puts an NGUI color tag in front of the count in brackets; for example, 5 gives the tag
		// followed by "(5)".
		string colorStr = "[0c476b]";
		return colorStr + "(" + invitationAmount.ToString() + ")";
	}
	
	/// <summary>
	/// (37)取得過期邀請函時間
	/// </summary>
	/// <returns>
	/// The invitation time text.
	/// </returns>
	/// <param name='invitationTime'>
	/// Invitation time.
	/// </param>
	string getInvitationTimeText(uint invitationTime)
	{
		string invitationTimeString = string.Empty;
		// Remaining time is expiry minus now, both in client time, shown in its largest nonzero
		// unit. For example, 1 day 5 hours gives the Left text with 1 and the day unit. An expired
		// invitation gives negative parts and falls to LessOneMinute.
		DateTime invitationDateTime = GameTime.instance.serverTime2ClientTime(Convert.ToInt32(invitationTime));
		DateTime loginDateTime = GameTime.instance.clientTime;
		TimeSpan timesDifference = invitationDateTime - loginDateTime; 
		int second = timesDifference.Seconds;	
		int minute = timesDifference.Minutes;	
		int hour = timesDifference.Hours;
		int day = timesDifference.Days;
		if(day > 0)
		{ invitationTimeString = DefConst.DefString.Left + " " + day + DefConst.DefString.Day; }
		else if(hour > 0)
		{ invitationTimeString = DefConst.DefString.Left + " " + hour + DefConst.DefString.Hour; }
		else if(minute > 0)
		{ invitationTimeString =  DefConst.DefString.Left + " " + minute + DefConst.DefString.Minute; }
		else
		{ invitationTimeString = DefConst.DefString.LessOneMinute; }

		return invitationTimeString;
	}
	#endregion
	
#endregion
	
	#region (38)戰友與路人介面（合併介面）
	/// <summary>
	/// 物件：戰友背景項目 
	/// </summary>
	public class FightFriendItem
	{
		/// <summary>
		/// 物件集合
		/// </summary>
		public GameObject gameObj = null;
		
		//--------------------------------------------
		/// <summary>
		/// (38)背景
		/// </summary>
		public UISprite _background = null;
		/// <summary>
		/// (38)卡片小圖
		/// </summary>
		public UISprite _friendCardIcon = null;
		/// <summary>
		/// (38)卡片等級/Hp/Atk文字
		/// </summary>
		public UILabel _friendCardLevelHpAtk = null;
		/// <summary>
		/// (38)關係深度文字
		/// </summary>
		public UILabel _friendCloseness = null;
		/// <summary>
		/// (38)等級文字
		/// </summary>
		public UILabel _friendLevel = null;
		/// <summary>
		/// (38)大心物件
		/// </summary>
		public UISprite _friendBean = null;
		/// <summary>
		/// (38)大心數量文字
		/// </summary>
		public UILabel _friendBeanAmount = null;
		/// <summary>
		/// (38)名稱文字
		/// </summary>
		public UILabel _friendName = null;
		/// <summary>
		/// (38)卡片星星
		/// </summary>
		public UISprite _friendCardStar = null;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FightFriendItem"/> class.
		/// </summary>
		/// <param name='_gameObj'>
		/// _game object.
		/// </param>
		public FightFriendItem(GameObject _gameObj)
		{
			// Same paths as FriendItem, with one label shared by level, HP or attack and a bean
			// sprite with its amount label.
			gameObj = _gameObj;
			
			_background = gameObj.transform.Find("Friend_Background").GetComponent<UISprite>();
			_friendCardIcon = gameObj.transform.Find("Friend_Card_Icon/Icon").GetComponent<UISprite>();
			_friendCardLevelHpAtk = gameObj.transform.Find("Friend_Card_LevelHpAtk/Text").GetComponent<UILabel>();
			_friendCloseness = gameObj.transform.Find("Friend_Closeness/Text").GetComponent<UILabel>();
			_friendLevel = gameObj.transform.Find("Friend_Level/Text").GetComponent<UILabel>();
			_friendBean = gameObj.transform.Find("Friend_Bean/Sprite").GetComponent<UISprite>();
			_friendBeanAmount = gameObj.transform.Find("Friend_Bean/Text").GetComponent<UILabel>();
			_friendName = gameObj.transform.Find("Friend_Name/Text").GetComponent<UILabel>();
			_friendCardStar = gameObj.transform.Find("Friend_Star/Card_Text_Star").GetComponent<UISprite>();
		}
	}
	
	/// <summary>
	/// (38)設置戰友物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	/// <param name='bfData'>
	/// Battle friend data.
	/// </param>
	void setBattleFriendItemInfo(GameObject gameObj, BattleFriendData bfData)
	{
		// The icon key is written before the uid "0" check, so the no-partner row's icon also
		// carries "0".
		FightFriendItem _c = new FightFriendItem(gameObj);
		gameObj.SetActive(true);
		
		//設定小圖icon的KeyDataScript
		GameObject iconObj = _c._friendCardIcon.transform.parent.gameObject;
		KeyDataScript kds = iconObj.GetComponent<KeyDataScript>();
		if(kds == null)
		{
			iconObj.AddComponent<KeyDataScript>().stringKey = bfData.uid;
			iconObj.GetComponent<KeyDataScript>().enabled = false;
		}
		else
		{ kds.stringKey = bfData.uid; }
		
		GameObject pushItem = gameObj.transform.Find("Friend_Card_Icon").gameObject;
		procMgr.SetAddonForwardEventPanelGameObject(pushItem);
		
		//不使用夥伴
		if(bfData.uid == "0")
		{
			setNoUseBattleFriendItemInfo(gameObj);
			return;
		}
		
		_c._friendName.text = bfData.nickname;
		_c._friendLevel.text = getFriendLevelText(bfData.userLevel);
		
		//判斷是否還能取得大心
		bool showBean = PlayerData.instance.receivedBeanCount < 100;
		if(showBean && bfData.isFriend && bfData.useTimes != 0)
		{ showBean = false; }
		
		// Non-friends give 3; friends give closeness/20 + 5, with integer division and a cap of
		// 10. For example, closeness 45 gives 7 and closeness 200 gives 10.
		uint beanAmount = 3;
		if(bfData.isFriend)
		{ beanAmount = bfData.closeness / 20 + 5; }
		if(beanAmount > 10)
		{ beanAmount = 10; }
		
		_c._friendBean.enabled = showBean;
		if(showBean)
		{
			AssignUISpriteAtlas("iat103", "Icon", _c._friendBean, true);
			_c._friendBeanAmount.text = getBeanText(beanAmount);
		}
		else
		{ _c._friendBeanAmount.text = string.Empty; }
		
		_c._friendCloseness.text = getClosenessText(bfData.isFriend, bfData.closeness);
		
		PC pc = bfData.pc;
		getCardIconAtlas(pc.smallIconID, _c._friendCardIcon);
		
		//依照排序方式顯示等級/Hp/Atk
		int filterMode = Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/battlefriend"));
		if(filterMode == 3)
		{ _c._friendCardLevelHpAtk.text = pc.hp.ToString(); }
		else if(filterMode == 4)
		{ _c._friendCardLevelHpAtk.text = pc.attack.ToString(); }
		else
		{ _c._friendCardLevelHpAtk.text = getCardLevelText((uint)pc.level); }
		
		_c._friendCardStar.enabled = true;
		_c._friendCardStar.spriteName = "small_red_num" + pc.nowRare.ToString();
	}
	
	/// <summary>
	/// (38)設置不使用夥伴物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	void setNoUseBattleFriendItemInfo(GameObject gameObj)
	{
		// Blanks every part of a reused row; getFriendLevelText(0) returns null, so the level
		// label is empty too.
		FightFriendItem _c = new FightFriendItem(gameObj);
		
		_c._friendName.text = DefConst.DefString.DontUseFriend;
		_c._friendLevel.text = getFriendLevelText(0);
		_c._friendBean.enabled = false;
		_c._friendBeanAmount.text = string.Empty;
		_c._friendCloseness.text = string.Empty;
		// Clearing the atlas removes the card picture.
		_c._friendCardIcon.atlas = null;
		_c._friendCardLevelHpAtk.text = string.Empty;
		_c._friendCardStar.enabled = false;
	}
	#endregion
	
	#region (36)尋找好友介面

	/// <summary>
	/// 物件：尋找好友項目 
	/// </summary>
	public class FindFriendItem
	{
		/// <summary>
		/// 物件集合
		/// </summary>
		public GameObject gameObj = null;
		
		//--------------------------------------------
		
		/// <summary>
		/// (36)尋找好友按鈕物件
		/// </summary>
		public GameObject _findFriend_Btn = null;
		/// <summary>
		/// (36)尋找好友按鈕文字
		/// </summary>
		public UILabel _findFriend_BtnWord = null;
		/// <summary>
		/// (36)玩家個人UID物件
		/// </summary>
		public UILabel _playerUID = null;
		/// <summary>
		/// (36)玩家個人UID文字
		/// </summary>
		public UILabel _playerUIDWord = null;
		/// <summary>
		/// (36)尋找好友的UID物件
		/// </summary>
		public UILabel _friendUID = null;
		/// <summary>
		/// (36)尋找好友的UID文字
		/// </summary>
		public UILabel _friendUIDWord = null;
		
		/// <summary>
		/// (36)背景
		/// </summary>
		public UISprite _findFriend_Bg = null;
		
		/// <summary>
		/// (36)外框
		/// </summary>
		public UISprite _findFriend_Frame = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="FindFriendItem"/> class.
		/// </summary>
		/// <param name='_gameObj'>
		/// _game object.
		/// </param>
		public FindFriendItem(GameObject _gameObj)
		{
			// Finds the labels, button and background sprites of the search panel by path.
			gameObj = _gameObj;
			
			_playerUID = gameObj.transform.Find("Player_UID/Text").GetComponent<UILabel>();
			_playerUIDWord = gameObj.transform.Find("Player_UID/TitleText").GetComponent<UILabel>();
			_friendUID = gameObj.transform.Find("FriendUID_Input/Text").GetComponent<UILabel>();
			_friendUIDWord = gameObj.transform.Find("FriendUID_Input/TitleText").GetComponent<UILabel>();
			_findFriend_Btn = gameObj.transform.Find("FindFriend_Btn").gameObject;
			_findFriend_BtnWord = gameObj.transform.Find("FindFriend_Btn/Text").GetComponent<UILabel>();
			_findFriend_Bg = gameObj.transform.Find("Bg/FindFriend_Background").GetComponent<UISprite>();
			_findFriend_Frame = gameObj.transform.Find("FindFriend_Frame").GetComponent<UISprite>();
		}
	}
	
	/// <summary>
	/// 設置尋找好友物件
	/// </summary>
	/// <param name='gameObj'>
	/// _game object.
	/// </param>
	/// <param name='playerUID'>
	/// Player U.
	/// </param>
	/// <param name='bgSize'>
	/// Background size.
	/// </param>
	void setFindFriendItem(GameObject gameObj, string playerUID, int[] bgSize)
	{
		// Writes the player's UID and the fixed captions, then sizes the background and frame from
		// bgSize, given as width and height.
		gameObj.SetActive(true);
		FindFriendItem _c = new FindFriendItem(gameObj);
		
		_c._playerUID.text = playerUID;
		_c._playerUIDWord.text = DefConst.DefString.YourUID;
		_c._friendUID.text = string.Empty;
		_c._friendUIDWord.text = DefConst.DefString.InputInvitationFriendUID;
		_c._findFriend_BtnWord.text = DefConst.DefString.Find;
		
		GameObject pushItem = _c._friendUID.transform.parent.gameObject;
		procMgr.SetAddonForwardEventPanelGameObject(pushItem);
		
		
		//因為BG Sprite的下面是直接平鋪的所以不能直接拉高度，要改算Scale值來讓他拉高);
		
		//框顏色只能先設定為單純色
		
		//設置背景顏色
		string BGFile = "popupBg_tiled";
		// The background is tiled, so height comes from scaling the parent instead. For example,
		// with a 290-high tile and target 580, scale is 2.
		float scale = (float)bgSize[1] / (float)_c._findFriend_Bg.atlas.GetSprite(BGFile).height;
		_c._findFriend_Bg.width = bgSize[0];
		_c._findFriend_Bg.height = _c._findFriend_Bg.atlas.GetSprite(BGFile).height;
		// Width is set directly and height stays at one tile; the y scale on the parent stretches
		// it to the target height.
		_c._findFriend_Bg.gameObject.transform.parent.localScale = new Vector3(1, scale, 1);
		//設置框顏色
		_c._findFriend_Frame.width = _c._findFriend_Bg.width + 30;
		// The frame is 30 larger each way than the scaled background; with a 290 tile and scale 2
		// its height is 610.
		_c._findFriend_Frame.height = (int)(_c._findFriend_Bg.height * scale + 30);
		
	}
	#endregion
	
	#region Scene(3)內共用的方法處理
	
	/// <summary>
	/// 取得大心數量
	/// </summary>
	/// <returns>
	/// The bean text.
	/// </returns>
	/// <param name='beanAmoumt'>
	/// Bean amoumt.
	/// </param>
	private string getBeanText(uint beanAmoumt)
	{					
		// 0 gives null, so the label is emptied; otherwise a plus sign is added, for example 7
		// gives "+7".
		if(beanAmoumt == 0)
		{ return null; }
		
		return "+" + beanAmoumt;
	}
	
	/// <summary>
	/// (3)取得等級文字
	/// </summary>
	/// <returns>
	/// The friend level text.
	/// </returns>
	/// <param name='friendLevel'>
	/// Friend level.
	/// </param>
	private string getFriendLevelText(uint friendLevel)
	{
		string t = null;
		// Level 0 gives null, which leaves the label empty; setNoUseBattleFriendItemInfo relies on
		// this.
		if(friendLevel > 0)
		{ t = DefConst.DefString.LV + friendLevel; }
		return t; 
	}
	
	/// <summary>
	/// (3)取得離最後上線時間
	/// </summary>
	/// <returns>
	/// The login time text.
	/// </returns>
	/// <param name='friendLoginTime'>
	/// Friend login time.
	/// </param>
	private string getLoginTimeText(uint friendLoginTime)
	{
		string friendLoginString = string.Empty;
		// Elapsed time since the last login, shown in its largest nonzero unit. For example, 2
		// hours 10 minutes gives the hour form. Zero or negative elapsed time returns an empty
		// string.
		DateTime loginDateTime = GameTime.instance.serverTime2ClientTime(Convert.ToInt32(friendLoginTime));
		DateTime currentDateTime = GameTime.instance.clientTime;
		TimeSpan timesDifference = currentDateTime - loginDateTime; 
		int second = timesDifference.Seconds;	
		int minute = timesDifference.Minutes;	
		int hour = timesDifference.Hours;
		int day = timesDifference.Days;
		if(day > 0)
		{ friendLoginString = DefConst.DefString.LastLogin + " " + day + DefConst.DefString.Day + DefConst.DefString.Before; }
		else if(hour > 0)
		{ friendLoginString = DefConst.DefString.LastLogin + " " + hour + DefConst.DefString.Hour + DefConst.DefString.Before; }
		else if(minute > 0)
		{ friendLoginString =  DefConst.DefString.LastLogin + " " +  minute + DefConst.DefString.Minute + DefConst.DefString.Before; }
		else if(second > 0)
		{ friendLoginString =  DefConst.DefString.LastLogin1Min; }
		
		return friendLoginString;
	}	
	/// <summary>
	/// (3)取得關係深度文字
	/// </summary>
	/// <returns>
	/// The closeness text.
	/// </returns>
	/// <param name='isFriend'>
	/// Is friend.
	/// </param>
	/// <param name='friendCloseness'>
	/// Friend closeness.
	/// </param>
		private string getClosenessText(bool isFriend, uint friendCloseness = 0)
	{
		// Non-friends get the FriendsNeed text instead of a closeness number.
		if(isFriend)
		{ return  DefConst.DefString.Clossness + " " + friendCloseness; }
		return  DefConst.DefString.FriendsNeed;

	}
	
	/// <summary>
	/// 卡片等級文字
	/// </summary>
	/// <returns>
	/// The card level text.
	/// </returns>
	/// <param name='cardLevel'>
	/// Card level.
	/// </param>
	private string getCardLevelText(uint cardLevel)
	{
		return DefConst.DefString.LV + cardLevel;
	}
	
	/// <summary>
	/// 讀取卡片的圖片
	/// </summary>
	/// <param name='iconName'>
	/// 小圖檔名
	/// </param>
	/// <param name='sprite'>
	/// 放置圖片的Sprite物件
	/// </param>
	void getCardIconAtlas(string iconName, UISprite sprite)
	{
		// Loads the icon by name into the sprite through the shared Main helper.
		Main.SetIconUISprite(iconName, sprite);
	}
	
	#endregion
}
