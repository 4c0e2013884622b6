/*
 * Binds FightWaveRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class FightWaveTable : StaticTable<FightWaveRow>
{
}
