using UnityEngine;

/// <summary>
/// Lookup table for AchievementTypeRow entries, keyed by design id.
/// </summary>
public class AchievementTypeTable : StaticTable<AchievementTypeRow>
{
}
