/*
 * Binds StrOthersRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrOthersTable : StaticTable<StrOthersRow>
{
}
