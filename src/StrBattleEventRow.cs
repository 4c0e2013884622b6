using System;

/// <summary>
/// One row of StrBattleEventTable.
/// </summary>
[Serializable]
public class StrBattleEventRow
{
    public int id;
}
