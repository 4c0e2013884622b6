using System;

/// <summary>
/// One row of StrSystemNoticeCustomTable: a system notice's texts.
/// </summary>
[Serializable]
public class StrSystemNoticeCustomRow
{
    public int id;
    public string stringName;
    public string stringDescription;
}
