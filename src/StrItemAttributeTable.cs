/*
 * Binds StrItemAttributeRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemAttributeTable : StaticTable<StrItemAttributeRow>
{
}
