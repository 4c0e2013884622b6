/*
 * Handles the energy purchase reply. It hides the loading circle and shows a message box for a
 * nonzero status, with one code mapped to its own text. On success it notifies ON_BUY_ENERGY_REPLY
 * subscribers.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class BuyEnergyReply : NetReplyBase
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			switch (status)
			{
				case 336002:
					str = DefConst.DefString.GoldNotEnough;
					break;
				default:
					str = DefConst.DefString.ErrorCode + status;
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}

		afterClick();
	}

	private void afterClick(int id = 0)
	{
		eSubjectKind e_kind = eSubjectKind.ON_BUY_ENERGY_REPLY;

		ArrayList arrayList = new ArrayList();
		// The reply carries no payload, so the list holds a single null element.
		arrayList.Add(null);
		SubjectNotify(e_kind, arrayList);
	}
}
