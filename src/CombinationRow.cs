using System;

/// <summary>
/// One row of CombinationTable: a combination skill and the groups it needs.
/// </summary>
[Serializable]
public class CombinationRow
{
    public int id;
    public string groups; // comma-separated ints, may be empty
    public string icon;
    public int skillId; // SkillTable id
}
