/*
 * Binds StoreItemRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StoreItemTable : StaticTable<StoreItemRow>
{
}
