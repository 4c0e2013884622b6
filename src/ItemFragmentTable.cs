/*
 * Binds ItemFragmentRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ItemFragmentTable : StaticTable<ItemFragmentRow>
{
}
