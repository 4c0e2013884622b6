using System;

/// <summary>
/// One row of AchievementCommonTable: a common achievement, its goal and its reward.
/// </summary>
[Serializable]
public class AchievementCommonRow
{
    public int id;
    public int type; // achievement type, a DefConst.AchievementType number and an AchievementTypeTable id
    public int value; // count to reach
    public int showEffect; // 1 shows the completion pop-up
    public int order; // sort order in the list
    public int compare1; // 0 matches any compare value; else only UpdateAchievement calls with this value count
    public int itemId;
    public int itemAmount;
    public int itemParam1;
    public int itemParam2;
    public string icon;

    /// <summary>
    /// Text for the {0} of the type's sentence: the compare value when the row names one (a level
    /// or a stage), else the count to reach.
    /// </summary>
    public string getEventaFormatText()
    {
        if (compare1 != 0)
        {
            return compare1.ToString();
        }
        return value.ToString();
    }
}
