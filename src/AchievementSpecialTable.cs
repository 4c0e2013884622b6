using UnityEngine;

/// <summary>
/// Lookup table for AchievementSpecialRow entries, keyed by design id.
/// </summary>
public class AchievementSpecialTable : StaticTable<AchievementSpecialRow>
{
}
