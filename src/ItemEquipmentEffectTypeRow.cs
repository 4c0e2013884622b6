using System;

/// <summary>
/// One row of ItemEquipmentEffectTypeTable.
/// </summary>
[Serializable]
public class ItemEquipmentEffectTypeRow
{
    public int id;
}
