using UnityEngine;

/// <summary>
/// Lookup table for BattleEventRow entries, keyed by design id.
/// </summary>
public class BattleEventTable : StaticTable<BattleEventRow>
{
}
