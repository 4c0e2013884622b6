using UnityEngine;
using EldaTor;

/// <summary>
/// Sits on the objects of a window and hands the NGUI messages they receive (OnClick, OnPress, ...)
/// to a window's V_OnNguiWndEvent as an aNguiEvent from that object. The window is the one whose
/// panel is panelGameobj; with no panelGameobj it is found from the object's parents: the first
/// parent carrying a panelGameobj, or else the first window panel.
/// </summary>
public class UjAddon_ForwardEvents : MonoBehaviour
{
	public GameObject panelGameobj = null;

	/// <summary>
	/// Set on the addon a window puts on its own panel: that one gives every object under the
	/// panel an addon of its own, including objects the window adds later.
	/// </summary>
	internal bool bWndRoot = false;

	void OnClick()
	{
		Forward(NguiEventType.onClick, null);
	}

	void OnDoubleClick()
	{
		Forward(NguiEventType.onDoubleClick, null);
	}

	void OnPress(bool isPressed)
	{
		Forward(NguiEventType.onPress, isPressed);
	}

	void OnSelect(bool selected)
	{
		Forward(NguiEventType.onSelect, selected);
	}

	void OnDrag(Vector2 delta)
	{
		Forward(NguiEventType.onDrag, delta);
	}

	void OnDrop(GameObject dropObj)
	{
		Forward(NguiEventType.onDrop, dropObj);
	}

	void OnSelectionChange(string item)
	{
		Forward(NguiEventType.onSelectionChange, item);
	}

	void LateUpdate()
	{
		if (bWndRoot)
		{
			AddToChildren(transform);
		}
	}

	private void Forward(NguiEventType eventType, object value)
	{
		WndBase wnd = FindTargetWnd();
		if (wnd != null)
		{
			wnd.OnNguiWndEvent(new aNguiEvent(eventType, gameObject, value));
		}
	}

	private WndBase FindTargetWnd()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			foreach (UjAddon_ForwardEvents addon in t.GetComponents<UjAddon_ForwardEvents>())
			{
				if (addon.panelGameobj != null)
				{
					return WndBase.FindWndByPanel(addon.panelGameobj);
				}
			}
			WndBase wnd = WndBase.FindWndByPanel(t.gameObject);
			if (wnd != null)
			{
				return wnd;
			}
		}
		return null;
	}

	/// <summary>
	/// Gives each object under root that has none an addon; another window's panel under root
	/// keeps to its own window.
	/// </summary>
	internal static void AddToChildren(Transform root)
	{
		foreach (Transform child in root)
		{
			if (WndBase.FindWndByPanel(child.gameObject) != null)
			{
				continue;
			}
			if (child.GetComponents<UjAddon_ForwardEvents>().Length == 0)
			{
				child.gameObject.AddComponent<UjAddon_ForwardEvents>();
			}
			AddToChildren(child);
		}
	}
}
