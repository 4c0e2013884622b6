/*
 * Decides whether the player may enter an activity zone or one of its sub-zones, returning the
 * code of the first rule that fails. Sub-zone progress is read from the player's
 * ActivityZoneManager under keys of the form zoneID_subZoneID. Table rows come from the activity
 * data and design table managers, and the current time comes from GameTime.
 */
using System;
using EldaTor;
using UnityEngine;


public class ActivityZoneDataController 
{
	
	public enum ACTIVITY_SELECT_ZONE_RESULT
	{
		RESULT_OK,
		RESULT_FAIL_PRE_ZONE_NOT_PASS ,
		RESULT_FAIL_NO_ACT_POINT,
		RESULT_FAIL_UNREACH_LEVEL,
		RESULT_FAIL_NO_FRIEND,
		RESULT_FAIL_ERROR_TIME,
		RESULT_FAIL_NO_BAG_SPACE,
		RESULT_FAIL_NO_CHALLENGE_COUNT
	};
	
	ActivityZoneManager activitySubZoneMgr;
	
	public ActivityZoneDataController()
	{
		activitySubZoneMgr = PlayerData.instance.activityZoneMgr;
	}
	
	
    public ACTIVITY_SELECT_ZONE_RESULT onSelectActivityZone(uint uiActivityZoneID_)
    {
        if (!zoneActivityCheckAvailableTime(uiActivityZoneID_))
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
        }

        return ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK;
    }

    /// <summary>
    /// Runs the checks in a fixed order and returns the code of the first one that fails, so a
    /// sub-zone that is both locked and out of time reports RESULT_FAIL_PRE_ZONE_NOT_PASS. The time
    /// window is checked last, and action points come from PlayerData.instance.ep.
    /// </summary>
    public ACTIVITY_SELECT_ZONE_RESULT onSelectActivitySubZone(uint uiActivityZoneID, uint uiActivitySubZoneID_)
    {
        if (!activitySubZoneCheckPreSubZone(uiActivityZoneID, uiActivitySubZoneID_))
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_PRE_ZONE_NOT_PASS;
        }

        if (!activitySubZoneCheckActPoint(uiActivitySubZoneID_, PlayerData.instance.ep))
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_ACT_POINT;
        }

        if (!activitySubZoneCheckChallengeTimes(uiActivityZoneID, uiActivitySubZoneID_))
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_CHALLENGE_COUNT;
        }

        if (!activityCheckUserBagSpace())
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_BAG_SPACE;
        }

        if (!zoneActivityCheckAvailableTime(uiActivityZoneID))
        {
            return ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME;
        }

        return ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK;
    }
	
	public bool activityZoneCheckPreSubZone(uint iActivityZoneID)
	{
		return true;
	}
	
	public bool activityZoneCheckLevel(uint iActivityZoneID , int iActivityNowLevel)
	{
		return true;
	}
	
	//活動時間判斷
	public bool zoneActivityCheckAvailableTime(uint iActivityZoneID)
	{
		
		// The lookup scans active zones by main zone ID rather than by dictionary key; when no
		// active zone matches, the zone counts as unavailable and an error is logged.
		ActiveZone tmpActiveZone = PlayerData.instance.activityZoneMgr.GetActiveZoneByMainID((int)iActivityZoneID);
		
		if(tmpActiveZone == null){
			Debug.LogError("zoneActivityCheckAvailableTime -> GetActiveZone Error");
			return false;
		}
		
		
		int nowTime = GameTime.instance.getNowTimeStamp();
		
		// Only the end time is compared, and a now equal to endLongTime already counts as expired.
		if(nowTime >= tmpActiveZone.endLongTime )
			return false;
		
		return true;
	}
	
	//活動關卡判斷
	public bool activitySubZoneCheckPreSubZone(uint iActivityZoneID, uint iActivitySubZoneID)
	{
        EventSubZoneRow eventSubZoneRow = Main.Instance.activityDataMgr.GetActivityZoneData((int)iActivitySubZoneID);

		if(eventSubZoneRow == null){
			return false;
		}

		// preSubZoneID holds comma-separated prerequisite sub-zone IDs of the same zone, and all
		// of them must have been passed; for zone 10 and "3,5" the records 10_3 and 10_5 must both
		// exist with passCount above 0.
		char[] splitChar = {','};		
		//活動關卡判斷
		string [] arrayStr = eventSubZoneRow.preSubZoneID.Split(splitChar);
		foreach ( string str in arrayStr)
		{
			// An empty piece, such as the single empty string an empty preSubZoneID splits into,
			// means no prerequisite and returns true at once without looking at later pieces.
			if(str == null || str.Length == 0){
				//沒有前置關卡
				return true;
			}
            // The piece is parsed as a double and truncated, so a value written as 3.0 yields 3.
            double tmp = Convert.ToDouble(str);

            int preSubZoneID = (int)tmp;
            // ID 0 also means no prerequisite and ends the check with success, so "0,5" never
            // looks at 5.
            if (preSubZoneID == 0)
            {
                return true;
            }

			ActiveSubZone activitySubZone = activitySubZoneMgr.GetActiveSubZone((iActivityZoneID + "_" + preSubZoneID).ToString());
			if(activitySubZone == null)
			{
				return false;
			}
            //檢查有沒有打過
			if(activitySubZone.passCount == 0)
			{
				return false;
			}
		}

		return true;
	}
	
	//行動力判斷
	public bool activitySubZoneCheckActPoint(uint iActivitySubZoneID , int iNowAP)
	{
        EventSubZoneRow eventSubZoneRow = DesignTableMgr.Instance.GetEventSubZoneData(iActivitySubZoneID);
		if(eventSubZoneRow == null)
		{
			return false;
		}

        // Having exactly costAp points is enough, and a missing table row fails the check.
        if (iNowAP < eventSubZoneRow.costAp)
		{
			Debug.LogWarning("AP不足 : now(" + iNowAP + "), need(" + eventSubZoneRow.costAp + ")");
			return false;
		}
        
		return true;
	}
	
	//相關資料判斷
	public bool activitySubZoneCheckChallengeTimes(uint iZoneID , uint iSubZoneID)
	{
        EventSubZoneRow eventSubZoneRow = Main.Instance.activityDataMgr.GetActivityZoneData((int)iSubZoneID);
		if(eventSubZoneRow == null)
		{
			return false;
		}

        ActiveSubZone activitySubZone = activitySubZoneMgr.GetActiveSubZone((iZoneID + "_" + iSubZoneID).ToString());

        // A sub-zone with no progress record yet counts as zero plays today.
        int challengeTimes = activitySubZone != null ? activitySubZone.dailyPassCount : 0;

        int avaliableTimes = eventSubZoneRow.available_times;
        // An available_times of 0 means there is no daily limit; with a limit of 3, a
        // dailyPassCount of 2 passes and 3 fails.
        if (avaliableTimes == 0)
        {
            return true;
        }
        //在可遊玩次數以內
        if (challengeTimes < avaliableTimes)
        {
            return true;
        }
   
		return false;
	}
	
	public bool activityCheckUserBagSpace()
	{
		return PlayerData.instance.CheckCardLimitEnough();
	}
}
