using System;

/// <summary>
/// One row of FightUnitTable: one card of a scripted battle team; nextID chains the rows.
/// </summary>
[Serializable]
public class FightUnitRow
{
    public int id;
    public int member; // 1-based place in the team
    public int camps; // FightAlign
    public int cardID;
    public int cardLV;
    public int maxHP;
    public int hp;
    public int attack;
    public int skillLV_1;
    public int skillLV_2;
    public int rarity;
    public int nextID; // 0 ends the chain
}
