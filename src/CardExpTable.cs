using UnityEngine;

/// <summary>
/// Lookup table for CardExpRow entries, keyed by design id.
/// </summary>
public class CardExpTable : StaticTable<CardExpRow>
{
}
