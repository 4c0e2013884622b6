using System;

/// <summary>
/// One row of MonsterTable.
/// </summary>
[Serializable]
public class MonsterRow
{
    public int id;
}
