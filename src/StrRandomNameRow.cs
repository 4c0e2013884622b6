using System;

/// <summary>
/// One row of StrRandomNameTable.
/// </summary>
[Serializable]
public class StrRandomNameRow
{
    public int id;
}
