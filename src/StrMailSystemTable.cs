/*
 * Binds StrMailSystemRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrMailSystemTable : StaticTable<StrMailSystemRow>
{
}
