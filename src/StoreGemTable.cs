/*
 * Binds StoreGemRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StoreGemTable : StaticTable<StoreGemRow>
{
}
