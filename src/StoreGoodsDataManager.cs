using System.Collections.Generic;

/// <summary>
/// The gem packs the server offers for real money.
/// </summary>
public class StoreGoodsDataManager
{
	private List<StoreGoodsData> _storeGoodsList = new List<StoreGoodsData>();

	public StoreGoodsDataManager()
	{
	}

	public void AddStoreGoodsData(StoreGoodsData storeGoodsData)
	{
		_storeGoodsList.Add(storeGoodsData);
	}

	public void ClearAllStoreGoodsData()
	{
		_storeGoodsList.Clear();
	}

	/// <summary>
	/// A new list in the order the server sent the packs.
	/// </summary>
	public List<StoreGoodsData> getStoreGoodsList()
	{
		return new List<StoreGoodsData>(_storeGoodsList);
	}
}
