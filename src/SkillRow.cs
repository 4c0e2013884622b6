using System;

/// <summary>
/// One row of SkillTable: what a skill does in battle and how it shows.
/// </summary>
[Serializable]
public class SkillRow
{
    public int id;
    public string skillName;
    public string description;
    public string icon;
    public int baseSkillId; // index of the battle rule
    public int baseSkillParam;
    public int abilityId; // 1-6
    public int distance;
    public int effectId; // EffectShowTable id
    public int formulaId; // damage formula
    public int selector; // 1-8
    public float param1;
    public float param2;
    public float param3;
    public float param4;
    public float param5;
}
