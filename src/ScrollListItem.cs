/*
 * Pooled list entry that remembers its ScrollList and passes drag, drop and click messages on to
 * it. SetManager must run before cacheTrans is read.
 */
using UnityEngine;

public class ScrollListItem : MonoBehaviour {

	ScrollList _scroll;
	int _index = -1;
	Transform _cacheTrans;

	/// <summary>
	/// Any negative index is stored and read back as -1, which marks the item as unbound.
	/// </summary>
	public int itemIndex {
		get { return _index < 0 ? -1 : _index; }
		set { _index = value >= 0 ? value : -1; }
	}

    public Transform cacheTrans
    {
        get { return _cacheTrans; }
    }
	public void SetManager (ScrollList scroll)
	{
		_scroll = scroll;
		_cacheTrans = transform;
    }

	void OnDrag (Vector2 delta)
	{
		if (_scroll == null)
		{
			return;
		}
		_scroll.OnDrag(delta);
	}

	void OnDrop ()
	{
		if (_scroll == null)
		{
			return;
		}
		_scroll.OnDrop();
    }

	void OnClick ()
	{
		if (_scroll == null)
		{
			return;
		}
		_scroll.OnClickItem(this);
	}
}
