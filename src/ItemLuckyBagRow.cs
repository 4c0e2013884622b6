using System;

/// <summary>
/// One row of ItemLuckyBagTable.
/// </summary>
[Serializable]
public class ItemLuckyBagRow
{
    public int id;
    public string icon;
    public int rarity;
}
