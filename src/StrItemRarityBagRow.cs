using System;

/// <summary>
/// One row of StrItemRarityBagTable.
/// </summary>
[Serializable]
public class StrItemRarityBagRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
