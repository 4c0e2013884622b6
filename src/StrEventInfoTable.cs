/*
 * Binds StrEventInfoRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrEventInfoTable : StaticTable<StrEventInfoRow>
{
    void dummy()
    {
        Dictionary<uint, StrEventInfoRow> d = new Dictionary<uint, StrEventInfoRow>();
        d.Clear();
    }
}
