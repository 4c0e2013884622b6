/*
 * Binds ItemRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemTable : StaticTable<ItemRow>
{
}
