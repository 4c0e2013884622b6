// Stand-in for NGUI: EventDelegate callback lists.
using System.Collections.Generic;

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
