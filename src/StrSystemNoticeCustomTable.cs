/*
 * Binds StrSystemNoticeCustomRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrSystemNoticeCustomTable : StaticTable<StrSystemNoticeCustomRow>
{
}
