using System;

/// <summary>
/// One row of StrZoneTable: a zone's texts.
/// </summary>
[Serializable]
public class StrZoneRow
{
    public int id;
    public string name;
    public string describe;
}
