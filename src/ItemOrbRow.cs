using System;

/// <summary>
/// One row of ItemOrbTable.
/// </summary>
[Serializable]
public class ItemOrbRow
{
    public int id;
    public string icon;
    public int price;
    public int rarity;
}
