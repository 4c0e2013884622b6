/*
 * Handles a card skill upgrade reply, where an accepted request still reports through success
 * whether the upgrade took. With success 0 a message box is shown and subscribers are notified
 * only when its button is clicked. With success 1 they are notified at once. Any other value is
 * only logged.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class CardSkillUpgradeReply : NetReplyBase
{
	/// <summary>
	/// This is a field so afterClick, which runs later from the message box callback, can send the
	/// value read in OnNetReply.
	/// </summary>
	private int success = 0;
	
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle();
		if (status != 0)
		{	
			string str = string.Empty;
			switch (status)
			{
				case 348006:
					str = DefConst.DefString.GoldNotEnough;
					break;
				default:
					str = DefConst.DefString.ErrorCode + status;
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		// Read only after the status check passes; success is a separate outcome from the status.
		success						= (int)obj["success"];
		string[] arrayBtn			= new string[1];
		string title				= string.Empty;
		string desc					= string.Empty;
		arrayBtn[0]					= DefConst.DefString.Confirm;
		if (success == 0)
		{
			title	= string.Empty;
			desc	= DefConst.DefString.defaultStr0602;
			MainBaseBehaviour.procMgr.ShowMsgBox(title, desc, arrayBtn,
			                                     afterClick);
		}
		else if (success == 1)
		{
			eSubjectKind e_kind						= eSubjectKind.ON_CARD_SKILL_UPGRADE_REPLY;
			ArrayList arrayList						= new ArrayList();
			arrayList.Add(success);
			SubjectNotify(e_kind, arrayList);
		}
		else
		{
			Debug.LogError("CardSkillUpgradeReply -> UnKnow Success Type");
		}
	}
	
	/// <summary>
	/// The clicked button id is ignored; any button sends the stored success value.
	/// </summary>
	private void afterClick(DefConst.MsgBoxBtnID id)
	{
		eSubjectKind e_kind						= eSubjectKind.ON_CARD_SKILL_UPGRADE_REPLY;
		ArrayList arrayList						= new ArrayList();
		arrayList.Add(success);
		SubjectNotify(e_kind, arrayList);
	}
}
