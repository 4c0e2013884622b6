/*
 * Binds StrItemChestRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemChestTable : StaticTable<StrItemChestRow>
{
}
