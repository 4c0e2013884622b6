/// <summary>
/// Kinds of NGUI touch events a window receives, one for each message NGUI sends to the touched
/// object (OnClick, OnPress, ...).
/// </summary>
public enum NguiEventType
{
	onClick,
	onDoubleClick,
	onPress,
	onSelect,
	onDrag,
	onDrop,
	onSelectionChange,
}
