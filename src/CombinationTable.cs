using UnityEngine;

/// <summary>
/// Lookup table for CombinationRow entries, keyed by design id.
/// </summary>
public class CombinationTable : StaticTable<CombinationRow>
{
}
