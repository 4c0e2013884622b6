using UnityEngine;


/// <summary>
/// 等级经验表。
/// </summary>
public class PlayerExpFormulaTable : StaticTable<PlayerExpFormulaRow>
{
}
