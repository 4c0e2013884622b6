/*
 * Binds ItemChestRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemChestTable : StaticTable<ItemChestRow>
{
}
