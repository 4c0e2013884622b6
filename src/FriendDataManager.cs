using System.Collections.Generic;

/// <summary>
/// The player's friends, keyed by player id, and how many friends the player may have.
/// </summary>
public class FriendDataManager
{
	public enum FriendListOrderType
	{
		ORDER_BY_JOIN_TIME_DESC,
		ORDER_BY_LAST_LOGIN_TIME,
		ORDER_BY_LEVEL,
		ORDER_BY_CLOSENESS,
	}

	private Dictionary<string, FriendData> _friendList = new Dictionary<string, FriendData>();

	public uint Limit;

	public FriendDataManager()
	{
	}

	public int Count
	{
		get { return _friendList.Count; }
	}

	/// <summary>
	/// A player already in the list is replaced by the new data.
	/// </summary>
	public void AddFriendData(FriendData friendData)
	{
		_friendList[friendData.uid] = friendData;
	}

	public void RemoveFriendData(string uid)
	{
		_friendList.Remove(uid);
	}

	/// <summary>
	/// Null when the player is not a friend.
	/// </summary>
	public FriendData GetFriendData(string uid)
	{
		if (!_friendList.ContainsKey(uid))
		{
			return null;
		}
		return _friendList[uid];
	}

	public void ClearAllFriendData()
	{
		_friendList.Clear();
	}

	/// <summary>
	/// A new list, the newest friend, the latest player, the highest level or the closest friend
	/// first.
	/// </summary>
	public List<FriendData> getFriendListByOrder(FriendListOrderType orderType)
	{
		List<FriendData> list = new List<FriendData>(_friendList.Values);

		list.Sort(delegate(FriendData x, FriendData y)
		{
			switch (orderType)
			{
				case FriendListOrderType.ORDER_BY_JOIN_TIME_DESC:
					return (-1) * x.joinTime.CompareTo(y.joinTime);
				case FriendListOrderType.ORDER_BY_LAST_LOGIN_TIME:
					return (-1) * x.lastConnectTime.CompareTo(y.lastConnectTime);
				case FriendListOrderType.ORDER_BY_LEVEL:
					return (-1) * x.level.CompareTo(y.level);
				case FriendListOrderType.ORDER_BY_CLOSENESS:
					return (-1) * x.closeness.CompareTo(y.closeness);
			}
			return 0;
		});

		return list;
	}
}
