using System;

/// <summary>
/// One row of HitParadeTable: an event ranking board.
/// </summary>
[Serializable]
public class HitParadeRow
{
    public int id;
    public int eventID;
    public int nameID; // StrHitParadeTable id
    public int show; // above 0 shows the board
    public int active;
    public string serverCode; // "1" asks the server for the board
}
