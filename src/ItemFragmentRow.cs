using System;

/// <summary>
/// One row of ItemFragmentTable.
/// </summary>
[Serializable]
public class ItemFragmentRow
{
    public int id;
    public string icon;
    public int price;
    public int rarity;
}
