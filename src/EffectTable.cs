using UnityEngine;

/// <summary>
/// Lookup table for EffectRow entries, keyed by design id.
/// </summary>
public class EffectTable : StaticTable<EffectRow>
{
}
