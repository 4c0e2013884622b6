using System;

/// <summary>
/// One row of ItemTable: which kind of item an id is and its row in that kind's table.
/// </summary>
[Serializable]
public class ItemRow
{
    public int id;
    public int type;
    public int caseNo; // id in the table of the item's kind; 0 for none
}
