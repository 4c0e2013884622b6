using System;

/// <summary>
/// One row of PlayerExpFormulaTable.
/// </summary>
[Serializable]
public class PlayerExpFormulaRow
{
    public int id;
}
