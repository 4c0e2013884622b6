/*
 * Handles entering a normal sub zone. Success records the zone ID and the NORMAL type in
 * GlobalData, marks the zone entered in the zone data controller and requests its battle script
 * for the current deck. Failure shows an error box and sends an empty ON_ENTER_SUB_ZONE_REPLY
 * notification.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class EnterSubZoneReply : NetReplyBase 
{
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		int status = (int)obj["status"];
		if (status != 0)
		{
			string str = string.Empty;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.defaultStr0637, str,
			                                     new string[] { DefConst.DefString.Confirm }, null);
			SubjectNotify(eSubjectKind.ON_ENTER_SUB_ZONE_REPLY, new ArrayList());
			return;
		}
		
		int subZoneId				= (int)obj["subZoneId"];

		GlobalData.instance.enterSubzoneID					= subZoneId;
		GlobalData.instance.enterSubzoneType				= (int)CacheSceneBackData.SubZoneType.NORMAL;
		Main.Instance.zoneDataController.userEnterSubZone((uint)subZoneId);
		
		NetRequest.instance.requestBattleScript(subZoneId, GlobalData.instance.useDeckID);
	}
}
