using UnityEngine;

/// <summary>
/// Lookup table for EffectShowRow entries, keyed by design id.
/// </summary>
public class EffectShowTable : StaticTable<EffectShowRow>
{
}
