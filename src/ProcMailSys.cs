/*
 * Runs the mail screen, made of a list window and a detail window for one selected mail, and both
 * windows send their input into this class. Clicking a mail stores it in nowSelectMail, checks its
 * remaining time and fills the detail window. The detail button then sends either a delete or a
 * claim request for that same mail. Server replies for list upgrade, delete and claim arrive in
 * V_onNetReplySubjectNotify, which updates the local mail store and rebuilds the list at
 * recordNowPage. Reply observers are attached in Show and removed in Hide, and scene transitions
 * wait on a countdown of animating windows.
 */
using UnityEngine;
using System.Collections;
using EldaTor;
using System;
using static DefConst;

public class ProcMailSys : ProcBase
{
	#region 類別

	#region 普通

	/// <summary>
	/// Mail chosen by the last OnClickMail. The delete and claim replies act on this field, so it
	/// must still hold the mail the request was sent for when the reply arrives.
	/// </summary>
	public MailData nowSelectMail;

	#endregion

	#region 視窗

	WndMailSys _wndMailSys;
	WndMailComment _wndMailComment;

	#endregion

	#endregion

	#region 變數
	
	/// <summary>
	/// Set to 1 at the start of each transition because only the list window animates; the finish
	/// callbacks tell procMgr only once it drops to 0.
	/// </summary>
	int transformSceneCounter = 0;					//動態當前剩餘wnd數量

	/// <summary>
	/// Handed to setPageData after every list rebuild, so a refresh keeps the user on this page; it
	/// starts at the first page.
	/// </summary>
	public int recordNowPage = 1;//紀錄當前頁數

	#endregion

	#region 基本覆寫

	public ProcMailSys()
	{

	}

	protected override void V_Proc_Create()
	{
		// Window registration is open only between these two flag writes.
		bEnableAddWnd = true;

		_wndMailSys = new WndMailSys(this);
		AddWnd("aMailSystemWnd", _wndMailSys);

		_wndMailComment = new WndMailComment(this);
		AddWnd("aMailCommentWnd", _wndMailComment);

		bEnableAddWnd = false;
	}

	protected override void V_Create_End()
	{
		// The detail window stays hidden until OnClickMail fills it and shows it.
		_wndMailComment.visible = false;
	}

	public override void ReadParamater(ArrayList tmpParList)
	{
	}

	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();

		// The scroll view is prepared before the list window's own init runs.
		_wndMailSys.setScrollView();

