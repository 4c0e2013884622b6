using System;

/// <summary>
/// One row of PlayerInfoTable, one per player level.
/// </summary>
[Serializable]
public class PlayerInfoRow
{
    public int id;
    public int exp; // total experience the level starts at
}
