/*
 * Binds StrItemEquipmentRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemEquipmentTable : StaticTable<StrItemEquipmentRow>
{
}
