using System;

/// <summary>
/// One row of StrItemEquipmentTable.
/// </summary>
[Serializable]
public class StrItemEquipmentRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
