/*
 * Records when the next daily-record request is due and credits the daily-login achievement. On
 * success, the server countdown in seconds is added to the local clock; a countdown of 3600
 * schedules the next request one hour from now. An afterToday value of 1 adds one to the
 * DAILY_LOGIN achievement.
 */
using System;
using UnityEngine;
using EldaTor;
using LitJson;

public class UpdateDailyRecordReply : NetReplyBase
{
    public UpdateDailyRecordReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            // The error is logged before the message box is shown, and nothing is scheduled on
            // failure.
            Debug.LogError("UpdateDailyRewardError");
            string _str = string.Empty;
            switch (status)
            {
                default:
                    _str = DefConst.DefString.ErrorCode + status;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        long _countDown = (int)obj["countdown"];
        int _afterToday = (int)obj["afterToday"];
        DateTime _updateTime = DateTime.Now.AddSeconds(_countDown);
        PlayerData.instance.nextUpdateDailyRecordRequestTime = _updateTime;

        // Any value other than 1 leaves the achievement untouched.
        if(_afterToday == 1)
        {
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.DAILY_LOGIN, 1);
        }
    }
}
