using System;

/// <summary>
/// One row of StrAchievementTable.
/// </summary>
[Serializable]
public class StrAchievementRow
{
    public int id;
    public string stringName;
}
