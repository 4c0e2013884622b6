using System;

/// <summary>
/// One row of AchievementTypeTable, keyed by achievement type.
/// </summary>
[Serializable]
public class AchievementTypeRow
{
    public int id;
    public int stringId; // StrAchievementTable id of the type's sentence
}
