/*
 * Binds StrSubZoneRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrSubZoneTable : StaticTable<StrSubZoneRow>
{
}
