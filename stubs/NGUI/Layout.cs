// Stand-in for NGUI: anchors, tables, draggable panels and cameras, NGUITools.
using UnityEngine;

/// <summary>
/// Keeps its object at a side of the screen; the screen is not drawn, so it only keeps its camera.
/// </summary>

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Bottom,
		BottomRight,
		Center,
		TopLeft,
		Top,
		TopRight,
	}

	public Camera uiCamera;
}

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;
}

/// <summary>
/// Panel whose content is dragged inside its clipping; nothing is dragged without a screen, so it
/// keeps what it is told.
/// </summary>

public class UIDraggablePanel : IgnoreTimeScale
{
	public bool repositionClipping = false;

	Vector2 mDragAmount;

	public bool RestrictWithinBounds (bool instant) { return false; }

	public void SetDragAmount (float x, float y, bool updateScrollbars) { mDragAmount = new Vector2(x, y); }
}

/// <summary>
/// Camera dragged to scroll a view; Press starts or ends a drag.
/// </summary>

public class UIDraggableCamera : IgnoreTimeScale
{
	public Vector2 scale = new Vector2(1f, 1f);

	bool mPressed;

	public void Press (bool isPressed) { mPressed = isPressed; }
}

/// <summary>
/// Hands drags on its object to a draggable camera.
/// </summary>

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

static public class NGUITools
{
	/// <summary>
	/// Tells the widgets under the object that their parent changed; widgets here do not depend
	/// on their panel, so there is nothing to update.
	/// </summary>
	static public void MarkParentAsChanged (GameObject go) { }
}
