using UnityEngine;


/// <summary>
/// 怪物属性表。
/// </summary>
public class MonsterTable : StaticTable<MonsterRow>
{
}
