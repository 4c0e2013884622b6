using System;

/// <summary>
/// One row of ServiceDeductTable: the price of a service.
/// </summary>
[Serializable]
public class ServiceDeductRow
{
    public int id;
    public int bean;
    public int gem;
}
