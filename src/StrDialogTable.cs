/*
 * Binds StrDialogRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrDialogTable : StaticTable<StrDialogRow>
{
}
