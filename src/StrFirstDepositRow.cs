using System;

/// <summary>
/// One row of StrFirstDepositTable.
/// </summary>
[Serializable]
public class StrFirstDepositRow
{
    public int id;
    public string beforeDeposit;
    public string afterDeposit;
}
