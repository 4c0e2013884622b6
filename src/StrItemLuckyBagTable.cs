/*
 * Binds StrItemLuckyBagRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemLuckyBagTable : StaticTable<StrItemLuckyBagRow>
{
}
