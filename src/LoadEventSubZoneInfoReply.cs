/*
 * Rebuilds the pass records for event sub-zones from "list", which is keyed by sub-zone ID
 * strings, each holding a total and a daily pass count. After the manager is refilled, the login
 * step is reported complete. On a nonzero status the previous records stay.
 */
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;


public class LoadEventSubZoneInfoReply : NetReplyBase
{
	public LoadEventSubZoneInfoReply()
	{		
	}
	

	
	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		int result = (int)obj["status"];
		if(result != 0) {
			
			string message = string.Empty;
			switch(result){
			default: 
				message = DefConst.DefString.ErrorCode + result;	
				break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(null, message, 
			                                     new string[] { DefConst.DefString.Confirm} , null, null, 0);
			
		} else
        {
			IDictionary keyList = (IDictionary)obj["list"];

            PlayerData.instance.activityZoneMgr.ClearAllRecordEventSubZone();

            foreach (string key in keyList.Keys)
            {
                RecordEventSubZone recordEventSubZone = new RecordEventSubZone();
                // The ID is kept as the raw string key, not converted to a number.
                recordEventSubZone.ID = key;
                // The path obj["list"][key] is looked up again for each field; it is the same
                // object keyList enumerates.
                recordEventSubZone.passCount = (int)obj["list"][key]["passCount"];
                recordEventSubZone.dailyPassCount = (int)obj["list"][key]["dailyPassCount"];

                PlayerData.instance.activityZoneMgr.AddRecordEventSubZone(recordEventSubZone);
            }
            
			MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadEventSubZoneInfoReply complete");

		}
	}
	
}
