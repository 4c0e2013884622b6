// Stand-in for NGUI: per-object event delegates and EventDelegate callback lists.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate (Callback call) { mCallback = call; }

	public void Execute () { if (mCallback != null) mCallback(); }

	/// <summary>
	/// Replaces whatever the list held with this one callback.
	/// </summary>
	static public void Set (List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	/// <summary>
	/// Adds the callback unless the list already holds it.
	/// </summary>
	static public void Add (List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate del in list)
			if (del.mCallback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	/// <summary>
	/// Runs every callback in order; callbacks may change the list while it runs.
	/// </summary>
	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) del.Execute();
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;

	void OnClick () { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick () { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress (bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect (bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag (Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop (GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

	/// <summary>
	/// The object's listener, added if it has none.
	/// </summary>
	static public UIEventListener Get (GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
