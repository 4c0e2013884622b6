using System;

/// <summary>
/// One row of StrCardTable: a card's texts.
/// </summary>
[Serializable]
public class StrCardRow
{
    public int id;
    public string name;
    public string description;
}
