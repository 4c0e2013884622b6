using System;

/// <summary>
/// One row of ItemRarityBagTable.
/// </summary>
[Serializable]
public class ItemRarityBagRow
{
    public int id;
    public string icon;
    public int price;
    public int rarity;
}
