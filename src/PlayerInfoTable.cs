/*
 * Binds PlayerInfoRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class PlayerInfoTable : StaticTable<PlayerInfoRow>
{
}
