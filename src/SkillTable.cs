using UnityEngine;


/// <summary>
/// 技能配置表。
/// </summary>
public class SkillTable : StaticTable<SkillRow>
{
}
