/*
 * Adds a zone lookup to the event sub-zone table by scanning every inherited row.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventSubZoneTable : StaticTable<EventSubZoneRow>
{
    public List<EventSubZoneRow> GetItemsByZoneID(int iZoneID)
    {
        List<EventSubZoneRow> itemsList = new List<EventSubZoneRow>();
        foreach(KeyValuePair<uint, EventSubZoneRow> item in _data)
        {
            EventSubZoneRow row = item.Value;
            // Compares against row.id and returns an empty list when nothing matches.
            if (iZoneID == row.id)
            {
                itemsList.Add(row);
            }
        }
        return itemsList;
    }
}
