/*
 * Pooled scrolling list that shows any number of logical items with a fixed set of cloned objects,
 * recycling whole lines of the pool as they leave the view. WndRouser builds the pool once.
 * Callers then fill the list with ClearItems and NewItem, and an IScrillListCB binds data through
 * SetItemData and hears clicks through OnSelectItem. Drags arrive from ScrollListItem in OnDrag
 * and OnDrop; these move the content directly, and on release they start a decelerating fling that
 * Update plays out, optionally ending with a snap to a line boundary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollList : MonoBehaviour
{
	public enum EScrollType
	{
		EScroll_Vertical = 0,
		EScroll_Horizontal,
	}

	public ScrollList.EScrollType _mode;
	public int _scrollWidth;
	public int _scrollHeight;
	public int _itemWidth;
	public int _itemHeight;
	public int _itemCols;
	public int _itemRows;
	public bool _supportVelociety = true;
	public bool _supportAlignment = true;
	/// <summary>
	/// Ring of pooled items whose length is trimmed to a multiple of the line width (_itemCols
	/// vertical, _itemRows horizontal), so every line start index stays in range.
	/// </summary>
	ScrollListItem[] _items;
	IScrillListCB _callback;
	/// <summary>
	/// Deceleration floor for flings; together with CMaxScrollTime it decides the rate OnDrop
	/// picks.
	/// </summary>
	const float CMinScrollAcceleration = 2000f;
	const float CMaxScrollTime = 1.25f;
	float _itemColSpace;
	float _itemRowSpace;
	/// <summary>
	/// Pitch between item origins, which is the item size plus the gap.
	/// </summary>
	float _itemSpaceX;
	float _itemSpaceY;
	int _nTotalItem;
	/// <summary>
	/// Pool slot that holds the first item of the first line in use; it moves one whole line at a
	/// time.
	/// </summary>
	int _nHeadIndex;
	/// <summary>
	/// Number of pool lines currently bound to items.
	/// </summary>
	int _nListLines;
	/// <summary>
	/// Range of logical indices bound to the pool, with begin inclusive and end exclusive.
	/// </summary>
	int _nBeginItemIndex;
	int _nEndItemIndex;
	/// <summary>
	/// Positions along the scroll axis of the first line and of the far edge of the last line;
	/// vertical values fall going down, horizontal values rise going right.
	/// </summary>
	float _fBeginPos;
	float _fEndPos;
	float _scrollVelociety;
	float _scrollAcceleration;
	float _scrollTime;
	/// <summary>
	/// Sub-unit movement not yet applied, because moves are applied only in whole units.
	/// </summary>
	float _fScrollDist;
	/// <summary>
	/// Frame until which _lastDragVelociety stays valid, and that velocity in units per second.
	/// </summary>
	int _lastDragFrameCount;
	float _lastDragVelociety;
	float _fScrollBarRange;
	float _fScrollBarPos;
	private UIRoot s_root;

    /// <summary>
    /// Looks up the item prefab by name, first in the project asset folder when not loading from
    /// asset bundles and then under Resources, and passes the result (possibly null) on.
    /// </summary>
    public void WndRouser(string strItem)
    {
        GameObject gObjItem = null;
        string itemName = string.Empty;

        if (gObjItem == null && !UjApplicationSetting.IsLoadFromAssetBundle)
        {
            itemName = string.Format("Assets/{0}/gui_prefabs/{1}.prefab", UjApplicationSetting.DefaultNguiPath, strItem);
            gObjItem = Resources.LoadAssetAtPath(itemName, typeof(GameObject)) as GameObject;
        }

        if (gObjItem == null) {
            itemName = string.Format("gui_prefabs/{0}", strItem);
            gObjItem = Resources.Load(itemName, typeof(GameObject)) as GameObject;
        }

        WndRouser(gObjItem);
    }

	public void WndRouser (GameObject gObjItem)
	{
		// Any non-positive size or count, or items that don't fit the view, disables the list
		// object.
		bool bInvalidArg = _scrollWidth <= 0 || _scrollHeight <= 0 || _itemWidth <= 0 || _itemHeight <= 0
						|| _itemCols <= 0 || _itemRows <= 0;
		if (_itemWidth * _itemCols > _scrollWidth)
		{
			bInvalidArg = true;
		}
		if (_itemHeight * _itemRows > _scrollHeight)
		{
			bInvalidArg = true;
		}
		if (bInvalidArg)
		{
			Debug.LogError("ScrollList invalid params");
			gameObject.SetActive(false);
			return;
		}
		if (_itemCols > 1)
		{
			// The leftover width is spread over the gaps in integer math: a 500 wide view with
			// four 100 wide items gives (500-400)/3 = 33, so the column pitch is 133.
			_itemColSpace = Mathf.Round((_scrollWidth - _itemWidth * _itemCols) / (_itemCols - 1));
		}
		_itemSpaceX += _itemColSpace + _itemWidth;
		if (_itemRows > 1)
		{
			_itemRowSpace = Mathf.Round((_scrollHeight - _itemHeight * _itemRows) / (_itemRows - 1));
		}
		_itemSpaceY = _itemRowSpace + _itemHeight;
		int nCreateCount = 0;
		// The pool holds two lines beyond the visible ones so lines can be recycled while their
		// neighbors stay on screen; 3 columns by 4 rows in vertical mode clones 3*6 = 18 items.
		if (_mode == EScrollType.EScroll_Vertical)
		{
			nCreateCount = _itemCols * (_itemRows + 2);
		}
		else
		{
			nCreateCount = _itemRows * (_itemCols + 2);
		}
		if (gObjItem == null)
		{
			Debug.LogError("ScrollListItem name error");
			gameObject.SetActive(false);
			return;
		}
		if (gObjItem.GetComponent<ScrollListItem>() == null)
		{
			gObjItem.AddComponent<ScrollListItem>();
		}
		for (int i = 0; i < nCreateCount; ++i)
		{
			GameObject clone = (Object.Instantiate(gObjItem) as GameObject);
			clone.transform.parent = gameObject.transform;
			clone.transform.localScale = Vector3.one;
		}
		List<ScrollListItem> itemList = new List<ScrollListItem>();
		// Every child with a ScrollListItem joins the pool, including children placed there before
		// this call; each is given its manager and hidden until bound.
		foreach (Transform child in gameObject.transform)
		{
			ScrollListItem item = child.gameObject.GetComponent<ScrollListItem>();
			if (item != null)
			{
				item.SetManager(this);
				item.gameObject.SetActive(false);
				itemList.Add(item);
			}
		}
		int nValidChildCount = _itemCols * _itemRows;
		nValidChildCount += (_mode == EScrollType.EScroll_Vertical) ? _itemCols : _itemRows;
		if (itemList.Count < nValidChildCount)
		{
			Destroy(this);
		}
		// Trims the pool to whole lines: 20 children at 3 columns drop the last 2, leaving 18.
		int nRemind;
		if (_mode == EScrollType.EScroll_Vertical)
		{
			nRemind = itemList.Count % _itemCols;
		}
		else
		{
			nRemind = itemList.Count % _itemRows;
		}
		if (nRemind != 0)
		{
			itemList.RemoveRange(itemList.Count - nRemind, nRemind);
		}
		_items = itemList.ToArray();
		ResetPosition();
	}

	/// <summary>
	/// Lays the pool out as a plain grid from the local origin, in rows going down or columns going
	/// right. It reads cacheTrans, so SetManager must have run.
	/// </summary>
	void ResetPosition ()
	{
		if (_mode == EScrollType.EScroll_Vertical)
		{
			int nRows = _items.Length / _itemCols;
			int nIndex = 0;
			for (int i = 0; i < nRows; ++i)
			{
				Vector3 vStart = new Vector3(0, -i * _itemSpaceY, 0);
				for (int j = 0; j < _itemCols; ++j)
				{
					_items[nIndex].cacheTrans.localPosition = vStart;
					vStart.x += _itemSpaceX;
					++nIndex;
				}
			}
		}
		else
		{
			int nCols = _items.Length / _itemRows;
			int nIndex = 0;
			for (int j = 0; j < nCols; ++j)
			{
				Vector3 vStart = new Vector3(j * _itemSpaceX, 0, 0);
				for (int i = 0; i < _itemRows; ++i)
				{
					_items[nIndex].cacheTrans.localPosition = vStart;
					vStart.y -= _itemSpaceY;
					++nIndex;
				}
			}
		}
	}

	void Update ()
	{
		// OnDrag marks the velocity valid through the next frame, so a full frame with no drag
		// drops it and a pause before release gives no fling.
		if (_lastDragVelociety != 0 && Time.frameCount > _lastDragFrameCount)
		{
			_lastDragVelociety = 0;
		}
		if (_scrollVelociety != 0)
		{
			float dt = Time.deltaTime;
			float oldTime = _scrollTime;
			// Time at which the speed reaches zero under constant deceleration.
			float endTime = -_scrollVelociety / _scrollAcceleration;
			_scrollTime += Time.deltaTime;
			// The last step is shortened so that motion stops exactly at endTime.
			if (_scrollTime > endTime)
			{
				dt = endTime - oldTime;
			}
			// Distance covered from oldTime to oldTime+dt under constant acceleration, v*dt +
			// a/2*((t+dt)^2 - t^2); with v 1000 and a -2000 the whole fling covers 250 units in
			// 0.5 s.
			float dis = dt * (_scrollVelociety + 0.5f * _scrollAcceleration * (2 * oldTime + dt));
			if (_mode == EScrollType.EScroll_Vertical)
			{
				MoveVScroll(dis);
			} 
            else
            {
				MoveHScroll(dis);
			}
			if (_scrollTime > endTime)
			{
				_scrollVelociety = 0;
				if (_supportAlignment)
				{
					if (_mode == EScrollType.EScroll_Vertical)
					{
						ScrollVAlign();
					} 
                    else
                    {
						ScrollHAlign();
					}
				}
			}
		}
	}

	/// <summary>
	/// Scales a screen-pixel drag by the cached root's activeHeight / Screen.height: with 720 and
	/// 1080, a 30 pixel drag becomes 20 units. With no root cached it returns false and leaves
	/// offset unchanged.
	/// </summary>
	public bool ConvertDragOffset(ref Vector2 offset)
	{
		if (s_root == null)
		{
			return false;
		}
		float ratio = (float)s_root.activeHeight / Screen.height;
		offset = offset * ratio;
		return true;
	}

	public void OnDrag (Vector2 delta)
	{
		// The root is looked up again on every drag, as the child named "2dGUIRoot" of the Main
		// instance.
		s_root = Main.Instance.gameObject.transform.Find("2dGUIRoot").GetComponent<UIRoot>();
		ConvertDragOffset(ref delta);
		float dis = 0;
		if (_mode == EScrollType.EScroll_Vertical)
		{
			dis = delta.y;
			MoveVScroll(delta.y);
		} 
        else
        {
			dis = delta.x;
			MoveHScroll(delta.x);
		}
		if (_supportVelociety)
		{
			_lastDragFrameCount = Time.frameCount + 1;
			// The frame rate is capped at 30, so a 10 unit drag gives 300 at either 1/60 s or 1/30
			// s per frame, and slower frames give less.
			float frameRate = 1 / Mathf.Max(1f/30, Time.deltaTime);
			// A drag too small to round to a nonzero speed keeps the previous velocity.
			if (Mathf.Round(dis * frameRate) != 0)
			{
				_lastDragVelociety = dis * frameRate;
			}
		}
	}

	public void OnDrop ()
	{
		if (_lastDragVelociety != 0)
		{
			_scrollVelociety = _lastDragVelociety;
			_scrollTime = 0;
			_lastDragVelociety = 0;
			// A fling that would stop within CMaxScrollTime at the floor rate uses that rate, and
			// a faster one gets whatever rate stops it in exactly CMaxScrollTime: 1000 slows at
			// 2000 for 0.5 s, while 3000 slows at 2400 for 1.25 s.
			float endTime = _scrollVelociety / CMinScrollAcceleration;
			if (endTime <= CMaxScrollTime && endTime >= -CMaxScrollTime)
			{
				_scrollAcceleration = (_scrollVelociety > 0) ? -CMinScrollAcceleration : CMinScrollAcceleration;
			} 
            else
            {
				_scrollAcceleration = -_scrollVelociety / CMaxScrollTime;
			}
		} 
        else
        {
			if (_supportAlignment)
			{
				if (_mode == EScrollType.EScroll_Vertical)
				{
					ScrollVAlign();
				} 
                else
                {
					ScrollHAlign();
				}
			}
		}
	}

	/// <summary>
	/// Moves vertical content by dy, where positive moves it up, recycling pool lines across the
	/// ends and clamping at the first and last lines.
	/// </summary>
	void MoveVScroll (float dy)
	{
		// Clamping to one item height means a single call recycles at most one line.
		if (dy > _itemHeight) {
			dy = _itemHeight;
		}
		if (dy < -_itemHeight) {
			dy = -_itemHeight;
		}
		// Nothing scrolls while all the lines in use fit within the visible rows.
		if (_nListLines <= _itemRows)
		{
			return;
		}
		// For example, two moves of 0.4 add up to 0.8, which moves 1 unit and carries -0.2.
		_fScrollDist += dy;
		float dis = Mathf.Round(_fScrollDist);
		if (dis == 0)
		{
			return;
		}
		_fScrollDist -= dis;
		bool needUpdatePos = true;
		if (dis > 0)
		{
			float fMaxEndPos = -_scrollHeight;
			// The bottom edge would rise above the view bottom at -_scrollHeight.
			if (_fEndPos + dis > fMaxEndPos)
			{
				// When more items exist, the head line moves to the tail and is rebound to the
				// next indices, hiding any past the total. Positions shift back one pitch because
				// _fBeginPos now refers to the following line.
				if ((_nEndItemIndex + 1) <= _nTotalItem)
				{
					_fBeginPos += (dis - _itemSpaceY);
					_fEndPos += (dis - _itemSpaceY);
					for (int i = 0; i < _itemCols; ++i)
					{
						int nIndex = (_nHeadIndex + i) % _items.Length;
						ScrollListItem item = _items[nIndex];
						item.itemIndex = _nEndItemIndex + i;
						if (item.itemIndex < _nTotalItem)
						{
							item.gameObject.SetActive(true);
							if (_callback != null)
							{
								_callback.SetItemData(item.itemIndex, item.gameObject);
							}
						} 
                        else
                        {
							item.gameObject.SetActive(false);
						}
					}
					_nHeadIndex = (_nHeadIndex + _itemCols) % _items.Length;
					_nBeginItemIndex += _itemCols;
					_nEndItemIndex += _itemCols;
				} 
                else
                {
					// At the end of the list, the last line's bottom snaps to the view bottom;
					// repositioning is skipped when it is already there.
					dis = Mathf.Abs(_fEndPos - fMaxEndPos);
					if (Mathf.Round(dis) > 0)
					{
						_fBeginPos = fMaxEndPos + _itemSpaceY * _nListLines - _itemRowSpace;
						_fEndPos = fMaxEndPos;
					} 
                    else
                    {
						needUpdatePos = false;
					}
				}
			} 
            else
            {
				_fBeginPos += dis;
				_fEndPos += dis;
			}
		} 
        else
        {
			// The top line would drop below the view top at 0.
			if (_fBeginPos + dis < 0)
			{
				// When earlier items exist, the ring steps back one line and the former tail slots
				// are rebound to the preceding indices.
				if ((_nBeginItemIndex - _itemCols) >= 0)
				{
					_fBeginPos += (dis + _itemSpaceY);
					_fEndPos += (dis + _itemSpaceY);
					_nHeadIndex = (_nHeadIndex - _itemCols + _items.Length) % _items.Length;
					_nBeginItemIndex -= _itemCols;
					_nEndItemIndex -= _itemCols;
					for (int i = 0; i < _itemCols; ++i)
					{
						int nIndex = (_nHeadIndex + i) % _items.Length;
						ScrollListItem item = _items[nIndex];
						item.itemIndex = _nBeginItemIndex + i;
						item.gameObject.SetActive(true);
						if (_callback != null)
						{
							_callback.SetItemData(item.itemIndex, item.gameObject);
						}
					}
				} 
                else
                {
					// At the start of the list, the first line snaps to 0.
					dis = Mathf.Abs(_fBeginPos);
					if (Mathf.Round(dis) > 0)
					{
						_fBeginPos = 0;
						_fEndPos = -1f * _itemSpaceY * _nListLines + _itemRowSpace;
					} 
                    else
                    {
						needUpdatePos = false;
					}
				}
			} 
            else
            {
				_fBeginPos += dis;
				_fEndPos += dis;
			}
		}
		// Lines are placed in ring order from the head, one pitch apart. nStartIndex + j needs no
		// wrap because the head and every line start stay multiples of _itemCols.
		if (needUpdatePos)
		{
			float defPos = _fBeginPos;
			
            int nStartIndex = _nHeadIndex;
			for (int i = 0; i < _nListLines; ++i)
			{
				for (int j = 0; j < _itemCols; ++j)
				{
                    ScrollListItem item = _items[nStartIndex + j];
					Vector3 tempPos = item.cacheTrans.localPosition;
					tempPos.y = defPos;
					item.cacheTrans.localPosition = tempPos;
				}
				nStartIndex = (nStartIndex + _itemCols) % _items.Length;
				defPos -= _itemSpaceY;
			}
		}
		// Scroll position in lines: begin index 6 with 3 columns, plus _fBeginPos 40 at pitch 80,
		// gives 2.5.
		int nLine = (_nTotalItem + _itemCols - 1) / _itemCols;
		if (nLine > _itemRows)
		{
			_fScrollBarPos = _nBeginItemIndex / _itemCols + _fBeginPos / _itemSpaceY;
		} 
        else
        {
			_fScrollBarPos = 0;
		}
	}

	/// <summary>
	/// Snaps a partly hidden first line to the nearest boundary. With pitch 80 and item height 70,
	/// an offset of 50 passes half the height and moves 30 forward, while an offset of 20 moves 20
	/// back; zero or negative offsets are left alone.
	/// </summary>
	void ScrollVAlign ()
	{
		float dy = _fBeginPos % _itemSpaceY;
		if (dy > 0)
		{
			float digit = 0.5f * _itemHeight;
			if (dy > digit)
			{
				MoveVScroll(_itemSpaceY - dy);
			} 
            else
            {
				MoveVScroll(-dy);
			}
		}
	}

	/// <summary>
	/// Horizontal counterpart of MoveVScroll: positive dx moves content right, toward the start,
	/// and lines are _itemRows items wide.
	/// </summary>
	void MoveHScroll (float dx)
	{
		if (dx > _itemWidth) {
			dx = _itemWidth;
		}
		if (dx < -_itemWidth) {
			dx = -_itemWidth;
		}
		if (_nListLines <= _itemCols)
		{
			return;
		}
		_fScrollDist += dx;
		float dis = Mathf.Round(_fScrollDist);
		if (dis == 0)
		{
			return;
		}
		_fScrollDist -= dis;
		bool needUpdatePos = true;
		if (dis > 0)
		{
			// The left edge would move right of 0.
			if (_fBeginPos + dis > 0)
			{
				if ((_nBeginItemIndex - _itemRows) >= 0)
				{
					_fBeginPos += (dis - _itemSpaceX);
					_fEndPos += (dis - _itemSpaceX);
					_nHeadIndex = (_nHeadIndex - _itemRows + _items.Length) % _items.Length;
					_nBeginItemIndex -= _itemRows;
					_nEndItemIndex -= _itemRows;
					for (int i = 0; i < _itemRows; ++i)
					{
						int nIndex = (_nHeadIndex + i) % _items.Length;
						ScrollListItem item = _items[nIndex];
						item.itemIndex = _nBeginItemIndex + i;
						item.gameObject.SetActive(true);
						if (_callback != null)
						{
							_callback.SetItemData(item.itemIndex, item.gameObject);
						}
					}
				} 
                else
                {
					dis = Mathf.Abs(_fBeginPos);
					if (Mathf.Round(dis) > 0)
					{
						_fBeginPos = 0;
						_fEndPos = _itemSpaceX * _nListLines - _itemRowSpace;
					} 
                    else
                    {
						needUpdatePos = false;
					}
				}
			} 
            else
            {
				_fBeginPos += dis;
				_fEndPos += dis;
			}
		} 
        else
        {
			// The right edge would move left of the view's right side at _scrollWidth.
			float fMaxEndPos = _scrollWidth;
			if (_fEndPos + dis < fMaxEndPos)
			{
				if ((_nEndItemIndex + 1) <= _nTotalItem)
				{
					_fBeginPos += (dis + _itemSpaceX);
					_fEndPos += (dis + _itemSpaceX);
					for (int i = 0; i < _itemRows; ++i)
					{
						int nIndex = (_nHeadIndex + i) % _items.Length;
						ScrollListItem item = _items[nIndex];
						item.itemIndex = _nEndItemIndex + i;
						if (item.itemIndex < _nTotalItem)
						{
							item.gameObject.SetActive(true);
							if (_callback != null)
							{
								_callback.SetItemData(item.itemIndex, item.gameObject);
							}
						} 
                        else
                        {
							item.gameObject.SetActive(false);
						}
					}
					_nHeadIndex = (_nHeadIndex + _itemRows) % _items.Length;
					_nBeginItemIndex += _itemRows;
					_nEndItemIndex += _itemRows;
				}
                else
                {
					dis = Mathf.Abs(_fEndPos - fMaxEndPos);
					if (Mathf.Round(dis) > 0)
					{
						_fBeginPos = fMaxEndPos - _itemSpaceX * _nListLines + _itemRowSpace;
						_fEndPos = fMaxEndPos;
					} 
                    else
                    {
						needUpdatePos = false;
					}
				}
			} 
            else
            {
				_fBeginPos += dis;
				_fEndPos += dis;
			}
		}
		if (needUpdatePos)
		{
			float defPos = _fBeginPos;
			int nStartIndex = _nHeadIndex;
			for (int i = 0; i < _nListLines; ++i)
			{
				for (int j = 0; j < _itemRows; ++j)
				{
					ScrollListItem item = _items[nStartIndex + j];
					Vector3 tempPos = item.cacheTrans.localPosition;
					tempPos.x = defPos;
					item.cacheTrans.localPosition =tempPos;
				}
				nStartIndex = (nStartIndex + _itemRows) % _items.Length;
				defPos += _itemSpaceX;
			}
		}
		int nCol = (_nTotalItem + _itemRows - 1) / _itemRows;
		if (nCol > _itemCols)
		{
			// _fBeginPos is zero or negative once scrolled, so it is subtracted here to count
			// lines scrolled.
			_fScrollBarPos = _nBeginItemIndex / _itemRows - _fBeginPos / _itemSpaceX;
		} 
        else
        {
			_fScrollBarPos = 0;
		}
	}

	/// <summary>
	/// Snaps to the nearest column. With pitch 110 and item width 100, a first column 70 left of 0
	/// moves 40 further left, and one 30 left moves 30 back.
	/// </summary>
	void ScrollHAlign ()
	{
		float dx = -_fBeginPos % _itemSpaceX;
		if (dx > 0)
		{
			float digit = 0.5f * _itemWidth;
			if (dx > digit)
			{
				MoveHScroll(dx - _itemSpaceX);
			} 
            else
            {
				MoveHScroll(dx);
			}
		}
	}

	/// <summary>
	/// Passes a click on a pooled item to the callback together with its bound logical index.
	/// </summary>
	public void OnClickItem (ScrollListItem item)
	{
		if (_callback != null)
		{
			_callback.OnSelectItem(item.itemIndex, item.gameObject);
		}
	}

	/// <summary>
	/// Lines beyond the visible count, as set by NewItem.
	/// </summary>
	public float scrollRange {
		get { return _fScrollBarRange; }
	}

	public float scrollPosition {
		get { return _fScrollBarPos; }
	}

	public void SetCallback (IScrillListCB cb)
	{
		_callback = cb;
	}

	/// <summary>
	/// Restores the grid, unbinds and hides every pooled item and zeroes all counters so that
	/// NewItem refills from index 0; _items must already exist from WndRouser.
	/// </summary>
	public void ClearItems ()
	{
		ResetPosition();
		for (int i = 0; i < _items.Length; ++i)
		{
			_items[i].itemIndex = -1;
			_items[i].gameObject.SetActive(false);
		}
		_nTotalItem = 0;
		_nHeadIndex = 0;
		_nListLines = 0;
		_nBeginItemIndex = 0;
		_nEndItemIndex = 0;
		_fBeginPos = 0;
		_fEndPos = 0;
		_fScrollBarRange = 0;
		_fScrollBarPos = 0;
	}
	
	/// <summary>
	/// Appends one logical item and returns its index; horizontal mode swaps the roles of columns
	/// and rows.
	/// </summary>
	public int NewItem ()
	{
		ScrollListItem newItem = null;
		int nCol = 0;
		int nRow = 0;
		float deSpace = 0;
		float deBegin = 0;
		if (_mode == EScrollType.EScroll_Vertical)
		{
			nCol = _itemCols;
			nRow = _itemRows;
			deSpace = -_itemSpaceY;
			deBegin = -_itemHeight;
		}
		else
		{
			nCol = _itemRows;
			nRow = _itemCols;
			deSpace = _itemSpaceX;
			deBegin = _itemWidth;
		}
		int pos = _nTotalItem ;
		_nTotalItem ++;
		// The index already has a slot in a reserved line: with 3 columns, item 0 reserves a line
		// and items 1 and 2 land here.
		if (pos >= _nBeginItemIndex && pos < _nEndItemIndex)
		{
			int nIndex = (_nHeadIndex + pos - _nBeginItemIndex) % _items.Length;
			newItem = _items[nIndex];
		}
		else if (_nTotalItem <= _items.Length)
		{
			// While the pool has room, this reserves the next line, binds its slots to the next
			// nCol indices and extends _fEndPos by one item size for the first line or one pitch
			// after that. Items beyond the pool get no slot now; scrolling binds them later.
			int nStartIndex = (_nHeadIndex + _nListLines * nCol) % _items.Length;
			for (int i = 0; i < nCol; ++i)
			{
				_items[nStartIndex + i].itemIndex = _nEndItemIndex + i;
			}
			newItem = _items[nStartIndex];
			_nListLines++;
			_nEndItemIndex += nCol;
			if (_nListLines > 1)
			{
				_fEndPos += deSpace;
			} else {
				_fEndPos += deBegin;
			}
		}
		if (newItem != null)
		{
			newItem.gameObject.SetActive(true);
			if (_callback != null)
			{
				_callback.SetItemData(newItem.itemIndex, newItem.gameObject);
			}
		}
		// With 14 items in 3 columns there are 5 lines, so 4 visible rows give a range of 1.
		int nLine = (_nTotalItem + nCol - 1) / nCol;
		if (nLine > nRow)
		{
			_fScrollBarRange = nLine - nRow;
		} else {
			_fScrollBarRange = 0;
		}
		return pos;
	}

	/// <summary>
	/// Maps a logical index to its slot through the ring, or returns null if the index isn't bound;
	/// with head 6 and begin 3, index 5 goes to slot 8 modulo the pool size.
	/// </summary>
	public ScrollListItem GetItem (int nIdx)
	{
		if (nIdx >= _nBeginItemIndex && nIdx < _nEndItemIndex)
		{
			int nRealIdx = (_nHeadIndex + nIdx - _nBeginItemIndex) % _items.Length;
		    return _items[nRealIdx];
		}
		return null;
	}
    public int getListCount()
    {
        return _nTotalItem;
    }

    public int GetRawItemCount()
    {
        return _items.Length;
    }

    /// <summary>
    /// Indexes the pool by raw slot, not by logical item index.
    /// </summary>
    public ScrollListItem GetRawItem(int nIdx)
    {
        return _items[nIdx];
    }
}
