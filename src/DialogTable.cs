using UnityEngine;

/// <summary>
/// Lookup table for DialogRow entries, keyed by design id.
/// </summary>
public class DialogTable : StaticTable<DialogRow>
{
}
