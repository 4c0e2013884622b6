/*
 * Handles the card skill learn reply. The status is read, the loading circle is hidden, and a
 * nonzero status shows a titled error box. On success ON_CARD_SKILL_LEARN_REPLY is notified with a
 * single null element.
 */
using LitJson;
using UnityEngine;
using System.Collections;
using EldaTor;

public class CardSkillLearnReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		int status = (int)obj["status"];
		MainBaseBehaviour.procMgr.HideLoadingCircle();
		if (status != 0)
		{	
			string str = string.Empty;
			switch (status)
			{
				case 340006:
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
		
		eSubjectKind e_kind						= eSubjectKind.ON_CARD_SKILL_LEARN_REPLY;
		ArrayList arrayList						= new ArrayList();
		arrayList.Add(null);
		SubjectNotify(e_kind, arrayList);
	}
}
