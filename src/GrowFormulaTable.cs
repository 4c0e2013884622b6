using UnityEngine;


/// <summary>
/// 战士属性法则。
/// </summary>
public class GrowFormulaTable : StaticTable<GrowFormulaRow>
{
}
