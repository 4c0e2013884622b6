using UnityEngine;

/// <summary>
/// Lookup table for EventInfoRow entries, keyed by design id.
/// </summary>
public class EventInfoTable : StaticTable<EventInfoRow>
{
}
