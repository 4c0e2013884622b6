using System;

/// <summary>
/// One row of EffectTable: an effect prefab and its sound.
/// </summary>
[Serializable]
public class EffectRow
{
    public int id;
    public string filename; // fx prefab name
    public string sound;
}
