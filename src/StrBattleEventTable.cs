/*
 * Binds StrBattleEventRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrBattleEventTable : StaticTable<StrBattleEventRow>
{
    void dummy()
    {
        Dictionary<uint, StrBattleEventRow> d = new Dictionary<uint, StrBattleEventRow>();
        d.Clear();
    }
}
