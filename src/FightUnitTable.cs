/*
 * Binds FightUnitRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class FightUnitTable : StaticTable<FightUnitRow>
{
}
