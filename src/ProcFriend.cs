/*
 * Drives the friend screen: one main window switches between a chooser page, the friend list, a
 * friend search, received invitations and a list of battle helpers, with two sort dialogs
 * alongside. Entry is ReadParamater, then InitSetting, which loads sorted lists from PlayerData
 * managers and picks the starting page from the open type. Taps arrive through the onSelect
 * methods, which record the target UID in _itemUID. Message-box callbacks and server reply
 * handlers later read it back. Invitation deletions are only queued while the screen is open, and
 * are sent to the server in one batch when it hides or is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Screen process that owns the friend windows, the cached lists they display and the
/// pending-deletion queue.
/// </summary>
public class ProcFriend : EldaTor.ProcBase
{

	/// <summary>
	/// Read from the first entry of the open parameters; it decides which pages are reachable and
	/// where the back button leads.
	/// </summary>
	public DefConst.FriendOpentype openType;
	/// <summary>
	/// Only assigned when openType is go-fight; it is passed on to the team-deploy screen when a
	/// helper is chosen.
	/// </summary>
	public DefConst.TeamDeployFriendListGoFightType teamDeployGoFightType;
	
	public enum WindowType
	{
		CHOOSE,		//選擇
		FRIEND,		//好友
		FIND_FRIEND,//查詢好友
		INVITE,		//邀請
		
		FIGHT_FRIEND,	//對打好友
	}
	/// <summary>
	/// Persists across InitSetting calls and is reset to CHOOSE only in V_Proc_Destroy, so
	/// reopening without destruction restores the last page.
	/// </summary>
	public WindowType _now_WindowType;

	/// <summary>
	/// Copied from PlayerData in InitSetting.
	/// </summary>
	public uint friendLimit;
	/// <summary>
	/// Local copies of the manager lists, already sorted; deletions edit these lists, and
	/// RefreshUIData redraws from them.
	/// </summary>
	public List<FriendData> friendList = new List<FriendData>();
	public List<BattleFriendData> battleFriendList_Friend = new List<BattleFriendData>();
	public List<BattleFriendData> battleFriendList_Passby = new List<BattleFriendData>();
	public List<Invitation> invitationList = new List<Invitation>();

	/// <summary>
	/// UID of the item the player last acted on; every callback and reply handler below uses it, so
	/// a new selection before a reply arrives changes what the reply applies to.
	/// </summary>
	private string _itemUID;

	private WndFriend _FriendWnd;
	private FriendSortWnd _FriendSortWnd;
	private BattleFriendSortWnd _BattleFriendSortrWnd;

	/// <summary>
	/// Counts windows still animating in a scene transition; the matching finish method reports to
	/// procMgr only when it reaches zero.
	/// </summary>
	private int transformSceneCounter;

	/// <summary>
	/// UIDs whose invitations the player deleted or accepted; sendDeleteInvitation sends them as
	/// one request, removes them from invitationMgr and empties the queue.
	/// </summary>
	public List<string> deleteInvitationList = new List<string>();

	//override function.
	//=============================
	//****************************
	//=============================
	protected override void V_Proc_Create ()
	{
		// AddWnd registration is enabled only for the three calls below and turned off again
		// afterwards.
		bEnableAddWnd = true;

		_FriendWnd = new WndFriend( this );
		AddWnd ("aFriendMainWnd", _FriendWnd);

		_FriendSortWnd = new FriendSortWnd( this );
		AddWnd ("aFriendSortWnd", _FriendSortWnd);

		_BattleFriendSortrWnd = new BattleFriendSortWnd( this );
		AddWnd ("aBattleFriendSortWnd", _BattleFriendSortrWnd);
		
		bEnableAddWnd = false;

	}//func end.

	protected override void V_Create_End()
	{
		// Each sort window is shown and hidden once here, so both are hidden when creation
		// finishes.
		_FriendSortWnd.ShowFriendSort();
		_FriendSortWnd.HideFriendSort();

		_BattleFriendSortrWnd.ShowBattleFriendSort();
		_BattleFriendSortrWnd.HideBattleFriendSort();
	}

	public override void ReadParamater (ArrayList tmpParList)
	{
		// The second parameter is read only in go-fight mode, so callers in the other mode may
		// pass a single entry.
		openType = (DefConst.FriendOpentype)(int)parList[0];
		if (openType == DefConst.FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT) {
			teamDeployGoFightType = (DefConst.TeamDeployFriendListGoFightType)(int)parList[1];
		}


	}//func end.

	public override void InitSetting ()
	{
		Main.Instance.backgroundMgr.ShowByProcID();

		_FriendWnd.setFriendScrollView();
		// Friends newest-joined first; battle helpers are split into friends and passers-by, both
		// ordered by level; invitations by latest expiration first.
		friendList = PlayerData.instance.friendDataManager.getFriendListByOrder (FriendDataManager.FriendListOrderType.ORDER_BY_JOIN_TIME_DESC);
		battleFriendList_Friend = PlayerData.instance.battleFriendDataManager.GetBattleFriendListByOrder (true, false, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_LV);
		battleFriendList_Passby = PlayerData.instance.battleFriendDataManager.GetBattleFriendListByOrder (false, true, BattleFriendDataManager.BattleFriendListOrderType.ORDER_BY_LV);
		invitationList = PlayerData.instance.invitationMgr.getInvitationListByOrder (InvitationManager.InvitationListOrderType.ORDER_BY_EXPIRATION_TIME_DESC);
		friendLimit = (uint)PlayerData.instance.friendLimit;

		_FriendWnd.initTransformSceneIn ();
		_FriendSortWnd.initSetting ();
		_BattleFriendSortrWnd.initSetting ();

		// Applies the sort each dialog currently holds, so the lists appear in the order the
		// player last chose.
		_FriendWnd.ExecSortFriend (_FriendSortWnd.sortType);
		_FriendWnd.ExecSortBattleFriend (_BattleFriendSortrWnd.sortType);

		switch (openType)
		{
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_NOT_GO_FIGHT:
			// Whatever page was current is kept and redrawn; if it was FIGHT_FRIEND in this mode,
			// no page is set.
			if (_now_WindowType == WindowType.CHOOSE)
			{
				_now_WindowType	= WindowType.CHOOSE;
				_FriendWnd.setPage	( _now_WindowType );
			}
			else if (_now_WindowType == WindowType.FRIEND)
			{
				_now_WindowType	= WindowType.FRIEND;
				_FriendWnd.setPage	( _now_WindowType );
			}
			else if (_now_WindowType == WindowType.FIND_FRIEND)
			{
				_now_WindowType	= WindowType.FIND_FRIEND;
				_FriendWnd.setPage	( _now_WindowType );
			}
			else if (_now_WindowType == WindowType.INVITE)
			{
				_now_WindowType	= WindowType.INVITE;
				_FriendWnd.setPage	( _now_WindowType );
			}
			break;
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT:
			// Go-fight mode always opens on the helper list, whatever page was stored.
			_now_WindowType	= WindowType.FIGHT_FRIEND;
			_FriendWnd.setPage	( _now_WindowType );
			break;
		default:
			Debug.LogError	("好友介面沒有"+openType+"的開啟模式");
			break;
		}
	}//func end.

	public override void Show ()
	{
		_FriendWnd.visible = true;
		
		// Existing observer links are destroyed before the six reply subjects are attached.
		ObserverLinker_Destroy	();
		
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_DELETE_INVITATION_REPLY ).observer	);	
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_DELETE_FRIEND_REPLY ).observer			);	
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_ACCEPT_FRIEND_INVITATION_REPLY ).observer	);
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_LOAD_PLAYER_INFO_REPLY ).observer			);	
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_SEND_FRIEND_INVITATION_REPLY ).observer	);
		
		attachNetReplyObserver( EldaTor.NetReplyCollect.GetReplySubject( eNetCmd.NC_GET_INVITATION_HELP_CARD_INFO_REPLY ).observer );

	}//func end.

	public override void Hide ()
	{
		_FriendWnd.visible = false;

		// Queued invitation deletions are flushed before the reply observers are detached.
		sendDeleteInvitation();

		ObserverLinker_Destroy();
	}//func end.

	protected override void V_Proc_Destroy()
	{
		_now_WindowType = WindowType.CHOOSE;
		// Also flushes the deletion queue, in case the process is destroyed without a Hide.
		sendDeleteInvitation();
	}

	protected override void V_OnNguiEvent( aNguiEvent e )
	{
		// A press on the full-screen receiver closes both the receiver and the message box opened
		// in afterTransformSceneIn.
		if ( e.eventType == NguiEventType.onPress && e.fromGameObj != null && e.fromGameObj.name == "FullScreenReceiver" )
		{
			EldaTor.MainBaseBehaviour.procMgr.HideFullScreenReceiver();
			EldaTor.MainBaseBehaviour.procMgr.HideMsgBox( false );
		}
	}

	protected override void V_onNetReplySubjectNotify( EldaTor.UjSubject suject , eSubjectKind notifyKind , ArrayList args )
	{
		switch( notifyKind )
		{
		case eSubjectKind.ON_DELETE_FRIEND_REPLY:
			// The friend is removed from the battle helper data at once; removal from the friend
			// list waits until the player confirms this message and CB_DeleteFriend runs.
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.DeleteFriendSuccess, new string[]{ DefConst.DefString.Confirm } , CB_DeleteFriend, null );
			PlayerData.instance.battleFriendDataManager.DeleteFriendBattlePCList( _itemUID );
			break;
		case eSubjectKind.ON_DELETE_INVITATION_REPLY:
			break;
		case eSubjectKind.ON_ACCEPT_INVITATION_REPLY:
			// The first argument is a reply code: 0 shows the success message, 320003 drops the
			// invitation locally, and any other code does nothing.
			int tmpReply = (int)args[ 0 ];
			switch( tmpReply )
			{
			case 0:
				EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1009");
				// The invitation is still in invitationMgr here because manager removal waits for
				// sendDeleteInvitation.
				Invitation data = PlayerData.instance.invitationMgr.GetInvitation( _itemUID );
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, data.nickname+ DefConst.DefString.BeFriend, new string[]{ DefConst.DefString.Confirm } , CB_AcceptInvitation, null );
				break;
			case 320003:
				CB_DeleteInvitation (DefConst.MsgBoxBtnID.BTN1);
				break;
			}
			
			break;
		case eSubjectKind.ON_SEND_INVITATION_REPLY:
			break;
		case eSubjectKind.ON_LOAD_PLAYER_INFO_REPLY:
			string UID = (string)args[ 0 ];
			string nickname  = (string)args[ 1 ];
			// A reply for a UID other than the one searched is shown as a search error; on a match
			// the dialog offers Send Invitation (BTN1) or Cancel (BTN2).
			if ( UID != _itemUID )
			{
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.FindFriendError, new string[]{ DefConst.DefString.Confirm } );
			}
			else
			{
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, nickname +"\n"+DefConst.DefString.PlayerID+" :"+UID, new string[]{ DefConst.DefString.SendInvitation,DefConst.DefString.Cancel } , CB_SendInvitation, null );
			}
			break;
		case eSubjectKind.ON_GET_INVITATION_HELP_CARD_INFO_REPLY:
			// The helper card is the fourth reply argument; its id, level and rarity are copied
			// into the cached invitation before the card view opens.
			PC helpCardPC = (PC)args[ 3 ];
			Invitation tmpInvitation = PlayerData.instance.invitationMgr.GetInvitation( _itemUID );
			tmpInvitation.cardId = helpCardPC.CardID;
			tmpInvitation.cardLevel = (uint)helpCardPC.level;
			tmpInvitation.cardRarity = (uint)helpCardPC.nowRare;

			OpenCardInfo(helpCardPC, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE , eProcID.CardList_ViewCardInfo); 
			break;
		}
	}

	/// <summary>
	/// Each CB_ callback ignores the clicked button except CB_SendInvitation and
	/// CB_ExpandFriendLimit, and acts on _itemUID.
	/// </summary>
	void CB_DeleteFriend( DefConst.MsgBoxBtnID ID = DefConst.MsgBoxBtnID.BTN1)
	{
		doDeleteFriend( _itemUID );
	}
	void CB_DeleteInvitation( DefConst.MsgBoxBtnID ID = DefConst.MsgBoxBtnID.BTN1)
	{
		doDeleteInvitation( _itemUID );
	}

	void CB_AcceptInvitation( DefConst.MsgBoxBtnID ID = DefConst.MsgBoxBtnID.BTN1)
	{
		doAcceptInvitation( _itemUID );
	}

	void CB_SendInvitation( DefConst.MsgBoxBtnID ID = DefConst.MsgBoxBtnID.BTN1)
	{
		switch( ID )
		{
		case DefConst.MsgBoxBtnID.BTN1: // 送出邀請
			doSendInvitation( _itemUID );
			break;
		case DefConst.MsgBoxBtnID.BTN2: // 取消
			break;
		}
	}
	void CB_ExpandFriendLimit ( DefConst.MsgBoxBtnID ID = DefConst.MsgBoxBtnID.BTN1)
	{
		switch( ID )
		{
		case DefConst.MsgBoxBtnID.BTN1: // 擴充好友上限
			// Expanding the limit begins by requesting store data from the server.
			NetRequest.instance.requestLoadStoreInfo ();
			break;
		case DefConst.MsgBoxBtnID.BTN2: // 取消
			break;
		}
	}

	/// <summary>
	/// Redraws the current page from the local lists.
	/// </summary>
	private void RefreshUIData()
	{
		_FriendWnd.setPage( _now_WindowType );
	}
	
	/// <summary>
	/// Function IDs 1, 2 and 3 open the friend, search and invite pages through an animated
	/// transition; any other ID is logged.
	/// </summary>
	public void onSelectFunctionItem( uint iFunctionID_ )
	{
		switch( iFunctionID_ )
		{
		case 1://好友
			switchToFriendWindow();
			break;
		case 2://查詢好友
			switchToFindFriendWindow();
			break;
		case 3://邀請
			switchToInviteWindow();
			break;
		default:
			Debug.LogError("沒有編號"+iFunctionID_+"可以開啟的介面" );
			break;
		}
	}//func end.

	public void onSelectFriendItem( string iFriendID_)
	{
		_itemUID = iFriendID_;
		string name = PlayerData.instance.friendDataManager.GetFriendData(iFriendID_).nickname;
		string Msg = name+"\n"+DefConst.DefString.UID+iFriendID_;
		// Buttons map to AfterShowPopUp as BTN1 Delete and BTN2 Close.
		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, Msg, new string[]{ DefConst.DefString.Delete,DefConst.DefString.Close } , AfterShowPopUp, null);
	}
	public void onSelectInviteItem( string iIviteID_ )
	{
		// With 50 friends and a limit of 50 the check fails and the expand-limit prompt appears
		// instead; _itemUID is left unchanged.
		if (friendList.Count >=  PlayerData.instance.friendLimit)
		{
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.ReachFriendLimit, new string[]{DefConst.DefString.AddLimit,DefConst.DefString.Close}, CB_ExpandFriendLimit, null );
			return;
		}
		_itemUID = iIviteID_;
		string name = PlayerData.instance.invitationMgr.GetInvitation(iIviteID_).nickname;
		string Msg = name+"\n"+DefConst.DefString.UID+iIviteID_;
		// BTN1 accepts, BTN2 deletes and BTN3 closes, as handled in AfterShowPopUp.
		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, Msg, new string[]{ DefConst.DefString.AddFriend,DefConst.DefString.Delete,DefConst.DefString.Close } , AfterShowPopUp, null);
	}
	public void onSelectFightFriendItem( string iFightFriendID_)
	{
		_itemUID = iFightFriendID_;

		// The chosen helper UID is stored globally before the team-deploy screen opens.
		GlobalData.instance.battleHelperUID = iFightFriendID_;

		int[,] DeckDatas = PlayerData.instance.deckMgr.GetDecks();
		PC showData = PlayerData.instance.battleFriendDataManager.GetBattleFriendData( iFightFriendID_ ).pc;
		
		// UID "0" is passed to team deploy with no helper card.
		if ( iFightFriendID_ == "0" )
		{
			showData = null;
		}

		// Team deploy receives, in order: open type, helper card or null, all decks, the deck in
		// use and the go-fight type.
		ArrayList Par = new ArrayList()
		{ 
			DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST,
			showData,
			DeckDatas,
			GlobalData.instance.useDeckID,
			teamDeployGoFightType
		};
		EldaTor.MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.DevTeamDeploy, Par );
	}

	public void onSelectFindFriendBtn( string FriendUID_ )
	{
		_itemUID = FriendUID_;

		// This check compares against friendDataManager.Limit, not the friendLimit field used by
		// onSelectInviteItem.
		if (friendList.Count < PlayerData.instance.friendDataManager.Limit)
		{
			NetRequest.instance.requestLoadPlayerInfo(FriendUID_);
		}
		else
		{
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.ReachFriendLimit, new string[]{DefConst.DefString.AddLimit,DefConst.DefString.Close}, CB_ExpandFriendLimit, null );
		}
	}

	public void onSelectCardIcon( string ItemUID)
	{
		_itemUID = ItemUID;
		
		PC thisPC = new PC();
		
		switch(_now_WindowType)
		{
		// Friend and helper cards come from local data. Invitation cards are requested from the
		// server and shown when ON_GET_INVITATION_HELP_CARD_INFO_REPLY arrives. Other pages ignore
		// the tap.
		case WindowType.FRIEND:
			thisPC = PlayerData.instance.friendDataManager.GetFriendData( ItemUID ).pc;
			
			if( thisPC == null )
			{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.Error, DefConst.DefString.NoData, new string[]{ DefConst.DefString.Confirm}, null, null );
			}
			else
			{
				OpenCardInfo(thisPC, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE , eProcID.CardList_ViewCardInfo); 
			}
			break;
		case WindowType.INVITE:
			NetRequest.instance.requestGetInvitationHelpCardInfo(ItemUID);
			break;
		case WindowType.FIGHT_FRIEND:
			// UID "0" has no card to show.
			if( ItemUID == "0" )
			{
				return;
			}
			else
			{
				thisPC = PlayerData.instance.battleFriendDataManager.GetBattleFriendData( ItemUID ).pc;
				
				if( thisPC == null )
				{
					EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.Error, DefConst.DefString.NoData, new string[]{ DefConst.DefString.Confirm}, null, null );
				}
				else
				{
					OpenCardInfo(thisPC, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE , eProcID.CardList_ViewCardInfo);
				}
			}
			break;
		}
	}

	public void onSelectBackBtn()
	{
		switch(openType)
		{
		// In normal mode back first returns from a sub-page to the chooser, and leaves for the
		// main page only from the chooser.
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_NOT_GO_FIGHT:
			if(_now_WindowType == WindowType.CHOOSE)
			{
				ArrayList Par = new ArrayList() { };
				EldaTor.MainBaseBehaviour.procMgr.switchToProc( eProcID.MainPage, Par );
			}
			else
			{
				switchToChooseWindow();
			}
			break;
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT:
			// In go-fight mode back pops this process, passing the sub-zone list open type to the
			// screen beneath.
			ArrayList zonePar = new ArrayList() { DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST };
			EldaTor.MainBaseBehaviour.procMgr.popAndSwitchToProc( zonePar, false );
			break;
		}

	}//func end.

	public void onSelectFilterBtn()
	{
		// Only the helper and friend pages have a sort dialog; the filter button does nothing
		// elsewhere.
		if (_now_WindowType == WindowType.FIGHT_FRIEND) {
			OpenBattleFriendSort();
		} else if (_now_WindowType == WindowType.FRIEND) {
			OpenFriendSort();
		}
	}//func end.


	public void checkInputTextError()
	{
		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.defaultStr0225, new string[]{ DefConst.DefString.Confirm });
	}

	public void checkFindUIDError()
	{
		string tmpDefString = DefConst.DefString.defaultStr0226;
			
		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, tmpDefString, new string[]{ DefConst.DefString.Confirm });
	}
	
	//private
	//============================================
	private void switchToChooseWindow()
	{
		// Each page switch locks input in procMgr and the window, plays the out animation, sets
		// the page in its callback, plays the in animation, then unlocks in
		// afterTransformSceneUnlockInput.
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_FriendWnd.LockInput();
		_FriendWnd.transformSceneOut( ReallySwitchToChooseWindow);
	}
	private void switchToFriendWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_FriendWnd.LockInput();
		_FriendWnd.transformSceneOut( ReallySwitchToFriendWindow);
	}
	private void switchToFindFriendWindow()
	{

		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_FriendWnd.LockInput();
		_FriendWnd.transformSceneOut( ReallySwitchToFindFriendWindow);
	}
	private void switchToInviteWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_FriendWnd.LockInput();
		_FriendWnd.transformSceneOut( ReallySwitchToInviteWindow);
	}
	private void switchToFightFriendWindow()
	{
		EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
		_FriendWnd.LockInput();
		_FriendWnd.transformSceneOut( ReallySwitchToFightFriendWindow);
	}

	/// <summary>
	/// The page type is stored before setPage so later callbacks see the new page.
	/// </summary>
	private void ReallySwitchToChooseWindow()
	{
		_now_WindowType	= WindowType.CHOOSE;
		_FriendWnd.setPage	( _now_WindowType );
		_FriendWnd.transformSceneIn	( afterTransformSceneUnlockInput);
	}

	private void ReallySwitchToFriendWindow()
	{
		_now_WindowType	= WindowType.FRIEND;
		_FriendWnd.setPage	( _now_WindowType );
		_FriendWnd.transformSceneIn	( afterTransformSceneUnlockInput);
	}
	private void ReallySwitchToFindFriendWindow()
	{
		_now_WindowType	= WindowType.FIND_FRIEND;
		_FriendWnd.setPage	( _now_WindowType );
		_FriendWnd.transformSceneIn	( afterTransformSceneUnlockInput);
	}
	private void ReallySwitchToInviteWindow()
	{
		_now_WindowType	= WindowType.INVITE;
		_FriendWnd.setPage	( _now_WindowType );
		_FriendWnd.transformSceneIn	( afterTransformSceneUnlockInput);
	}
	private void ReallySwitchToFightFriendWindow()
	{
		_now_WindowType	= WindowType.FIGHT_FRIEND;
		_FriendWnd.setPage	( _now_WindowType );
		_FriendWnd.transformSceneIn	( afterTransformSceneUnlockInput);
	}

	private void afterTransformSceneUnlockInput()
	{
		EldaTor.MainBaseBehaviour.procMgr.UnLockInput(null);
		_FriendWnd.UnlockInput();
	}
	
	/// <summary>
	/// Opens the card view with a one-card list holding only the shown card.
	/// </summary>
	private void OpenCardInfo(PC showData, DefConst.CardInfoOpenType cardInfoOpenType , eProcID procID_)
	{
		List<PC> pcList = new List<PC>();
		pcList.Add(showData);
		
		ArrayList Par = new ArrayList()
		{	
			DefConst.CardInfoParamType.FRIEND,
			showData,
			pcList,
			cardInfoOpenType,
			DefConst.CardInfoOpenWndType.CARDINFO
		};
		EldaTor.MainBaseBehaviour.procMgr.pushAndSwitchToProc( procID_, Par );
	}
	
	private void AfterShowPopUp( DefConst.MsgBoxBtnID clickBtnID )
	{
		
		switch( _now_WindowType )
		{
		case WindowType.FRIEND:
			if( clickBtnID == DefConst.MsgBoxBtnID.BTN1 )
			{ 
				FriendData data = PlayerData.instance.friendDataManager.GetFriendData( _itemUID );
				
				// The confirm dialog lists Cancel first, so Confirm arrives as BTN2 in
				// popUp_deleteFriend.
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( string.Empty, DefConst.DefString.DeleteFriend+" "+data.nickname+" "+DefConst.DefString.Question, new string[]{ DefConst.DefString.Cancel,DefConst.DefString.Confirm }, popUp_deleteFriend, null );
			}
			else if ( clickBtnID == DefConst.MsgBoxBtnID.BTN2 )
			{
				// 取消
			}
			else
			{
				Debug.LogError( "PopUp上沒有編號"+clickBtnID+"的按鈕" );
			}
			break;
		case WindowType.INVITE:
			if( clickBtnID == DefConst.MsgBoxBtnID.BTN1 )
			{
				// Accepting goes to the server first; local updates follow in the
				// ON_ACCEPT_INVITATION_REPLY handler.
				NetRequest.instance.requestAcceptFriendInvitation( _itemUID );
			}
			else if ( clickBtnID == DefConst.MsgBoxBtnID.BTN2 )
			{
				EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.DeleteInvitation+DefConst.DefString.Question, new string[]{ DefConst.DefString.Cancel,DefConst.DefString.Confirm }, popUp_deleteInvitation, null );
			}
			else if ( clickBtnID == DefConst.MsgBoxBtnID.BTN3 )
			{
				// 取消
			}
			else
			{
				Debug.LogError( "PopUp上沒有編號"+clickBtnID+"的按鈕" );
			}
			break;
		default:
			Debug.LogError( "沒有此模式的Popup觸發事件!" );
			break;
		}
	}

	private void popUp_deleteFriend( DefConst.MsgBoxBtnID clickBtnID )//刪除好友
	{
		// BTN2 is Confirm in the dialog built by AfterShowPopUp; anything else cancels.
		if( clickBtnID != DefConst.MsgBoxBtnID.BTN2 )
			return;

		// Only the request is sent here; local lists change after the reply and the player's
		// confirmation.
		NetRequest.instance.requestDeleteFriend( _itemUID );

	}

	private void popUp_deleteInvitation( DefConst.MsgBoxBtnID clickBtnID )//刪除邀請
	{
		if( clickBtnID != DefConst.MsgBoxBtnID.BTN2 )
			return;

		// Deleting an invitation contacts no server here; it is queued for sendDeleteInvitation.
		doDeleteInvitation( _itemUID );

	}

	private void onSelectWriteLetter( string UID )//寫信
	{
		EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.UnderConstruction, new string[]{DefConst.DefString.Close} );
	}


	/**private function
	 *
	 ************************/
	private void doDeleteFriend( string UID )
	{
		// Removes the first friend whose uid matches from both managers and the local list; the
		// page is redrawn even if no entry matched.
		for( int tmpI = 0 ; tmpI < friendList.Count ; ++tmpI )
		{
			
			if( friendList[ tmpI ].uid == UID )
			{
				PlayerData.instance.friendDataManager.RemoveFriendData( friendList[ tmpI ].uid );
				PlayerData.instance.battleFriendDataManager.DeleteFriendBattlePCList(friendList[ tmpI ].uid);

				friendList.Remove( friendList[ tmpI ] );
				break;
			}
		}
		RefreshUIData();
	}

	private void doAcceptInvitation( string UID )
	{
		doDeleteInvitation ( UID );
		// The friend list is reloaded from the manager rather than edited, to pick up the new
		// friend.
		friendList = PlayerData.instance.friendDataManager.getFriendListByOrder (FriendDataManager.FriendListOrderType.ORDER_BY_JOIN_TIME_DESC);
		RefreshUIData();
	}

	private void doDeleteInvitation( string UID )
	{
		// Queued before the local search, so the UID is sent even if it is not in invitationList;
		// calling twice queues it twice.
		deleteInvitationList.Add (UID);
		
		for( int tmpI = 0 ; tmpI < invitationList.Count ; ++tmpI )
		{	
			if( invitationList[ tmpI ].uid == UID )
			{
				invitationList.Remove( invitationList[ tmpI ] );
				break;
			}
		}
		RefreshUIData();
	}

	private void sendDeleteInvitation ()
	{
		if (deleteInvitationList.Count != 0)
		{
			// All queued UIDs go in a single request, then each is removed from invitationMgr.
			NetRequest.instance.requestDeleteInvitation (deleteInvitationList);
			
			for (int tmpI = 0; tmpI < deleteInvitationList.Count; tmpI++)
			{
				PlayerData.instance.invitationMgr.RemoveInvitation (deleteInvitationList [tmpI]);
			}
		}
		// Cleared even when empty, so the queue always starts empty after a flush.
		deleteInvitationList.Clear();
	}

	private void doSendInvitation( string UID )
	{
		NetRequest.instance.requestSendFriendInvitation( UID );
	}

	protected override void V_TransformSceneOut() 
	{
		// One window takes part in the scene transition, so the counter starts at 1 and the first
		// finish callback completes it.
		transformSceneCounter = 1;	
		_FriendWnd.transformSceneOut( finishTransformSceneOut);
	}
	
	private void finishTransformSceneOut ()
	{
		transformSceneCounter--;
		if ( transformSceneCounter == 0)
		{
			EldaTor.MainBaseBehaviour.procMgr.finishTransformSceneOut();
		}
	}
	
	protected override void V_TransformSceneIn ()
	{
		transformSceneCounter = 1;	
		_FriendWnd.transformSceneIn( finishTransformSceneIn);
	}
	
	private void finishTransformSceneIn ()
	{
		transformSceneCounter--;
		if ( transformSceneCounter == 0)
		{
			EldaTor.MainBaseBehaviour.procMgr.finishTransformSceneIn();
			
			// The go-fight notice is shown only after procMgr has been told the transition
			// finished.
			afterTransformSceneIn();
		}
	}

	private void afterTransformSceneIn()
	{
		switch (openType)
		{
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_NOT_GO_FIGHT:
			break;
		case DefConst.FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT:
			// Remaining quota is 100 minus the count already received, floored at zero: 30
			// received shows 70, 120 received shows 0.
			int fightHelpTodayGetBean = 100 - PlayerData.instance.receivedBeanCount;
			if (fightHelpTodayGetBean < 0)
			{
				fightHelpTodayGetBean = 0;
			}
			string tmpStr = DefConst.DefString.SelectBattleFriend+"\n"+DefConst.DefString.TodayGetBeanQuota+":"+fightHelpTodayGetBean;
			// The notice has no buttons; it closes on a tap through the full-screen receiver (see
			// V_OnNguiEvent) or through this callback.
			EldaTor.MainBaseBehaviour.procMgr.ShowMsgBox( null, tmpStr, null, afterShowTodayGetBeanQuotaInfo, null ,1);
			EldaTor.MainBaseBehaviour.procMgr.ShowFullScreenReceiver( _FriendWnd.GetPanelGameObj());
			break;
		}
	}//func end.

	private void afterShowTodayGetBeanQuotaInfo( DefConst.MsgBoxBtnID btnIndex )
	{
		EldaTor.MainBaseBehaviour.procMgr.HideFullScreenReceiver();
	}//func end.

	protected override void V_LockInput ()
	{
		_FriendWnd.LockInput();
	}
	
	protected override void V_UnlockInput ()
	{
		_FriendWnd.UnlockInput();
	}	

	void OpenFriendSort ()	//開啟好友排序
	{
		_FriendSortWnd.ShowFriendSort();
	}//func end.
	public void SetFriendSort () //設定好友排序
	{
		// Re-sorts with the dialog's chosen type and redraws the current page; the dialog is
		// expected to call this after a choice.
		_FriendWnd.ExecSortFriend (_FriendSortWnd.sortType);
		_FriendWnd.setPage( _now_WindowType );
	}//func end.

	void OpenBattleFriendSort ()	//開啟對打好友排序
	{
		_BattleFriendSortrWnd.ShowBattleFriendSort();
	}//func end.
	public void SetBattleFriendSort () //設定對打好友排序
	{
		_FriendWnd.ExecSortBattleFriend (_BattleFriendSortrWnd.sortType);
		_FriendWnd.setPage( _now_WindowType );
	}//func end.

	public bool BattleFriendSortTypeByBean ()
	{
		// True only when the helper sort dialog's sort type is 1.
		if (_BattleFriendSortrWnd.sortType == 1)
		{
			return true;
		}
		return false;
	}//func end.
}//class end.
