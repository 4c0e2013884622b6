using System;

/// <summary>
/// One row of FirstDepositTable.
/// </summary>
[Serializable]
public class FirstDepositRow
{
    public int id;
    public int infoId; // StrFirstDepositTable id
}
