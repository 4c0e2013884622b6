using System;

/// <summary>
/// One row of EventSubZoneTable: a stage of an event.
/// </summary>
[Serializable]
public class EventSubZoneRow
{
    public int id;
    public int costAp;
    public int available_times;
    public int type_2; // SubZoneType
    public string icon;
    public string preSubZoneID; // comma-separated stages to clear first, 0 for none
    public string bonus_effect; // empty, or "type,value"
    public string background_picture;
    public string sound;
}
