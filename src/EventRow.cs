using System;

/// <summary>
/// One row of EventTable.
/// </summary>
[Serializable]
public class EventRow
{
    public int id;
    public int eventInfoId; // EventInfoTable id
    public int effectiveHour;
}
