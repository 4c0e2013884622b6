using System;

/// <summary>
/// One row of StoreTable: a shop.
/// </summary>
[Serializable]
public class StoreRow
{
    public int id;
    public string title; // StrOthersTable id as text
    public string icon;
    public string items; // comma-separated StoreItemTable ids
    public string bCPrices; // comma-separated prices
}
