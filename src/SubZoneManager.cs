using System.Collections.Generic;

/// <summary>
/// The player's sub-zone records, keyed by sub-zone id. A sub-zone without a record was never
/// entered.
/// </summary>
public class SubZoneManager
{
	private Dictionary<int, SubZone> _subZoneList = new Dictionary<int, SubZone>();

	public SubZoneManager()
	{
	}

	/// <summary>
	/// A sub-zone already held is replaced by the new record.
	/// </summary>
	public void AddSubZone(SubZone subZone)
	{
		_subZoneList[subZone.ID] = subZone;
	}

	public void ClearAllSubZone()
	{
		_subZoneList.Clear();
	}

	/// <summary>
	/// Null when the sub-zone has no record.
	/// </summary>
	public SubZone GetSubZone(int ID)
	{
		if (!_subZoneList.ContainsKey(ID))
		{
			return null;
		}
		return _subZoneList[ID];
	}

	/// <summary>
	/// Clears of the sub-zone today; 0 without a record.
	/// </summary>
	public int GetDailyPassCount(int ID)
	{
		SubZone subZone = GetSubZone(ID);
		if (subZone == null)
		{
			return 0;
		}
		return subZone.dailyPassCount;
	}
}
