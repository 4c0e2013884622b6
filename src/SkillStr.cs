using System;

/// <summary>
/// A skill's texts, as the windows that show a skill's name read them; StrSkillRow is the row.
/// </summary>
[Serializable]
public class SkillStr
{
    public string skillName;
}
