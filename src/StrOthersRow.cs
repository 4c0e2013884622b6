using System;

/// <summary>
/// One row of StrOthersTable: one of the game's fixed texts.
/// </summary>
[Serializable]
public class StrOthersRow
{
    public int id;
    public string stringName;
}
