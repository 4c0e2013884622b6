/// <summary>
/// A limited-time store (a StoreEventTable row) and the server timestamps it opens and closes at.
/// </summary>
public class StoreEventData
{
	public int storeEventId;
	public int startTimestamp;
	public int endTimestamp;

	public StoreEventData(int storeEventId_, int startTimestamp_, int endTimestamp_)
	{
		this.storeEventId = storeEventId_;
		this.startTimestamp = startTimestamp_;
		this.endTimestamp = endTimestamp_;
	}
}
