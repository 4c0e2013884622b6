using System;

/// <summary>
/// One row of EventInfoTable: what an event holds and shows.
/// </summary>
[Serializable]
public class EventInfoRow
{
    public int id;
    public string type;
    public string param; // comma-separated EventSubZoneTable ids
    public string icon; // "ranking" marks a ranking event
    public string rewardTip1;
    public string rewardTip2;
    public string rewardTip3;
}
