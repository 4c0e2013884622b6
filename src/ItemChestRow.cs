using System;

/// <summary>
/// One row of ItemChestTable: a chest and its five slots.
/// </summary>
[Serializable]
public class ItemChestRow
{
    public int id;
    public string icon;
    public int rarity;
    public int itemIndex1;
    public int itemIndex2;
    public int itemIndex3;
    public int itemIndex4;
    public int itemIndex5;
    public int itemAmount1;
    public int itemAmount2;
    public int itemAmount3;
    public int itemAmount4;
    public int itemAmount5;
    public int extraRarity1;
    public int extraRarity2;
    public int extraRarity3;
    public int extraRarity4;
    public int extraRarity5;
    public int extraLevel1;
    public int extraLevel2;
    public int extraLevel3;
    public int extraLevel4;
    public int extraLevel5;

    /// <summary>
    /// The item id of slot i, 0 to 4; 0 for any other slot.
    /// </summary>
    public int itemIndex(int i)
    {
        switch (i)
        {
            case 0: return itemIndex1;
            case 1: return itemIndex2;
            case 2: return itemIndex3;
            case 3: return itemIndex4;
            case 4: return itemIndex5;
        }
        return 0;
    }

    /// <summary>
    /// The item amount of slot i, 0 to 4; 0 for any other slot.
    /// </summary>
    public int itemAmount(int i)
    {
        switch (i)
        {
            case 0: return itemAmount1;
            case 1: return itemAmount2;
            case 2: return itemAmount3;
            case 3: return itemAmount4;
            case 4: return itemAmount5;
        }
        return 0;
    }

    /// <summary>
    /// The extra rarity of slot i, 0 to 4; 0 for any other slot.
    /// </summary>
    public int extraRarity(int i)
    {
        switch (i)
        {
            case 0: return extraRarity1;
            case 1: return extraRarity2;
            case 2: return extraRarity3;
            case 3: return extraRarity4;
            case 4: return extraRarity5;
        }
        return 0;
    }

    /// <summary>
    /// The extra level of slot i, 0 to 4; 0 for any other slot.
    /// </summary>
    public int extraLevel(int i)
    {
        switch (i)
        {
            case 0: return extraLevel1;
            case 1: return extraLevel2;
            case 2: return extraLevel3;
            case 3: return extraLevel4;
            case 4: return extraLevel5;
        }
        return 0;
    }
}
