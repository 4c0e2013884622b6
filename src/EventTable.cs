using UnityEngine;


/// <summary>
/// 事件配置表。
/// </summary>
public class EventTable : StaticTable<EventRow>
{
}
