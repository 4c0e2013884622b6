using System;

/// <summary>
/// One row of SubZoneTable: a stage of a zone.
/// </summary>
[Serializable]
public class SubZoneRow
{
    public int id;
    public int zoneID; // ZoneTable id
    public int costAp;
    public int available_times;
    public string preSubZoneID; // comma-separated stages to clear first, 0 for none
    public string background_picture;
    public string sound;
    public string bonus_effect; // empty, or "type,value"
}
