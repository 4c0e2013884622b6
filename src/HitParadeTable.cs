/*
 * Adds two linear scans over the hit parade rows: one collects rows with a positive show value,
 * the other finds a row by event ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class HitParadeTable : StaticTable<HitParadeRow>
{
    public List<HitParadeRow> GetItemsByIsVisable()
    {
        List<HitParadeRow> itemsList = new List<HitParadeRow>();
        foreach (KeyValuePair<uint, HitParadeRow> item in _data)
        {
            HitParadeRow row = item.Value;
            // Only a show value above zero counts; rows with zero or a negative value are left
            // out.
            if (row.show > 0)
            {
                itemsList.Add(row);
            }
        }
        return itemsList;
    }

    public HitParadeRow GetRowData(int eventID)
    {
        // Returns the first match found during enumeration, or null when no row has this eventID.
        foreach (KeyValuePair<uint, HitParadeRow> kv in _data)
        {
            HitParadeRow row = kv.Value;
            if(row.eventID == eventID)
            {
                return row;
            }
        }

        return null;
    }
}
