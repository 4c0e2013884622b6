/*
 * Binds StrFirstDepositRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrFirstDepositTable : StaticTable<StrFirstDepositRow>
{
}
