/*
 * Reads activity rows from DesignTableMgr by int ID, casting to uint for the table lookups, and
 * keeps a five-minute reload timer for activity data.
 */
using System;
using UnityEngine;

public class ActivityDataManager
{

    private ActivityZoneManager _activityZoneMgr;
	/// <summary>
	/// Set at construction time, so CheckRelad returns true until ResetReloadTime first moves it
	/// ahead.
	/// </summary>
	private DateTime reloadTime = DateTime.Now;

    public ActivityDataManager()
    {
        // Requires PlayerData.instance to exist when this object is constructed.
        _activityZoneMgr = PlayerData.instance.activityZoneMgr;
    }

    /// <summary>
    /// 获得活动主界面的数据
    /// </summary>
    /// <param name="mainID"></param>
    /// <returns></returns>
    public EventRow GetActivityMainData(int mainID)
    {
        return DesignTableMgr.Instance.GetEventData((uint)mainID);
    }

    /// <summary>
    /// 获得活动界面的数据
    /// </summary>
    /// <param name="infoID"></param>
    /// <returns></returns>
    public EventInfoRow GetActivityInfoData(int infoID)
    {
        return DesignTableMgr.Instance.GetEventInfoData((uint)infoID);
    }

    /// <summary>
    /// 获得活动区图标数据
    /// </summary>
    /// <param name="stageID"></param>
    /// <returns></returns>
    public EventSubZoneRow GetActivityZoneData(int stageID)
    {
        return DesignTableMgr.Instance.GetEventSubZoneData((uint)stageID);
    }

    /// <summary>
    /// 通过mainID获得活动界面数据
    /// </summary>
    /// <param name="mainID"></param>
    /// <returns></returns>
    public EventInfoRow GetActivityInfoDataByMainID(int mainID)
    {
        // A two-step lookup: the main event row supplies eventInfoId, which selects the info row.
        EventRow mainData = GetActivityMainData(mainID);

        return GetActivityInfoData(mainData.eventInfoId);
    }

    /// <summary>
    /// 获得活动的开放数组
    /// </summary>
    /// <param name="mainID"></param>
    /// <returns></returns>
    public Array GetZoneTypeArray(int mainID)
    {
        EventRow mainData = DesignTableMgr.Instance.GetEventData((uint)mainID);
        EventInfoRow infoData = DesignTableMgr.Instance.GetEventInfoData((uint)mainData.eventInfoId);
        // param is a comma list of integers, so "1,3,5" yields [1, 3, 5]. An empty or non-numeric
        // entry makes int.Parse throw FormatException. The int[] comes back as a plain Array, so
        // callers must cast it.
        string[] arrayStr = infoData.param.Split(new char[] { ',' });
        int[] typeArray = Array.ConvertAll<string, int>(arrayStr, int.Parse);
        return typeArray;
    }

	/// <summary>
	/// 修改刷新时间
	/// </summary>
    public void ResetReloadTime()
    {
        // Pushes the next reload five minutes past the current local clock time.
        reloadTime = DateTime.Now.AddMinutes(5);
    }

    /// <summary>
    /// 检测是否需要刷新
    /// </summary>
    /// <returns></returns>
    public bool CheckRelad()
    {
		if (DateTime.Now >= reloadTime)
			return true;

		return false;
    }
}
