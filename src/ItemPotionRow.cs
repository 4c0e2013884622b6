using System;

/// <summary>
/// One row of ItemPotionTable.
/// </summary>
[Serializable]
public class ItemPotionRow
{
    public int id;
    public string icon;
    public int price;
    public int rarity;
    public int value;
}
