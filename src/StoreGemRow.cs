using System;

/// <summary>
/// One row of StoreGemTable.
/// </summary>
[Serializable]
public class StoreGemRow
{
    public int id;
}
