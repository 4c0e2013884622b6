/*
 * Binds ItemEquipmentRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemEquipmentTable : StaticTable<ItemEquipmentRow>
{
}
