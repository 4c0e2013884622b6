/*
 * Binds ItemRarityBagRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemRarityBagTable : StaticTable<ItemRarityBagRow>
{
}
