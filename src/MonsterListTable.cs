/*
 * Binds MonsterListRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class MonsterListTable : StaticTable<MonsterListRow>
{
}
