/*
 * Binds StrZoneRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrZoneTable : StaticTable<StrZoneRow>
{
}
