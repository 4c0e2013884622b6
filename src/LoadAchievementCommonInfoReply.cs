/*
 * Rebuilds the player's common-achievement list at login. Each key of "data" is an achievement ID
 * whose current value and got flag are merged with that ID's design-table row, then added to the
 * achievement manager. Once the list is rebuilt, it pushes the player's level into the LEVEL
 * achievements, notifies the mission page and reports this login step complete. On a nonzero
 * status it only logs and shows the error, so the old list stays and the login step is not
 * reported.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;
using System.Collections;
using System.Collections.Generic;

public class LoadAchievementCommonInfoReply : NetReplyBase
{
	public LoadAchievementCommonInfoReply()
	{		
	}

	//[重写]网络回复到达时（必要）
	public override void OnNetReply(JsonData obj)
	{
		int result = (int)obj["status"];
		if(result != 0) {
            Debug.LogError("LoadAchievementCommonInfoReply Error");
            string message = string.Empty;
            switch (result)
            {
                default:
                    message = DefConst.DefString.ErrorCode + result;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, message, 
                                              new string[] { DefConst.DefString.Confirm }, null, null, 0);
		}
		else
        {
            JsonData data = obj["data"];
            // data is an object keyed by achievement ID strings, e.g. {"12":{"value":3,"got":0}};
            // casting it to IDictionary lets the loop enumerate those keys.
            IDictionary keyList = (IDictionary)obj["data"];
            uint ID = 0;
            uint valueOfID = 0;
            uint gotOfID = 0;

            // Cleared before the loop so that IDs missing from this reply do not linger from an
            // earlier load.
            PlayerData.instance.achievementMgr.ClearAllAchievementCommon();

            foreach (string key in keyList.Keys)
            {
                JsonData ele = data[key];
                // Convert.ToInt32 throws on a key that is not a number.
                ID = (uint)Convert.ToInt32(key);
                valueOfID = (uint)(int)ele["value"];
                gotOfID = (uint)(int)ele["got"];

                AchievementData achievementData = new AchievementData();
                achievementData.ID = (int)ID;
                achievementData.currCount = (int)valueOfID;
                achievementData.got = (int)gotOfID;

                // The row supplies the target count (terminalCurrCount) and display fields that
                // the server does not send; it is used without a null check, so every ID the
                // server returns needs a row.
                AchievementCommonRow achievementCommonRow = DesignTableMgr.Instance.GetAchievementCommonData(ID);
                achievementData.type = achievementCommonRow.type;
                achievementData.terminalCurrCount = achievementCommonRow.value;
                achievementData.showEffect = achievementCommonRow.showEffect;
                achievementData.order = achievementCommonRow.order;
                achievementData.compare1 = achievementCommonRow.compare1;

                PlayerData.instance.achievementMgr.AddAchievementCommon(achievementData);
            }

            // Runs after the list is rebuilt so the LEVEL achievements see this reply's entries;
            // it uses PlayerData.instance.level as already loaded by the player info reply.
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.LEVEL, PlayerData.instance.level);

            //通知观察者
            SubjectNotify(eSubjectKind.INIT_MISSIONPAGE, new ArrayList() { obj });

            // Reported last, after the manager and observers are updated.
            MainBaseBehaviour.procMgr.OnLoginReplyComplete("LoadAchievementCommonInfo complete");
		}
	}
}
