using UnityEngine;

/// <summary>
/// One NGUI event as a window sees it: the kind, the object that was touched and the message's
/// argument (bool for press and select, Vector2 for drag, GameObject for drop, string for a
/// popup list's selection, null for click).
/// </summary>
public class aNguiEvent
{
	public readonly NguiEventType eventType;
	public readonly GameObject fromGameObj;
	public readonly object value;

	public aNguiEvent(NguiEventType eventType, GameObject fromGameObj, object value)
	{
		this.eventType = eventType;
		this.fromGameObj = fromGameObj;
		this.value = value;
	}
}
