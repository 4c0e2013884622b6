/*
 * Handles the card evolve reply. The status is read before the loading circle is hidden, and a
 * nonzero status is shown in a titled error box. On success ON_CARD_EVOLVE_REPLY is notified with
 * a one-element list holding null.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class CardEvolveReply : NetReplyBase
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
				case 311007:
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
		
		eSubjectKind e_kind						= eSubjectKind.ON_CARD_EVOLVE_REPLY;
		ArrayList arrayList						= new ArrayList();
		arrayList.Add(null);
		SubjectNotify(e_kind, arrayList);
	}
}
