/*
 * Binds StoreOtherRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StoreOtherTable : StaticTable<StoreOtherRow>
{
}
