/*
 * Handles entering an event sub zone. Success records the zone ID and the EVENT type in GlobalData
 * and immediately requests that zone's battle script for the current deck. Status 335003 is sent
 * to subscribers as the string "335003" with no message box. Any other failure shows an error box
 * and sends an empty ON_ENTER_SUB_ZONE_REPLY notification.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class EnterEventSubZoneReply : NetReplyBase 
{	
	public override void OnNetReply(JsonData obj)
	{
		MainBaseBehaviour.procMgr.HideLoadingCircle();

		Debug.Log(string.Format("EnterEventSubZoneReply::OnNetReply {0}", obj.ToJson()));
		
		int status = (int)obj["status"];


		if (status != 0)
		{
			if(status == 335003){
				eSubjectKind e_kind						= eSubjectKind.ON_ENTER_EVENT_SUB_ZONE_REPLY;
				ArrayList arrayList						= new ArrayList();
				arrayList.Add("335003");
				SubjectNotify(e_kind, arrayList);
				return;
			}

			string str = string.Empty;
			string[] strBtn = new string[1];
			strBtn[0] = DefConst.DefString.Confirm;
			str = DefConst.DefString.ErrorCode + status;
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, str,
			                                     strBtn, null);
			SubjectNotify(eSubjectKind.ON_ENTER_SUB_ZONE_REPLY, new ArrayList());
			return;
		}
		
		int eventSubZoneId  = (int)obj["eventSubZoneId"];
		
		// The ID and type are set before the battle script request.
		GlobalData.instance.enterSubzoneID					= eventSubZoneId;
		GlobalData.instance.enterSubzoneType				= (int)CacheSceneBackData.SubZoneType.EVENT;
		
		NetRequest.instance.requestBattleScript(eventSubZoneId, GlobalData.instance.useDeckID);
	}
}
