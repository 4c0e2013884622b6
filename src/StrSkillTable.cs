/*
 * Binds StrSkillRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class StrSkillTable : StaticTable<StrSkillRow>
{
}
