/*
 * Binds StrEducationRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrEducationTable : StaticTable<StrEducationRow>
{
    void dummy()
    {
        Dictionary<uint, StrEducationRow> d = new Dictionary<uint, StrEducationRow>();
        d.Clear();
    }
}
