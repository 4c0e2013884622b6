/*
 * Binds StrEventSubZoneRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrEventSubZoneTable : StaticTable<StrEventSubZoneRow>
{
    void dummy()
    {
        Dictionary<uint, StrEventSubZoneRow> d = new Dictionary<uint, StrEventSubZoneRow>();
        d.Clear();
    }
}
