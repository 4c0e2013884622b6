using System;

/// <summary>
/// One row of ItemEquipmentTable: a piece of equipment and its two effects.
/// </summary>
[Serializable]
public class ItemEquipmentRow
{
    public int id;
    public string icon;
    public int price;
    public int rarity;
    public int level;
    public int position; // slot: 1 weapon, 2 armor, 3 accessory
    public int effect1Type; // 0 for no effect
    public int effect1Param1;
    public int effect1Param2;
    public int effect2Type; // 0 for no effect
    public int effect2Param1;
    public int effect2Param2;
}
