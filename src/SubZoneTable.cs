/*
 * Adds a query that returns every sub-zone row whose zoneID equals the given zone, scanning all
 * rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubZoneTable : StaticTable<SubZoneRow>
{
    public List<SubZoneRow> GetItemsByZoneID(int iZoneID)
    {
        // A new list is built on each call, so it is empty, never null, when no row matches.
        List<SubZoneRow> itemsList = new List<SubZoneRow>();
        foreach (KeyValuePair<uint, SubZoneRow> item in _data)
        {
            SubZoneRow row = item.Value;
            if (iZoneID == row.zoneID)
            {
                itemsList.Add(row);
            }
        }
        return itemsList;
    }
}
