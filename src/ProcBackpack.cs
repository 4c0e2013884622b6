/*
 * Drives a backpack screen. It creates a backpack window and a card-reveal window, reads its
 * opening mode from the parameter list, and switches between a choice menu, an item list, an
 * equipment list, a sell list and an equipment-picking mode. Each switch stores the current
 * WindowType and re-pages the backpack window between a slide-out and a slide-in. Selections open
 * message boxes whose button callbacks send network requests. The replies arrive in
 * V_onNetReplySubjectNotify, which shows the result, refreshes the list and may chain into a sell
 * request or a card reveal. Fields such as nowChooseEquipment, showItem and getCardList carry
 * state from the selection to the reply, so they must be set before the request goes out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using EldaTor;

public class ProcBackpack : ProcBase
{
	/// <summary>
	/// The value picks which list the backpack window shows, and how OnSelectEquipmentObject, Show,
	/// Hide and OnSelectBackBtn react.
	/// </summary>
	public enum WindowType
	{
		CHOOSELIST = 0,
		ITEMLIST,
		EQUIPMENTLIST,
		SELL_EQUIPMENT,
		CHOOSE_EQUIPMENT,
		CARD_PERFORMANCE
	}
	/// <summary>
	/// Current mode; V_Proc_Destroy resets it to CHOOSELIST.
	/// </summary>
	public WindowType _now_WindowType;
	private WndBackpack _BackpackWnd;
	public List<Item> _backpackList;
	public List<Equipment> _equipmentList;
	/// <summary>
	/// Page restored by InitSetting and after an item use; ReadParamater sets it to 1 when the
	/// process opens in CHOOSE_EQUIPMENT mode.
	/// </summary>
	public int _recordItemNowPage = 1;
	
	/// <summary>
	/// Uid of the equipment already on the slot being filled in CHOOSE_EQUIPMENT mode. When it is
	/// nonzero, finishTransformSceneIn opens that equipment's info box right after the slide-in.
	/// </summary>
	public int wearingEquipmentUid;
	private int nowChooseEquipmentUid;
	/// <summary>
	/// Equipment picked for removal or sale; the equip and sell reply handlers read it, so it must
	/// stay set until those replies arrive.
	/// </summary>
	private Equipment nowChooseEquipment;
	public DefConst.EquipmentPositionType nowChooseEquipmentPositionType;
	
	#region
	private WndShopPerformance _ShopPerformanceWnd;
	private Item showItem;
	/// <summary>
	/// Set when a card info process is pushed from the reveal, so that InitSetting on return
	/// restores the reveal instead of rebuilding the backpack list.
	/// </summary>
	private bool isFromCardInfo = false;
	/// <summary>
	/// Card ids owned before the last item use; passed to the reveal window together with
	/// getCardList.
	/// </summary>
	private List<int> haveCardIDList = new List<int>();
	private List<PC> getCardList = new List<PC>();
	#endregion

	public ProcBackpack()
	{

	}

	protected override void V_Proc_Create()
	{
		// Both windows are registered while bEnableAddWnd is true, and the flag is lowered once
		// they are added.
		bEnableAddWnd = true;
		// backpack
		_BackpackWnd = new WndBackpack(this);
		AddWnd("BackpackWnd", _BackpackWnd);

		_ShopPerformanceWnd = new WndShopPerformance(this);
		AddWnd("aShopPerformanceScreenWnd", _ShopPerformanceWnd);
		bEnableAddWnd = false;
	}
	protected override void V_Create_End()
	{
		
	}
	public override void ReadParamater(ArrayList tmpParList)
	{
		// Index 0 always holds the mode. Only CHOOSE_EQUIPMENT reads index 1 (worn equipment uid,
		// boxed int) and index 2 (slot position type); other modes keep the earlier values of
		// those fields.
		_now_WindowType = (WindowType)tmpParList[0];
		if(_now_WindowType == WindowType.CHOOSE_EQUIPMENT) {
			wearingEquipmentUid = (int)tmpParList[1];
			nowChooseEquipmentPositionType = (DefConst.EquipmentPositionType)tmpParList[2];
			_recordItemNowPage = 1;
		}
	}
	
	public override void InitSetting()
	{

		Main.Instance.backgroundMgr.ShowByProcID();

		if(isFromCardInfo )
		{
			isFromCardInfo = false;
			_now_WindowType = WindowType.CARD_PERFORMANCE;
			return;
		}
		// set scroll first time
		_BackpackWnd.setBackpackScrollView();
		// set page first time
		_BackpackWnd.setPage( _recordItemNowPage );
	}
	
	public override void Show()
	{
		_BackpackWnd.visible = true;

		// In reveal mode the title bar gets a return button that leads back to the item list, and
		// the reveal window is shown as well.
		if(_now_WindowType == WindowType.CARD_PERFORMANCE)
		{
			MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, new MainTitleWnd.CB_Btn( SwitchToItemListWindow ), null);
			_ShopPerformanceWnd.Show();
		}
		
		// ObserverLinker_Destroy runs before the three reply observers are attached; Hide makes
		// the same call.
		ObserverLinker_Destroy();
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_USE_BACKPACK_ITEM_REPLY).observer);
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY).observer);
		attachNetReplyObserver(EldaTor.NetReplyCollect.GetReplySubject(eNetCmd.NC_SELL_EQUIPMENT_REPLY).observer);
	}
	
	public override void Hide()
	{
		_BackpackWnd.visible = false;

		if(_now_WindowType == WindowType.CARD_PERFORMANCE)
		{
			_ShopPerformanceWnd.Hide();
		}
		
		ObserverLinker_Destroy();
	}
	
	protected override void V_Proc_Destroy()
	{
		_now_WindowType = WindowType.CHOOSELIST;
	}
	
	protected override void V_OnNguiEvent( aNguiEvent e )
	{
	}
	
	protected override void V_onNetReplySubjectNotify( UjSubject suject, eSubjectKind notifyKind, ArrayList args )
	{
		if(notifyKind == eSubjectKind.ON_USE_BACKPACK_ITEM_REPLY)
		{
			// The scroll camera's y is saved here and written back after setPage, so the list
			// keeps its scroll position. For example, a camera at y = -240 returns to -240 instead
			// of the top.
			float nowY = _BackpackWnd._scrollViewCamera.transform.localPosition.y;
			
			Item item = (Item) args[0];
			getCardList.Clear();
			haveCardIDList.Clear();
			showItem = item;
			bool isUse = false;
			if(item != null) {
				// This holds the player's collection list as it stands before Use(), so the reveal
				// can compare the pulled cards against what was already owned. It copies the list
				// rather than sharing the list object.
				haveCardIDList = new List<int>(PlayerData.instance.CardCollectionList);
				// Use() reports success. On success, type 5 shows the use message with no title,
				// type 4 builds the pulled cards and starts the reveal, and any other type shows
				// the message under a congratulations title.
				isUse = item.Use();

				if(isUse == true) {
					if(item.type == 5) {
						MainBaseBehaviour.procMgr.ShowMsgBox("", item.useMessage,  new string[]{ DefConst.DefString.Close}, null, null, 0);
					}
					else {
						if(item.type == 4) {
							
							JsonData extraData = item.extraData;
							if( extraData.Contains("card") ) {
								JsonData tmpCardData = extraData["card"];
								// The card entries are keyed by string indices, so a Count of 3
								// reads the keys "0", "1" and "2".
								for(int k=0; k<tmpCardData.Count; k++) {
									PC tmpPC = new PC();
									tmpPC = tmpPC.CreatePCFromJsonData(tmpCardData[k.ToString()]);
									getCardList.Add(tmpPC);
								}
							}
							SwitchToGetCardPerformance();
							// Returning here skips the page refresh and scroll restore below,
							// because the reveal takes over the screen.
							return;
						}
						else {
							MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.CongratulationsGetItem, item.useMessage,  new string[]{ DefConst.DefString.Close}, null, null, 0);
						}
					}
				}
				else {
					MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.UseItemError, string.Empty,  new string[]{ DefConst.DefString.Close}, null, null, 0);
				}
			}
			

			// Also reached when item is null or the use failed, so the list is refreshed in those
			// cases too.
			_BackpackWnd.setPage( _recordItemNowPage );
			
			_BackpackWnd._scrollViewCamera.transform.localPosition = new Vector3(_BackpackWnd._scrollViewCamera.transform.localPosition.x, nowY, _BackpackWnd._scrollViewCamera.transform.localPosition.z);
		}
		else if(notifyKind == eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY)
		{
			// In SELL_EQUIPMENT mode this reply is the first half of selling worn equipment, so
			// the sell request follows it.
			_BackpackWnd.UpdateEquipmentInfo(nowChooseEquipment);
			if(_now_WindowType == WindowType.SELL_EQUIPMENT) {
				NetRequest.instance.requestSellEquipment((int)nowChooseEquipment.UID);
			}
		}
		else if( notifyKind == eSubjectKind.ON_SELL_EQUIPMENT_REPLY)
		{
			// args[0] is the coin amount. The sold equipment is removed from the local manager and
			// the list goes back to page 1.
			int gotCoin = (int)args[0];
			AudioMgr.Instance.Play2DSound("a2d_sn1008");
			string msgText = string.Format(DefConst.DefString.SellEquipmentSuccess, gotCoin.ToString());
			msgText += "\n";			
			MainBaseBehaviour.procMgr.ShowMsgBox("", msgText, new string[]{DefConst.DefString.Confirm}, null, null, 0);
			PlayerData.instance.equipmentMgr.RemoveEquipment(nowChooseEquipment.UID);			
			_BackpackWnd.setPage(1);
			
		}
	}
	
	public void OnSelectChooseObject( uint chooseID )
	{
		// 0x01 opens the item list, 0x02 the equipment list, 0x03 the sell list; other ids are
		// ignored.
		switch( chooseID )
		{
		case 0x02:
			SwitchToEquipmentListWindow();
			break;
		case 0x03:
			SwitchToEquipmentSellListWindow();
			break;
		case 0x01:
			SwitchToItemListWindow();
			break;
		default:
			break;
		}
		
	}
	
	public void OnSelectEquipmentObject(uint equipmentUID)
	{
		switch(_now_WindowType) {
		case WindowType.EQUIPMENTLIST:
			Equipment tmpEquipment = PlayerData.instance.equipmentMgr.GetEquipment(equipmentUID);
			// Worn equipment asks for confirmation before removal; unworn equipment opens the
			// CheckList process with the equipment as its parameter.
			if(tmpEquipment.WearingCardUid != 0) {
				string[] btnText = new string[]
				{
					DefConst.DefString.Confirm,
					DefConst.DefString.Cancel
				};
				nowChooseEquipment = tmpEquipment;
				MainBaseBehaviour.procMgr.ShowMsgBox("", DefConst.DefString.EquipmentInUse, btnText, new ProcMessageBox.CB_messageBoxBtn( AfterSelectEquipmentRemove ));
				
			}
			else {
				ArrayList tmpParList = new ArrayList
				{
					DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT,
					tmpEquipment
				};
				
				// The list is stored in the inherited parList field as well as passed to the push.
				parList = tmpParList;
				MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			}
			break;
		case WindowType.CHOOSE_EQUIPMENT:
			Equipment selectEquipment = PlayerData.instance.equipmentMgr.GetEquipment (equipmentUID);
			// An unknown uid shows nothing.
			if (selectEquipment != null) {				
				nowChooseEquipmentUid = (int)equipmentUID;
				string[] btnTextB = new string[2];
				// The first button reads Detach for the equipment already on the slot and Attach
				// otherwise; AfterSelectEquipmentObject handles the choice.
				if( wearingEquipmentUid == equipmentUID ) btnTextB[0] = DefConst.DefString.Detach;
				else btnTextB[0] = DefConst.DefString.Attach;
				
				btnTextB[1] = DefConst.DefString.Close;
				MainBaseBehaviour.procMgr.ShowEquipmentInfo(selectEquipment, btnTextB, new ProcMessageBox.CB_messageBoxBtn( AfterSelectEquipmentObject ) );
			}
			
			break;
		case WindowType.SELL_EQUIPMENT:
			Equipment selectSellEquipment = PlayerData.instance.equipmentMgr.GetEquipment (equipmentUID);
			nowChooseEquipment = selectSellEquipment;
			string[] btnTextA = new string[] {
				DefConst.DefString.Confirm,
				DefConst.DefString.Cancel
			};
			string msgText = string.Format(DefConst.DefString.EquipmentSellConfirm, nowChooseEquipment.price);
			msgText += "\n";
			// Rarity 3 or above appends a blank line and an extra warning to the confirmation
			// text.
			if(selectSellEquipment.rarity >= 3) {
				msgText += "\n";		
				msgText += DefConst.DefString.SellEquipmentOverRare;
			}
			
			MainBaseBehaviour.procMgr.ShowMsgBox("", msgText, btnTextA, new ProcMessageBox.CB_messageBoxBtn( AfterSelectEquipmentSell ));
			break;
		}
	}
	
	private void AfterSelectEquipmentObject( DefConst.MsgBoxBtnID index )
	{
		// BTN1 pops back to the pushing process with the EQUIPMENT marker, the slot position and
		// the chosen uid; BTN2 only closes.
		switch(index)
		{
		case DefConst.MsgBoxBtnID.BTN1:
			ArrayList tmpParList = new ArrayList
			{
				DefConst.CardInfoParamType.EQUIPMENT,
				nowChooseEquipmentPositionType,
				nowChooseEquipmentUid
			};
			MainBaseBehaviour.procMgr.popAndSwitchToProc(tmpParList);
			
			break;
			// close
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		}
	}
	
	private void AfterSelectEquipmentRemove( DefConst.MsgBoxBtnID index )
	{
		switch(index)
		{
		case DefConst.MsgBoxBtnID.BTN1:
			PC tmpPC = PlayerData.instance.pcMgr.GetPC(nowChooseEquipment.WearingCardUid);
			// setWearing is called with the card that currently wears the equipment. The
			// dictionary value is read after that call, so it holds whatever WearingCardUid is
			// afterwards.
			nowChooseEquipment.setWearing(nowChooseEquipment.position, tmpPC);
			
			Dictionary<uint, uint> equipWithEquipmentUids = new Dictionary<uint, uint>();
			equipWithEquipmentUids.Add(nowChooseEquipment.UID, nowChooseEquipment.WearingCardUid);
			
			MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
			NetRequest.instance.requestEquipWithEquipment(equipWithEquipmentUids);
			
			break;
			// close
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		}
	}
	
	private void AfterSelectEquipmentSell( DefConst.MsgBoxBtnID index )
	{
		switch(index)
		{
		case DefConst.MsgBoxBtnID.BTN1:
			
			// Worn equipment first goes through the equip request, and the equip reply then sends
			// the sell request because the mode is SELL_EQUIPMENT. Unworn equipment is sold
			// directly.
			if(nowChooseEquipment.WearingCardUid != 0) {
				PC tmpPC = PlayerData.instance.pcMgr.GetPC(nowChooseEquipment.WearingCardUid);
				nowChooseEquipment.setWearing(nowChooseEquipment.position, tmpPC);
				
				Dictionary<uint, uint> equipWithEquipmentUids = new Dictionary<uint, uint>();
				equipWithEquipmentUids.Add(nowChooseEquipment.UID, nowChooseEquipment.WearingCardUid);
				
				MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
				NetRequest.instance.requestEquipWithEquipment(equipWithEquipmentUids);
			}
			else {
				NetRequest.instance.requestSellEquipment((int)nowChooseEquipment.UID);
			}
			
			break;
			// close
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		}
	}
		
	public void OnSelectItemObject()
	{
		Item selectedItem = _BackpackWnd.targetItemObj;
		string[] btnText;
		bool haveUserBtn = true;
		// Types 1 and 6 get only a Close button.
		if(selectedItem.type == 6) {
			haveUserBtn = false;
		}
		if(selectedItem.type == 1) {
			haveUserBtn = false;
		}
		
		if(haveUserBtn == true) {
			btnText = new string[]
				{
					DefConst.DefString.Use,
					DefConst.DefString.Close
				};
		}
		else {
			btnText = new string[]
				{
					DefConst.DefString.Close
				};
		}
		
		// Types 1, 4, 7 and 8 show the cannot-sell text in place of a price. Either way, the
		// button callback is the window's requestUseItemObj.
		if(selectedItem.type == 4 || selectedItem.type == 8 || selectedItem.type == 7 || selectedItem.type == 1 ) {
			
			MainBaseBehaviour.procMgr.ShowMsgBox( selectedItem.name, DefConst.DefString.SalePrice + DefConst.DefString.CantSell +"\n" + selectedItem.description, btnText, new ProcMessageBox.CB_messageBoxBtn( _BackpackWnd.requestUseItemObj ), null, 0 );			
		}
		else {
			MainBaseBehaviour.procMgr.ShowMsgBox( selectedItem.name, DefConst.DefString.SalePrice + selectedItem.sellPrice +"\n" + selectedItem.description, btnText, new ProcMessageBox.CB_messageBoxBtn( _BackpackWnd.requestUseItemObj ), null, 0 );
		}
		
	}
	
	private void SwitchToChooseListWindow()
	{
		// Each list switch follows the same pattern. It locks both inputs and slides out to the
		// right. The matching Really method then sets the mode, resets to page 1, slides in from
		// the left and unlocks in AfterTransformSceneUnlockInput.
		MainBaseBehaviour.procMgr.LockInput();
		_BackpackWnd.LockInput();
		
		_BackpackWnd._changePageOffsetDirection = "Right";
		
		_BackpackWnd.transformSceneOut( ReallySwitchToChooseListWindow );
	}
	
	private void SwitchToEquipmentListWindow()
	{
		MainBaseBehaviour.procMgr.LockInput();
		_BackpackWnd.LockInput();
		
		_BackpackWnd._changePageOffsetDirection = "Right";
		
		_BackpackWnd.transformSceneOut( ReallySwitchToEquipmentListWindow );
	}
	
	private void SwitchToEquipmentSellListWindow()
	{
		MainBaseBehaviour.procMgr.LockInput();
		_BackpackWnd.LockInput();
		
		_BackpackWnd._changePageOffsetDirection = "Right";
		
		_BackpackWnd.transformSceneOut( ReallySwitchToEquipmentSellListWindow );
	}
	
	private void SwitchToItemListWindow()
	{
		MainBaseBehaviour.procMgr.LockInput();
		_BackpackWnd.LockInput();
		
		_BackpackWnd._changePageOffsetDirection = "Right";
		
		// Leaving the reveal lets the reveal window play its exit instead of sliding the backpack
		// out.
		if(_now_WindowType != WindowType.CARD_PERFORMANCE)
		{
			_BackpackWnd.transformSceneOut( ReallySwitchToItemListWindow );
		}
		else
		{
			_ShopPerformanceWnd.leavePerformance( ReallySwitchToItemListWindow );
		}
	}
	
	public void SwitchToGetCardPerformance()
	{
		// Only the manager's input is locked here, and ReallySwitchToGetCardPerformance unlocks it
		// once the slide-in has started.
		MainBaseBehaviour.procMgr.LockInput();
		
		_BackpackWnd.transformSceneOut( ReallySwitchToGetCardPerformance );
	}
	
	private void ReallySwitchToChooseListWindow()
	{
		_now_WindowType = WindowType.CHOOSELIST;
		
		_BackpackWnd.setPage( 1 );
		
		_BackpackWnd._changePageOffsetDirection = "Left";
		
		_BackpackWnd.transformSceneIn(AfterTransformSceneUnlockInput );
	}
	
	private void ReallySwitchToEquipmentListWindow()
	{
		_now_WindowType = WindowType.EQUIPMENTLIST;
		
		_BackpackWnd.setPage( 1 );
		
		_BackpackWnd._changePageOffsetDirection = "Left";
		
		_BackpackWnd.transformSceneIn( AfterTransformSceneUnlockInput );
	}
	
	private void ReallySwitchToEquipmentSellListWindow()
	{
		_now_WindowType = WindowType.SELL_EQUIPMENT;
		
		_BackpackWnd.setPage( 1 );
		
		_BackpackWnd._changePageOffsetDirection = "Left";
		
		_BackpackWnd.transformSceneIn( AfterTransformSceneUnlockInput );
	}
	
	private void ReallySwitchToItemListWindow()
	{
		_now_WindowType = WindowType.ITEMLIST;
		
		_BackpackWnd.setPage( 1 );
		
		_BackpackWnd._changePageOffsetDirection = "Left";
		
		_BackpackWnd.transformSceneIn( AfterTransformSceneUnlockInput );
	}
	
	private void ReallySwitchToGetCardPerformance()
	{
		_now_WindowType = WindowType.CARD_PERFORMANCE;
		
		// The title bar has no buttons while the reveal plays; PerformEnd adds the return button
		// when it finishes.
		MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.NONE, DefConst.TitleBtnType.NONE, null, null);
		_ShopPerformanceWnd.SettingPerformanceData(getCardList, haveCardIDList, OnClickIcon, PerformEnd);
		_BackpackWnd.transformSceneIn( StartPerformance );
		
		MainBaseBehaviour.procMgr.UnLockInput();
	}
	
	public void StartPerformance()
	{
		_ShopPerformanceWnd.ShowPerformanceAction1();
	}
	
	void PerformEnd()
	{
		MainBaseBehaviour.procMgr.ShowMainTitleBarByType(showItem.name, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, new MainTitleWnd.CB_Btn( SwitchToItemListWindow ), null);
	}
	
	public void OnClickIcon(int key)
	{
		// key indexes getCardList, the cards handed to the reveal window.
		OpenCardInfo( getCardList[key] , DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE,eProcID.CardList_ViewCardInfo,DefConst.CardInfoOpenWndType.CARDINFO);
	}
	
	
	
	private void AfterTransformSceneUnlockInput()
	{
		MainBaseBehaviour.procMgr.UnLockInput();
		_BackpackWnd.UnlockInput();
	}
	
	private void OpenCardInfo(PC showData, DefConst.CardInfoOpenType cardInfoOpenType, eProcID procID_, DefConst.CardInfoOpenWndType cardInfoWndType)
	{
		isFromCardInfo = true;
		// The whole getCardList is passed along with the chosen card.
		ArrayList tmpParList = new ArrayList
		{
			DefConst.CardInfoParamType.SHOP,
			showData,
			getCardList,
			cardInfoOpenType,
			cardInfoWndType
		};
		MainBaseBehaviour.procMgr.pushAndSwitchToProc( procID_, tmpParList );
	}
	
	public void OnSelectBackBtn()
	{
		// CHOOSELIST goes to the main page with empty parameters. The three list modes return to
		// the choice menu. CHOOSE_EQUIPMENT pops to the process that pushed it. CARD_PERFORMANCE
		// has no case, so the back button does nothing there.
		switch(_now_WindowType) {
		case WindowType.CHOOSELIST:
			ArrayList tmpParList = new ArrayList
			{
			};
			MainBaseBehaviour.procMgr.switchToProc( eProcID.MainPage, tmpParList );
			break;
		case WindowType.ITEMLIST:
		case WindowType.EQUIPMENTLIST:
		case WindowType.SELL_EQUIPMENT:
			SwitchToChooseListWindow();
			break;
		case WindowType.CHOOSE_EQUIPMENT:
			MainBaseBehaviour.procMgr.popAndSwitchToProc();
			break;
		}
	}
	
	protected override void V_TransformSceneOut()
	{
		// Whole-process transitions use the same directions as the list switches, out to the right
		// and in from the left, and report completion to the process manager.
		_BackpackWnd._changePageOffsetDirection = "Right";
		_BackpackWnd.transformSceneOut(finishTransformSceneOut);
	}
	
	private void finishTransformSceneOut()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}

	protected override void V_TransformSceneIn()
	{
		_BackpackWnd._changePageOffsetDirection = "Left";
		_BackpackWnd.transformSceneIn(finishTransformSceneIn);
	}

	private void finishTransformSceneIn()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
		
		// After the slide-in, a nonzero worn uid opens that equipment's info box at once, routed
		// to the same AfterSelectEquipmentObject callback as a manual pick.
		if(wearingEquipmentUid != 0) {
			Equipment selectEquipment = PlayerData.instance.equipmentMgr.GetEquipment ((uint)wearingEquipmentUid);
			
			if (selectEquipment != null) {				
				nowChooseEquipmentUid = (int)wearingEquipmentUid;
				string[] btnText = new string[2];
				if( wearingEquipmentUid == 0 ) btnText[0] = DefConst.DefString.Attach;
				else btnText[0] = DefConst.DefString.Detach;
				
				btnText[1] = DefConst.DefString.Close;
				MainBaseBehaviour.procMgr.ShowEquipmentInfo(selectEquipment, btnText, new ProcMessageBox.CB_messageBoxBtn( AfterSelectEquipmentObject ) );
			}
		}
	}

	protected override void V_LockInput()
	{
		// Input locking is forwarded to the backpack window only.
		_BackpackWnd.LockInput();
	}
	
	protected override void V_UnlockInput()
	{
		_BackpackWnd.UnlockInput();
	}
	
}
