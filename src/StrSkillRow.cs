using System;

/// <summary>
/// One row of StrSkillTable: a skill's texts, keyed by SkillTable id.
/// </summary>
[Serializable]
public class StrSkillRow : SkillStr
{
    public int id;
}
