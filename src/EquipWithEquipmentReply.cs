/*
 * Handles the equip reply. After the loading circle is hidden, a nonzero status shows a titled
 * error box. Success notifies ON_EQUIP_WITH_EQUIPMENT_REPLY with a single null element.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class EquipWithEquipmentReply : NetReplyBase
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
				default:
					str = DefConst.DefString.ErrorCode + status;
					break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			return;
		}
		
		eSubjectKind e_kind 						= eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY;
		ArrayList arrayList							= new ArrayList();
		arrayList.Add(null);
		SubjectNotify(e_kind, arrayList);
	}
}
