/*
 * Rebuilds the special-achievement list from the reply and records when it may next be requested.
 * Keys of "data" look like "prefix_number": the part after the first underscore selects the
 * design-table row, and the full key is kept as specialID. On the title page or server list the
 * reply counts as a login step and reports completion. Anywhere else it hides the loading circle
 * instead. On success it always notifies the score-rank page.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LoadAchievementSpecialInfoReply : NetReplyBase
{
	public LoadAchievementSpecialInfoReply()
	{		
	}

	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
        // Hiding happens before the status check, so outside those two procs the circle also
        // closes when the reply is an error.
        if (MainBaseBehaviour.procMgr.curProc.procID != eProcID.TitlePage &&
            MainBaseBehaviour.procMgr.curProc.procID != eProcID.ServerList)
        {
            //关闭Loading
            MainBaseBehaviour.procMgr.HideLoadingCircle();
        }

		int result = (int)obj["status"];
		if(result != 0) {
			
            Debug.LogError("LoadAchievementSpecialInfoReply Error");
			string message = string.Empty;
			switch(result){
				default: 
    				message = DefConst.DefString.ErrorCode + result;	
				break;
			}

			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, message, 
	                                              new string[] { DefConst.DefString.Confirm} , null, null, 0);

		} else {

			JsonData data = obj["data"];
			IDictionary keyList = (IDictionary)obj["data"];

            // Countdown is in seconds from the local clock, e.g. countdown 600 received at
            // 10:00:00 gives a next request time of 10:10:00.
            long countDownTime = (int)obj["countdown"];
            DateTime currTime = DateTime.Now;
            DateTime nextRequestTime = currTime.AddSeconds(countDownTime);
            GlobalData.instance.AchievementNextRequestTime = nextRequestTime;


			string ID = string.Empty;
			uint valueOfID = 0;
			
            // Cleared before the loop so stale entries from an earlier load are dropped.
            PlayerData.instance.achievementMgr.ClearAllAchievementSpecial();

            foreach (string key in keyList.Keys)
			{
                ID = key;
				// Unlike the common achievements, each value here is a bare count, not an object.
				valueOfID = (uint)(int)data[key];

                AchievementData achievementData = new AchievementData();
                // E.g. key "a_7" splits to {"a","7"}, giving ID 7; a key without '_' makes
                // splits[1] out of range, and with more underscores only the second segment is
                // used.
                string[] splits = ID.Split('_');
                achievementData.ID = Convert.ToInt32(splits[1]);
                achievementData.specialID = ID;
                achievementData.currCount = (int)valueOfID;

                // The row is used without a null check, so each parsed ID needs a
                // special-achievement row.
                AchievementSpecialRow achievementSpecialRow = DesignTableMgr.Instance.GetAchievementSpecialData((uint)achievementData.ID);
                achievementData.type = achievementSpecialRow.type;
                achievementData.terminalCurrCount = achievementSpecialRow.value;
                achievementData.showEffect = achievementSpecialRow.showEffect;


                PlayerData.instance.achievementMgr.AddAchievementSpecial(achievementData);
			}

            // Login completion is reported only on the title page or server list, the same two
            // procs on which the loading circle was left alone.
            if (MainBaseBehaviour.procMgr.curProc.procID == eProcID.TitlePage ||
                MainBaseBehaviour.procMgr.curProc.procID == eProcID.ServerList)
            {
                MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadAchievementSpecialInfoReply complete");
            }

            // Observers receive the whole raw reply rather than the parsed list.
            SubjectNotify(eSubjectKind.INIT_SCORERANKPAGE, new ArrayList() { obj });

		}
	}
}
