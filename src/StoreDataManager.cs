using System.Collections.Generic;

/// <summary>
/// The regular stores open for the player, and the first-deposit offers the player can still take.
/// </summary>
public class StoreDataManager
{
	private List<StoreData> _storeList = new List<StoreData>();
	private List<int> _firstDepositIDList = new List<int>();

	public StoreDataManager()
	{
	}

	public void AddStoreData(StoreData storeData)
	{
		_storeList.Add(storeData);
	}

	public void ClearAllStoreData()
	{
		_storeList.Clear();
	}

	/// <summary>
	/// A new list in the order the server sent the stores.
	/// </summary>
	public List<StoreData> getStoreList()
	{
		return new List<StoreData>(_storeList);
	}

	public void AddFirstDepositID(int id)
	{
		_firstDepositIDList.Add(id);
	}

	public void RemoveFirstDepositID(int id)
	{
		_firstDepositIDList.Remove(id);
	}

	public void ClearFirstDepositIDlist()
	{
		_firstDepositIDList.Clear();
	}

	/// <summary>
	/// A new list of the first-deposit offer ids.
	/// </summary>
	public List<int> GetFirstDepositIDlist()
	{
		return new List<int>(_firstDepositIDList);
	}
}
