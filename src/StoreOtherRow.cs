using System;

/// <summary>
/// One row of StoreOtherTable: the price and daily limit of a purchase.
/// </summary>
[Serializable]
public class StoreOtherRow
{
    public int id;
    public int priceGem;
    public int priceBean;
    public int maxCountByGemBuy;
    public int maxCountByBeanBuy;
}
