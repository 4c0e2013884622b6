using System;

/// <summary>
/// One row of StrItemChestTable.
/// </summary>
[Serializable]
public class StrItemChestRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
