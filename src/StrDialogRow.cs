using System;

/// <summary>
/// One row of StrDialogTable.
/// </summary>
[Serializable]
public class StrDialogRow
{
    public int id;
    public string dialogContent;
}
