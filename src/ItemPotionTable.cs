/*
 * Binds ItemPotionRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemPotionTable : StaticTable<ItemPotionRow>
{
}
