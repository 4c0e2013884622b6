/*
 * Binds FightDramaRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class FightDramaTable : StaticTable<FightDramaRow>
{
}
