using System;

/// <summary>
/// One row of VipTable, keyed by VIP level.
/// </summary>
[Serializable]
public class VipRow
{
    public int id;
    public int vip1; // energy buys a day
    public int vip2; // resurrections a day
    public int vip3; // energy cap bonus
}
