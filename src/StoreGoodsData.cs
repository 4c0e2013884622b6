/// <summary>
/// A gem pack sold for real money: the platform product, the gems it gives (amount), an extra
/// item it comes with, and its price.
/// </summary>
public class StoreGoodsData
{
	public int id;
	public int amount;
	public string icon;
	public string productId;
	public int itemId;
	public int itemAmount;
	public int itemParam1;
	public int itemParam2;
	public double price;

	public StoreGoodsData(int id_, int amount_, string icon_, string productId_, int itemId_, int itemAmount_, int itemParam1_, int itemParam2_, double price_)
	{
		this.id = id_;
		this.amount = amount_;
		this.icon = icon_;
		this.productId = productId_;
		this.itemId = itemId_;
		this.itemAmount = itemAmount_;
		this.itemParam1 = itemParam1_;
		this.itemParam2 = itemParam2_;
		this.price = price_;
	}
}
