/*
 * Binds ServiceDeductRow to StaticTable, adding no members of its own.
 */
using UnityEngine;

public class ServiceDeductTable : StaticTable<ServiceDeductRow>
{
}
