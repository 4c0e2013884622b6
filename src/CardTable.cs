using UnityEngine;

/// <summary>
/// Lookup table for CardRow entries, keyed by design id.
/// </summary>
public class CardTable : StaticTable<CardRow>
{
}
