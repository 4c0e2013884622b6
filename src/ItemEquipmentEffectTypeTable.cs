/*
 * Binds ItemEquipmentEffectTypeRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemEquipmentEffectTypeTable : StaticTable<ItemEquipmentEffectTypeRow>
{
}
