using System;

/// <summary>
/// One row of StrHitParadeTable.
/// </summary>
[Serializable]
public class StrHitParadeRow
{
    public int id;
    public string name;
}
