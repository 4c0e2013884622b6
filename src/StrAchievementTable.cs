/*
 * Binds StrAchievementRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrAchievementTable : StaticTable<StrAchievementRow>
{
}
