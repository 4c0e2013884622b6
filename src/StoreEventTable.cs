/*
 * Binds StoreEventRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StoreEventTable : StaticTable<StoreEventRow>
{
}
