using System;

/// <summary>
/// One row of StrSubZoneTable: a stage's texts.
/// </summary>
[Serializable]
public class StrSubZoneRow
{
    public int id;
    public string name;
    public string describe;
}
