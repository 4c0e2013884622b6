/*
 * Binds FirstDepositRow to StaticTable; the class adds no public members of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstDepositTable : StaticTable<FirstDepositRow>
{
    void dummy()
    {
        Dictionary<uint, FirstDepositRow> d = new Dictionary<uint, FirstDepositRow>();
        d.Clear();
    }
}
