using System;

/// <summary>
/// One row of StrEventSubZoneTable.
/// </summary>
[Serializable]
public class StrEventSubZoneRow
{
    public int id;
    public string name;
}
