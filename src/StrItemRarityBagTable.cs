/*
 * Binds StrItemRarityBagRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemRarityBagTable : StaticTable<StrItemRarityBagRow>
{
}
