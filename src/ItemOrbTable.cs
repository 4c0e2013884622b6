/*
 * Binds ItemOrbRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemOrbTable : StaticTable<ItemOrbRow>
{
}
