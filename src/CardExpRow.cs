using System;

/// <summary>
/// One row of CardExpTable, keyed by card level.
/// </summary>
[Serializable]
public class CardExpRow
{
    public int id;
    public int exp; // total experience a card needs to reach the level
}
