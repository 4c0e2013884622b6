using System;

/// <summary>
/// One row of StrItemFragmentTable.
/// </summary>
[Serializable]
public class StrItemFragmentRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
