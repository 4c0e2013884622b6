using System;

/// <summary>
/// One row of FightWaveTable: a scripted battle, one entry per wave in each list.
/// </summary>
[Serializable]
public class FightWaveRow
{
    public int id;
    public int wave;
    public string player; // comma-separated FightUnitTable ids
    public string enemy; // comma-separated FightUnitTable ids
    public string dramaID; // comma-separated FightDramaTable ids
    public int money;
    public int bean;
    public int card;
}
