/*
 * Binds ItemAttributeRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemAttributeTable : StaticTable<ItemAttributeRow>
{
}
