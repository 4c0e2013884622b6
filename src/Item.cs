using System.Collections.Generic;
using LitJson;

/// <summary>
/// A stack of one design-table item (ItemTable id) held by the player. Each item type fills in its
/// own name, icon, rarity, price and use rule from its own design table, found by the case number.
/// </summary>
public abstract class Item
{
	public enum eEleValue
	{
		// The backpack holds at most this many item stacks.
		ITEM_BACK_LIMIT = DefConst.MAX_ITEM_NUMBER_IN_BACKPACK,
	}

	public uint ID;
	public uint amount;
	public int type;

	// One rarity and one level per reward slot; most items have one slot, a chest has five.
	public List<uint> extraRarity = new List<uint>();
	public List<uint> extraLevel = new List<uint>();
	public JsonData extraData;

	// Text shown to the player after Use.
	public string useMessage = string.Empty;

	/// <summary>
	/// The row id of this item in its type's own design table.
	/// </summary>
	public uint GetCaseNo()
	{
		return (uint)DesignTableMgr.Instance.GetItemData(ID).caseNo;
	}

	public abstract string name { get; }
	public abstract string description { get; }
	public abstract int rarity { get; }
	public abstract int sellPrice { get; }

	public abstract UISprite GetSprite(UISprite targetSprite);

	public abstract DefConst.ItemCheckUse CheckAddItemSpace();
	public abstract DefConst.ItemCheckUse CheckUse();
	public abstract bool Use();
}
