using System;

/// <summary>
/// One row of DialogTable: one step of a story dialog.
/// </summary>
[Serializable]
public class DialogRow
{
    public int id;
    public int next; // next DialogTable id, 0 ends the dialog
    public int clearDialog; // 1 clears the shown dialog first
    public string background; // empty for none
    public string icon1;
    public string icon2;
    public string icon3;
    public int action1;
    public int action2;
    public int action3;
}
