using System;

/// <summary>
/// One row of BattleEventTable: a special event during a battle.
/// </summary>
[Serializable]
public class BattleEventRow
{
    public int id;
    public int eventType;
}
