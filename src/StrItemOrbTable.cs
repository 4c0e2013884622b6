/*
 * Binds StrItemOrbRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemOrbTable : StaticTable<StrItemOrbRow>
{
}
