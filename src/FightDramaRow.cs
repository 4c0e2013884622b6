using System;

/// <summary>
/// One row of FightDramaTable: one scripted attack; nextID chains the rows.
/// </summary>
[Serializable]
public class FightDramaRow
{
    public int id;
    public string victim_1; // "0" or "1"; victim_1..victim_6 read together as a binary number
    public string victim_2;
    public string victim_3;
    public string victim_4;
    public string victim_5;
    public string victim_6;
    public int isCri;
    public int skillType;
    public int atkCamps;
    public int atkID;
    public int skillID;
    public int dailogID;
    public int nextID; // 0 ends the chain
}
