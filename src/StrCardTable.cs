/*
 * Binds StrCardRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrCardTable : StaticTable<StrCardRow>
{
}
