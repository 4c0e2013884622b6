using System;

/// <summary>
/// One row of StoreItemTable: one thing a shop sells. The shop also builds rows in code.
/// </summary>
[Serializable]
public class StoreItemRow
{
    public int id;
    public int type;
    public int amount;
    public string title; // StrOthersTable id as text
    public int getCardNum;
}
