using UnityEngine;

/// <summary>
/// Lookup table for AchievementCommonRow entries, keyed by design id.
/// </summary>
public class AchievementCommonTable : StaticTable<AchievementCommonRow>
{
}
