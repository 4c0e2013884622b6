using System;

/// <summary>
/// One row of StrMailSystemTable: a system mail's texts.
/// </summary>
[Serializable]
public class StrMailSystemRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
