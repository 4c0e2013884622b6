/*
 * Binds VipRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class VipTable : StaticTable<VipRow>
{
}
