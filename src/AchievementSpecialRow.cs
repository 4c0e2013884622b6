using System;

/// <summary>
/// One row of AchievementSpecialTable: a special achievement, its goal and its reward.
/// </summary>
[Serializable]
public class AchievementSpecialRow
{
    public int id;
    public int type; // achievement type, a DefConst.AchievementType number
    public int value; // count to reach
    public int showEffect; // 1 shows the completion pop-up
    public int itemId;
    public int itemAmount;
    public int itemParam1;
    public int itemParam2;
    public string icon;
}
