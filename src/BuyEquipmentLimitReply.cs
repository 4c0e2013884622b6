/*
 * Handles the reply to buying a higher equipment limit. After the loading circle is hidden, a
 * failure status goes to a message box. On success the new limit and the two purchase counts are
 * stored in the fields and passed on to subscribers.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class BuyEquipmentLimitReply : NetReplyBase
{
	private int	limit;
	private int	countByBean;
	private int	countByGem;

	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();
	
		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			switch (status)
			{
			case 339002:
				str = DefConst.DefString.defaultStr0552;
				break;
			case 339003:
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
			
		// These fields are written only on success, so after a failure they keep the previous
		// reply's values.
		limit	= (int)obj["limit"];
		countByBean = (int)obj["countByBean"];
		countByGem	= (int)obj["countByGem"];
			
		afterClick();
	}
		
	private void afterClick(int id = 0)
	{
		eSubjectKind e_kind = eSubjectKind.ON_BUY_EQIPMENT_LIMIT_REPLY;
	
		ArrayList arrayList = new ArrayList();
		// Subscribers read the list by position as limit, countByBean, countByGem.
		arrayList.Add(limit);
		arrayList.Add(countByBean);
		arrayList.Add(countByGem);
		SubjectNotify(e_kind, arrayList);
	}
}
