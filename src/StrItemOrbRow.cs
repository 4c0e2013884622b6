using System;

/// <summary>
/// One row of StrItemOrbTable.
/// </summary>
[Serializable]
public class StrItemOrbRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
