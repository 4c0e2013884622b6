using System;

/// <summary>
/// One row of StrEducationTable.
/// </summary>
[Serializable]
public class StrEducationRow
{
    public int id;
    public string info;
}
