/*
 * Binds StrHitParadeRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrHitParadeTable : StaticTable<StrHitParadeRow>
{
    void dummy()
    {
        Dictionary<uint, StrHitParadeRow> d = new Dictionary<uint, StrHitParadeRow>();
        d.Clear();
    }
}
