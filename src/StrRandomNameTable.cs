/*
 * Binds StrRandomNameRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrRandomNameTable : StaticTable<StrRandomNameRow>
{
    void dummy()
    {
        Dictionary<uint, StrRandomNameRow> d = new Dictionary<uint, StrRandomNameRow>();
        d.Clear();
    }
}
