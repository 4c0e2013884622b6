using System;

/// <summary>
/// One row of StrItemLuckyBagTable.
/// </summary>
[Serializable]
public class StrItemLuckyBagRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
