/*
 * Binds StrItemPotionRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemPotionTable : StaticTable<StrItemPotionRow>
{
}
