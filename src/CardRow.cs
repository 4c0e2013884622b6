using System;

/// <summary>
/// One row of CardTable: a card's base values, pictures, skills and groups.
/// </summary>
[Serializable]
public class CardRow
{
    public int id;
    public int hp;
    public int attack;
    public int baseExp; // experience the card gives as a material
    public int rank;
    public int formulaId;
    public int skill1; // SkillTable id
    public int skill2; // SkillTable id
    public int bookShow; // nonzero shows the card in the collection book
    public string bigIcon;
    public string smallIcon;
    public int sellPrice;
    public string groups; // comma-separated group ids
    public string combinationSkills; // "0" for none, else comma-separated CombinationTable ids
}
