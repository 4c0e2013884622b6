using System;

/// <summary>
/// One row of StrItemPotionTable.
/// </summary>
[Serializable]
public class StrItemPotionRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
