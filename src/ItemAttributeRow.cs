using System;

/// <summary>
/// One row of ItemAttributeTable: an item that raises a player value when used.
/// </summary>
[Serializable]
public class ItemAttributeRow
{
    public int id;
    public int type; // which value it raises
    public string icon;
    public int rarity;
}
