/*
 * Binds StrItemFragmentRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrItemFragmentTable : StaticTable<StrItemFragmentRow>
{
}
