/*
 * Holds the player's activity state in four dictionaries: active zones and notice zones keyed by
 * an int ID, and sub-zone progress records keyed by strings such as mainZoneID_subZoneID. Each Add
 * method stores a new object or, when the key already exists, copies selected fields onto the
 * stored object, so a caller's object is kept only on first insert. CheckNoticeZoneState promotes
 * notice zones whose time has ended into active zones with fresh sub-zone records, and
 * CheckActiveZoneState drops expired active zones. Both then renumber the remaining entries
 * 0..n-1.
 */
using System;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class ActivityZoneManager
{


    public ActivityZoneManager()
    {
        
    }
  
    /// <summary>
    /// Keyed by ActiveZone.ID, which the state checks reassign; find a zone by its event with
    /// GetActiveZoneByMainID instead.
    /// </summary>
    private Dictionary < int , ActiveZone > _activeZoneList = new Dictionary< int , ActiveZone >();  // key:id, value indicates activeZone
    private Dictionary < int , NoticeZone > _noticeZoneList = new Dictionary< int , NoticeZone >();	// key:id, value indicates noticeZone
    private Dictionary <string , ActiveSubZone > _activeSubZoneList = new Dictionary<string , ActiveSubZone >();	//  key:id, value indicates ActiveSubZone
    private Dictionary <string , RecordEventSubZone > _recordEventZoneList = new Dictionary<string , RecordEventSubZone >();  //  key:id, value indicates RecordEventSubZone


    public void SetPassedActivityZone()
    {
      
    }

    //Add
    public void AddActiveZone(ActiveZone activeZone)
    {
        if(activeZone == null)
        {
            return;
        }

        // An existing ID is updated in place rather than added, because Dictionary.Add would throw
        // on a duplicate key.
        ActiveZone tmp = GetActiveZone(activeZone.ID);
        if(tmp != null)
        {
            UpdateActiveZone(activeZone.ID, activeZone);
            return;
        }

        
        _activeZoneList.Add(activeZone.ID, activeZone);
    }

    //Remove
    public void RemoveActiveZone(int ID)
    {
        if(_activeZoneList.ContainsKey(ID))
        {
            _activeZoneList.Remove(ID);
        }      
    }

    //Update
    public void UpdateActiveZone(int ID, ActiveZone activeZone)
    {
        if(activeZone == null)
        {
            return;
        }

        ActiveZone tmp = GetActiveZone(ID);
        if(tmp == null)
        {
            return;
        }

        // ID is not copied, so the stored object keeps its key.
        tmp.passCount = activeZone.passCount;             
        tmp.dailyPassCount = activeZone.dailyPassCount;   
		tmp.mainZoneID = activeZone.mainZoneID;            
		tmp.startLongTime = activeZone.startLongTime;     
       	tmp.endLongTime = activeZone.endLongTime;
    }

    //Get
    public ActiveZone GetActiveZone(int ID)
    {
        if(!_activeZoneList.ContainsKey(ID))
        {
            return null;
        }

        return _activeZoneList[ID];
    }
	
	/// <summary>
	/// A linear scan that returns the first zone with this main ID in the dictionary's enumeration
	/// order, or null when none matches.
	/// </summary>
	public ActiveZone GetActiveZoneByMainID(int mainID)
	{
	    foreach( KeyValuePair< int, ActiveZone >  kvp in _activeZoneList )
	    {
            ActiveZone activeZone = kvp.Value;
	        if (activeZone.mainZoneID == mainID)
	        {
	            return activeZone;
	        }
	    }
	    return null;
	}

    //GetActiveZoneLength
    public int GetActiveZoneLength()
    {
        return _activeZoneList.Count;
    }

    //Clear
    public void ClearAllActiveZone()
    {
        _activeZoneList.Clear();
    }

    public void CheckActiveZoneState()
    {		
		// Works on a copy of the values, because removing from a Dictionary while enumerating it
		// would throw.
		List<ActiveZone> listActiveZone = new List<ActiveZone>();
		listActiveZone.AddRange(_activeZoneList.Values);

		ActiveZone tmpZoneA;
		int nowTime = GameTime.instance.getNowTimeStamp();
		
		for (int i = 0 ; i < listActiveZone.Count ; i++) 
		{
			tmpZoneA = GetActiveZone(listActiveZone[i].ID);
			if (tmpZoneA != null) 
			{
                // A zone is expired once now reaches endLongTime, the same boundary the
                // controller's availability check uses.
                if (nowTime >= tmpZoneA.endLongTime)
				{
                    _activeZoneList.Remove (listActiveZone [i].ID);
                }
            }                
        }

		listActiveZone.Clear();
		listActiveZone.AddRange(_activeZoneList.Values);

		// The remaining zones are re-added with IDs 0..n-1 in the order the dictionary yielded
		// them; with IDs 0, 1 and 2 where 1 has expired, the two left become 0 and 1, and their
		// objects' ID fields change too.
		_activeZoneList.Clear();

		for ( int i = 0 ; i < listActiveZone.Count ; i++)
		{
            listActiveZone[i].ID = i;
			AddActiveZone(listActiveZone[i]);
		}
    }

    public void AddRecordEventSubZone(RecordEventSubZone tmpEventZone)
    {
        if(tmpEventZone == null)
        {
            return;
        }

        // Same upsert pattern: an existing record only takes the new passCount and dailyPassCount.
        RecordEventSubZone tmp = GetRecordEventSubZone(tmpEventZone.ID);
        if(tmp != null)
        {
            UpdateRecordEventSubZone(tmpEventZone);
            return;
        }
        
        _recordEventZoneList.Add(tmpEventZone.ID , tmpEventZone);
    }

    public void UpdateRecordEventSubZone(RecordEventSubZone tmpEventZone)
    {
        if(tmpEventZone == null)
        {
            return;
        }

        RecordEventSubZone tmp = GetRecordEventSubZone(tmpEventZone.ID);
        if(tmp == null)
        {
            return;
        }

        tmp.passCount = tmpEventZone.passCount;              
        tmp.dailyPassCount = tmpEventZone.dailyPassCount;   
    }

    //Get
    public RecordEventSubZone GetRecordEventSubZone(string  strID)
    {
        if(!_recordEventZoneList.ContainsKey(strID))
        {
            return null;
        }

        return _recordEventZoneList[strID];
    }

    //Clear
    public void ClearAllRecordEventSubZone()
    {
        _recordEventZoneList.Clear();
    }

    //Add
    public void AddActiveSubZone(string  strID,ActiveSubZone tmpActiveSubZone)
    {
        if(tmpActiveSubZone == null)
        {
            return;
        }

        // Upserts by the caller-given key; on a hit only the two counters are copied, so the
        // stored subZoneID is kept.
        ActiveSubZone tmp = GetActiveSubZone(strID);
        if(tmp != null)
        {
            UpdateActiveSubZone(strID , tmpActiveSubZone);
            return;
        }

        
        _activeSubZoneList.Add(strID , tmpActiveSubZone);
    }

    //Update
    public void UpdateActiveSubZone(string  strID, ActiveSubZone tmpActivitySubZone)
    {
        if(tmpActivitySubZone == null)
        {
            return;
        }

        ActiveSubZone tmp = GetActiveSubZone(strID);
        if(tmp == null)
        {
            return;
        }

        tmp.passCount = tmpActivitySubZone.passCount;              
        tmp.dailyPassCount = tmpActivitySubZone.dailyPassCount;   
    }

    //Get
    public ActiveSubZone GetActiveSubZone(string  strID)
    {
        if(!_activeSubZoneList.ContainsKey(strID))
        {
            return null;
        }

        return _activeSubZoneList[strID];
    }

    //Clear
    public void ClearAllActiveSubZone()
    {
        _activeSubZoneList.Clear();
    }

    //Add
    public void AddNoticeZone(NoticeZone noticeZone)
    {
        if(noticeZone == null)
        {
            return;
        }

        // An existing notice zone takes the new main ID and times but keeps its own ID.
        NoticeZone tmp = GetNoticeZone(noticeZone.ID);
        if(tmp != null)
        {
            UpdateNoticeZone(noticeZone.ID, noticeZone);
            return;
        }

        
        _noticeZoneList.Add(noticeZone.ID, noticeZone);
    }

    //Update
    public void UpdateNoticeZone(int ID, NoticeZone noticeZone)
    {
        if(noticeZone == null)
        {
            return;
        }

        NoticeZone tmp = GetNoticeZone(ID);
        if(tmp == null)
        {
            return;
        }
        
        tmp.mainZoneID = noticeZone.mainZoneID;        
        tmp.startLongTime = noticeZone.startLongTime;     
        tmp.endLongTime = noticeZone.endLongTime;
    }

    //Get
    public NoticeZone GetNoticeZone(int ID)
    {
        if(!_noticeZoneList.ContainsKey(ID))
        {
            return null;
        }

        return _noticeZoneList[ID];
    }
    
    
    //GetNoticeZoneLength
    public int GetNoticeZoneLength()
    {
        return _noticeZoneList.Count;
    }

    //Clear
    public void ClearAllNoticeZone()
    {
        _noticeZoneList.Clear();
    }

    //Check the notice zone that was over its time, and turn it to active zone.
    public void CheckNoticeZoneState()
    {		
		// Iterates a copy so entries can be removed from _noticeZoneList inside the loop.
		List<NoticeZone> listNoticeZone = new List<NoticeZone>();
		listNoticeZone.AddRange(_noticeZoneList.Values);

		
		int nowTime = GameTime.instance.getNowTimeStamp();
		for (int i = 0 ; i < listNoticeZone.Count ; i++) 
		{
			NoticeZone noticeZone = GetNoticeZone(listNoticeZone[i].ID);
			if(noticeZone != null)
			{
				// A notice zone is promoted once now is at or past its endLongTime, and that end
				// time becomes the active zone's startLongTime.
				if(nowTime >= noticeZone.endLongTime)
				{
					ActiveZone activeZone = new ActiveZone ();
					EventRow eventData = Main.Instance.activityDataMgr.GetActivityMainData(noticeZone.mainZoneID);
					// Without main event data the notice is skipped and left in place, so it is
					// tried again on the next call.
					if(eventData == null){continue;}
					// The current count becomes the new ID; while the renumbering keeps IDs at
					// 0..n-1, that value is not yet a key.
					activeZone.ID = GetActiveZoneLength();
					activeZone.mainZoneID = noticeZone.mainZoneID;
					activeZone.passCount = 0;          
					activeZone.dailyPassCount = 0;    
					activeZone.startLongTime = noticeZone.endLongTime;     
					
                
					int effectHour = eventData.effectiveHour;
					// The active period runs effectiveHour hours from the local clock at this
					// call, not from the notice end; for example, an effectiveHour of 48 gives an
					// end two days after the call.
					DateTime nowDate = DateTime.Now.AddHours(effectHour);
					int endTime = (int)GameTime.instance.getDateTime2TimeStamp(nowDate);
					
					activeZone.endLongTime = endTime;   
					AddActiveZone(activeZone);
					EventInfoRow eventInfo = Main.Instance.activityDataMgr.GetActivityInfoDataByMainID(activeZone.mainZoneID);
					// Missing info data stops the whole loop after the active zone has already
					// been added; this notice stays in the list and later notices are not examined
					// on this call.
					if(eventInfo == null){break;}
                    
					// param holds comma-separated sub-zone IDs, and Int32.Parse throws on any
					// piece that is not an integer, including an empty one.
					string[] array = eventInfo.param.Split(',');
					var arr = Array.ConvertAll(array, new Converter<string, int>(Int32.Parse));  //convert StringArray to IntArray
                    
					//add activeSubZone
					for (int j = 0 ; j < arr.Length ; j++)
					{
						ActiveSubZone activeSubZone = new ActiveSubZone();
						activeSubZone.subZoneID = arr[j];
						// Each sub-zone gets a progress record with zero counts under key
						// mainZoneID_subZoneID, the same key shape the controller builds; if the
						// key already exists, its counters are reset to zero through the upsert.
						string keyID = activeZone.mainZoneID + "_" + activeSubZone.subZoneID;
						PlayerData.instance.activityZoneMgr.AddActiveSubZone(keyID , activeSubZone);
					}
					
					_noticeZoneList.Remove(noticeZone.ID);
				}
			}
        }

		listNoticeZone.Clear();
		listNoticeZone.AddRange(_noticeZoneList.Values);
		
		_noticeZoneList.Clear();
		
		// The remaining notices are renumbered 0..n-1 in the same way as the active zones.
		for ( int i = 0 ; i < listNoticeZone.Count ; i++)
		{
            listNoticeZone[i].ID = i;
			AddNoticeZone(listNoticeZone[i]);
		}
    }

    //AddpassCount
    public void AddPassCount(string  strID , int count = 1)
    {
        // Non-positive counts and unknown keys are ignored, and dailyPassCount is left unchanged.
        if(count <= 0)
        {
            return;
        }
        ActiveSubZone activzeZone = GetActiveSubZone(strID);
        if(activzeZone == null)
        {
            return;
        }

        activzeZone.passCount += count;
    }

    //Get
    public int GetPassCount(string  strID)
    {
        ActiveSubZone activzeZone = GetActiveSubZone(strID);
        if(activzeZone == null)
        {
            return 0;
        }

        return activzeZone.passCount;
    }

    public int GetDailyPassCount(string strID)
    {
        ActiveSubZone activzeZone = GetActiveSubZone(strID);
        if (activzeZone == null)
        {
            return 0;
        }

        return activzeZone.dailyPassCount;
    }

    //IsPassed
    public bool IsPassed(string  strID)
    {
        // An unknown key counts as not passed, since GetPassCount returns 0 for it.
        if(GetPassCount(strID) > 0)
        {
            return true;
        }

        return false;
    }

}

/// <summary>
/// Time fields are timestamps in GameTime.getNowTimeStamp units; ID is the manager's key, while
/// mainZoneID identifies the event.
/// </summary>
public class ActiveZone 
{   
    public int ID;                        
    public int passCount;         
    public int dailyPassCount;   
	public int mainZoneID;            
	public int startLongTime;     
    public int endLongTime;
}

public class NoticeZone 
{   
    public int ID;                   
	public int mainZoneID;            
	public int startLongTime;     
    public int endLongTime;
}

/// <summary>
/// dailyPassCount is what the controller compares with the table's available_times, and a passCount
/// above 0 marks the sub-zone as passed.
/// </summary>
public class ActiveSubZone 
{   
	public int subZoneID;           
    public int passCount;         
    public int dailyPassCount;   
}

public class RecordEventSubZone 
{   
    public string ID;                
    public int passCount;         
    public int dailyPassCount;   
}
