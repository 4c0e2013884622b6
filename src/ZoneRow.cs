using System;

/// <summary>
/// One row of ZoneTable: a zone of the map.
/// </summary>
[Serializable]
public class ZoneRow
{
    public int id;
    public int scene_type;
    public int level; // player level needed
    public int zone_limit;
}
