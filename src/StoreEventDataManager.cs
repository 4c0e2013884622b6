using System.Collections.Generic;

/// <summary>
/// The limited-time stores open for the player.
/// </summary>
public class StoreEventDataManager
{
	public enum StoreEventListOrderType
	{
		ORDER_BY_START_TIME_ASC,
	}

	private List<StoreEventData> _storeEventList = new List<StoreEventData>();

	public StoreEventDataManager()
	{
	}

	public void AddStoreEventData(StoreEventData storeEventData)
	{
		_storeEventList.Add(storeEventData);
	}

	public void ClearAllStoreEventData()
	{
		_storeEventList.Clear();
	}

	/// <summary>
	/// A new list, the store that opened first first.
	/// </summary>
	public List<StoreEventData> getStoreEventListByOrder(StoreEventListOrderType orderType)
	{
		List<StoreEventData> list = new List<StoreEventData>(_storeEventList);

		list.Sort(delegate(StoreEventData x, StoreEventData y)
		{
			return x.startTimestamp.CompareTo(y.startTimestamp);
		});

		return list;
	}
}
