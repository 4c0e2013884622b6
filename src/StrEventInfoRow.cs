using System;

/// <summary>
/// One row of StrEventInfoTable: an event's texts.
/// </summary>
[Serializable]
public class StrEventInfoRow
{
    public int id;
    public string title;
    public string timeDescription;
    public string contentDescription;
}