		_wndMailSys.initSetting();
	}

	public override void Show()
	{
		_wndMailSys.visible = true;

		// Links are destroyed before attaching, and again in Hide, so the links made by this Show
		// replace any left from earlier.
		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_MAIL_LIST_UPGRADE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_MAIL_ONE_DELETE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_MAIL_GET_ITEM_REPLY).observer);
	}

	public override void Hide()
	{
		_wndMailComment.visible = false;

		ObserverLinker_Destroy();
	}

	protected override void V_Proc_Destroy()
	{
	}

	/// <summary>
	/// Turns a server time into a coarse remaining-time label that shows only the largest nonzero
	/// unit. Example: 90061 seconds left splits into 1 day, 1 hour, 1 minute and 1 second, so only
	/// the day count is shown. 59 seconds, or a negative remainder (all parts negative), falls
	/// through to the less-than-a-minute text.
	/// </summary>
	public string GetLimitTimeStr(int time)
	{
		string tmpRemainTimeStr = string.Empty;

		int tmpRemainTime = GameTime.instance.calcServerTimeLeft(Convert.ToInt32(time));

		DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Adding the remainder to the same base and then subtracting the base gives a TimeSpan of
		// exactly that many seconds, split into day, hour, minute and second parts.
		DateTime tmpNow = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(tmpRemainTime);

		TimeSpan ts1 = tmpNow.Subtract(baseTime);

		int tmpMin = ts1.Minutes;
		int tmpHour = ts1.Hours;
		int tmpDay = ts1.Days;
		int tmpSecond = ts1.Seconds;

		if (tmpDay > 0)
		{
			tmpRemainTimeStr = DefString.Left + " " + tmpDay + DefString.Day;
		}
		else if (tmpHour > 0)
		{
			tmpRemainTimeStr = DefString.Left + " " + tmpHour + DefString.Hour;
		}
		else if (tmpMin > 0)
		{
			tmpRemainTimeStr = DefString.Left + " " + tmpMin + DefString.Minute;
		}
		else
		{
			tmpRemainTimeStr = DefString.LessOneMinute;
		}

		return tmpRemainTimeStr;
	}

	#endregion

	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		switch (notifyKind)
		{
			case eSubjectKind.OC_MAIL_LIST_UPGRADE_REPLY:
				//已於主程序中將資料更新
				break;
			// Removes the selected mail from the local store by UID, relying on nowSelectMail
			// still pointing at the mail that was deleted.
			case eSubjectKind.OC_MAIL_ONE_DELETE_REPLY:
				//已於主程序中將資料更新
				PlayerData.instance.MailDatalMgr.RemoveMail(nowSelectMail.UID);
				break;
			// Plays the claim sound, then GotMailItemAndDelete shows what was received and removes
			// the mail.
			case eSubjectKind.OC_MAIL_GET_ITEM_REPLY:
				//已於主程序中將資料更新
				{
					AudioMgr.Instance.Play2DSound("a2d_sn1009");
					this.GotMailItemAndDelete();
				}
				break;
			default:
				break;
		}

		// Runs for every reply kind, including ones with no case above: the list window is reset
		// and then rebuilt from the mail store.
		_wndMailSys.ResetWnd();
		UpdateMailList();
	}

	/// <summary>
	/// Rebuilds the list first and then reapplies recordNowPage, so the page is chosen from the new
	/// data.
	/// </summary>
	public void UpdateMailList()
	{
		_wndMailSys.updateMailList();

		_wndMailSys.setPageData(recordNowPage);
	}

	/// <summary>
	/// Builds the item from the mail's ID and amount only to get its display name, giving text such
	/// as "&lt;name&gt; * 3!", then drops the mail from the local store.
	/// </summary>
	public void GotMailItemAndDelete()
	{
		Item tmpItem = ItemManager.CreateItem((uint)nowSelectMail.ItemID, (uint)nowSelectMail.ItemAmount);

		string _showText = tmpItem.name + " * " + nowSelectMail.ItemAmount + "!";

		MainBaseBehaviour.procMgr.ShowMsgBox(DefString.YouGot, _showText, new string[] { DefString.Confirm });

		PlayerData.instance.MailDatalMgr.RemoveMail(nowSelectMail.UID);
	}

	/// <summary>
	/// Returns true only while the rounded remaining minutes are positive, and callers treat false
	/// as timed out. Convert.ToInt32 rounds to the nearest even number: 31 seconds (0.52 min) gives
	/// true, while 30 seconds (0.5) and 29 seconds give false.
	/// </summary>
	public bool ExpiryDate()
	{
		bool tmpExpiry = false;

		int tmpRemainTime = GameTime.instance.calcServerTimeLeft(Convert.ToInt32(nowSelectMail.EffectiveTime));

		DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		DateTime tmpNow = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(tmpRemainTime);

		TimeSpan ts1 = tmpNow.Subtract(baseTime);

		if (Convert.ToInt32(ts1.TotalMinutes) > 0)
		{
			tmpExpiry = true;
		}

		return tmpExpiry;
	}

	#region 外部接口

	#region Mail Data

	/// <summary>
	/// The index is cast to uint and looked up in the mail store. The mail is marked read before
	/// the time check, so a timed-out mail also counts as read.
	/// </summary>
	public void OnClickMail(int index)
	{
		nowSelectMail = PlayerData.instance.MailDatalMgr.GetMail((uint)index);

		nowSelectMail.IsRead = true;

		// A timed-out mail shows a message whose callback is OnErrorMsgTimeUp, and the detail
		// window is not opened.
		if (!ExpiryDate())
		{
			MainBaseBehaviour.procMgr.ShowMsgBox(DesignTableMgr.Instance.GetOthersStrData(437).stringName,
				DesignTableMgr.Instance.GetOthersStrData(232).stringName, new string[] { DefString.Confirm }, OnErrorMsgTimeUp);
		}
		else
		{
			// Claimed mails get a collapsed item area and a delete button. Unclaimed ones get the
			// item icon, name and amount and a claim button.
			if (nowSelectMail.IsGot)
			{
				_wndMailComment.SetItemZip();

				_wndMailComment.SetFuncText(DefString.Delete);
			}
			else
			{
				Item tmpItem = ItemManager.CreateItem((uint)nowSelectMail.ItemID, (uint)nowSelectMail.ItemAmount);
				tmpItem.GetSprite(_wndMailComment.ItemIcon);
				// The icon's parent object is switched on so the item area is shown.
				_wndMailComment.ItemIcon.transform.parent.gameObject.SetActive(true);

				_wndMailComment.SetItemInfo(tmpItem.name, nowSelectMail.ItemAmount);

				_wndMailComment.SetFuncText(DefString.GetItem);
			}

			_wndMailComment.SetName(nowSelectMail.Name);
			_wndMailComment.SetComment(nowSelectMail.Comment);

			_wndMailComment.visible = true;
		}
	}

	public void OnClickMailLeave()
	{
		_wndMailComment.visible = false;
	}

	/// <summary>
	/// For a claimed mail this sends a delete. For an unclaimed one it rechecks the time and the
	/// item space before asking the server to claim it. The outcome arrives later as a net reply.
	/// </summary>
	public void OnClickMailFunction()
	{
		if (nowSelectMail.IsGot)
		{
			//執行刪除
			NetRequest.instance.requestMailSysDelete(nowSelectMail.UID);
		}
		else
		{
			//檢查道具放不下
			if (!ExpiryDate())
			{
				MainBaseBehaviour.procMgr.ShowMsgBox(DesignTableMgr.Instance.GetOthersStrData(437).stringName,
					DesignTableMgr.Instance.GetOthersStrData(232).stringName, new string[] { DefString.Confirm }, OnErrorMsgTimeUp);
			}
			else
			{
				// Unlike OnClickMail, the item here is also built with ItemParam1 and ItemParam2
				// before its space is checked.
				Item tmpItem = ItemManager.CreateItem((uint)nowSelectMail.ItemID, (uint)nowSelectMail.ItemAmount,
					(uint)nowSelectMail.ItemParam1, (uint)nowSelectMail.ItemParam2);

				if (tmpItem != null)
				{
					string[] _showMsg = new string[1];
					_showMsg = new string[1];
					_showMsg[0] = DefString.Confirm;

					ItemCheckUse alertId = tmpItem.CheckAddItemSpace();
					// Only SUCCESS sends the claim request; each full case shows its own message,
					// and the mail stays unclaimed.
					switch (alertId)
					{
						case ItemCheckUse.SUCCESS:
							//執行道具獲取
							NetRequest.instance.requestMailSysGotItem(nowSelectMail.UID);
							break;
						case ItemCheckUse.FAIL_CARD_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefString.CardFull, string.Empty, _showMsg);
							break;
						case ItemCheckUse.FAIL_EQUIPMENT_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefString.EquipmentFull, string.Empty, _showMsg);
							break;
						case ItemCheckUse.FAIL_CARD_AND_EQUIPMENT_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefString.CardOrEquipmentFull, string.Empty, _showMsg);
							break;
						case ItemCheckUse.FAIL_AP_FULL:
							MainBaseBehaviour.procMgr.ShowMsgBox(DefString.APAlreadyFull, string.Empty, _showMsg);
							break;
						default:
							Debug.LogError("CheckAddItemSpace Type Error");
							break;
					}

				}
			}
		}

		// The detail window closes on every path, before any server reply arrives.
		_wndMailComment.visible = false;
	}

	#endregion

	public void OnClickLeftBtn()
	{
		ArrayList tmpParam = new ArrayList();
		// Returns to the main page with an empty parameter list.
		MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, tmpParam);
	}

	public void OnClickRightBtn()
	{
	}

	/// <summary>
	/// Whatever button closes the timeout message, this asks the server for a fresh mail list and
	/// closes the detail window if it is open.
	/// </summary>
	public void OnErrorMsgTimeUp(MsgBoxBtnID clickID)
	{
		NetRequest.instance.requestMailSysUpgrade();

		if (_wndMailComment.visible)
		{
			_wndMailComment.visible = false;
		}
	}

	#endregion

	protected override void V_TransformSceneOut()
	{
		transformSceneCounter = 1;

		_wndMailSys.bTitleTransformAnimation = true;
		// Leaving the scene uses the "Right" offset direction, while entering uses "Left".
		_wndMailSys._ChangePageOffsetDirection = "Right";

		_wndMailSys.transformSceneOut(new WndMailSys.FuncPtr(finishTransformSceneOut));
	}

	private void finishTransformSceneOut()
	{
		transformSceneCounter--;
		if (transformSceneCounter != 0)
		{
			return;
		}

		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}

	protected override void V_TransformSceneIn()
	{
		transformSceneCounter = 1;

		_wndMailSys.bTitleTransformAnimation = true;
		_wndMailSys._ChangePageOffsetDirection = "Left";

		_wndMailSys.transformSceneIn(new WndMailSys.FuncPtr(finishTransformSceneIn));
	}

	private void finishTransformSceneIn()
	{
		// Each finishing window lowers the countdown, and procMgr hears of the finished transition
		// only when it reaches 0.
		transformSceneCounter--;
		if (transformSceneCounter != 0)
		{
			return;
		}

		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}

	#region Proc控制

	protected override void V_LockInput()
	{
		// Only the list window is locked and unlocked; the detail window is not passed the lock.
		_wndMailSys.LockInput();
	}

	protected override void V_UnlockInput()
	{
		_wndMailSys.UnlockInput();
	}

	#endregion
}
