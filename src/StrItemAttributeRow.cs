using System;

/// <summary>
/// One row of StrItemAttributeTable.
/// </summary>
[Serializable]
public class StrItemAttributeRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
