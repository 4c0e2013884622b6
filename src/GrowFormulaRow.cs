using System;

/// <summary>
/// One row of GrowFormulaTable: how a card grows, keyed by CardRow.formulaId.
/// </summary>
[Serializable]
public class GrowFormulaRow
{
    public int id;
    public int levelLimit; // level cap per rarity
    public int hp; // hp gained a level
    public int attack; // attack gained a level
    public int rarityRate; // percent gained a rarity step
}
