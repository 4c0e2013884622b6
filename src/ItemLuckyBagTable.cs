/*
 * Binds ItemLuckyBagRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemLuckyBagTable : StaticTable<ItemLuckyBagRow>
{
}
