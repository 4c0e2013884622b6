/*
 * Binds StoreRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StoreTable : StaticTable<StoreRow>
{
}
