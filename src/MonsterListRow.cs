using System;

/// <summary>
/// One row of MonsterListTable.
/// </summary>
[Serializable]
public class MonsterListRow
{
    public int id;
}
