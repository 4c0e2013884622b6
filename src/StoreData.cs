/// <summary>
/// A regular store the server has open for the player (a StoreTable row).
/// </summary>
public class StoreData
{
	public int storeId;

	public StoreData(int storeId_)
	{
		this.storeId = storeId_;
	}
}
