using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/// <summary>
/// A list window with its own UIRoot and draggable camera: items are copies of a template added
/// under the offset node ("$1_Anchor/$1_Offset" in the scroll view prefab), each found again by its
/// key, and laid out in a column by reposition. With a target panel, the touches on the items go
/// to that panel's window.
/// </summary>
public class ScrollViewUI : WndBase
{
	/// <summary>
	/// Sizes the camera to the view area given by the background's corner markers; the DCat scroll
	/// views place their camera themselves.
	/// </summary>
	public bool autoResizeCamera = true;
	public int dragableItemAmount = 0;
	/// <summary>
	/// Most items the list takes; 0 for no limit.
	/// </summary>
	public int MaxItemAmount = 0;

	protected string _strAnchorName = "$1_Anchor";
	protected string _strOffsetName = "$1_Offset";
	protected string _strCameraName = "$1_Camera";
	protected string _strLeftTop = "$2_TopLeft";
	protected string _strRightBottom = "$1_BottomRight";
	protected GameObject _sviewBackgroundObj = null;
	protected GameObject _itemPrefab = null;
	protected string _itemPrefabName = string.Empty;
	protected string _itemPrefabPath = string.Empty;
	protected GameObject _targetPanelGameObj = null;

	private GameObject _offsetObj;
	private UIDraggableCamera _draggableCamera;
	private Vector3 _topCameraLocalPosition = Vector3.zero;
	private readonly List<GameObject> _itemList = new List<GameObject>();
	private readonly Dictionary<string, GameObject> _itemDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// The subclass names the scroll view prefab.
	/// </summary>
	public ScrollViewUI(ProcBase proc, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
		: base(proc)
	{
		_anchor = UIAnchor.Side.Center;
		_bUIRoot = true;
		_pixelPerfect = false;
		dragableItemAmount = iDragableItemAmount;
		MaxItemAmount = iMaxItemAmount;
	}

	public ScrollViewUI(ProcBase proc, string scrollViewPrefabName, string strAnchorName, string strOffsetName,
	                    string strCameraName, string itemPrefabName, string itemPrefabPath, GameObject sviewBackgroundObj, string strLeftTop,
	                    string strRightBottom, GameObject PanelGameObj, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
		: this(proc, iDragableItemAmount, iMaxItemAmount)
	{
		_prefabName = scrollViewPrefabName;
		_strAnchorName = strAnchorName;
		_strOffsetName = strOffsetName;
		_strCameraName = strCameraName;
		_itemPrefabName = itemPrefabName;
		_itemPrefabPath = itemPrefabPath;
		_sviewBackgroundObj = sviewBackgroundObj;
		_strLeftTop = strLeftTop;
		_strRightBottom = strRightBottom;
		_targetPanelGameObj = PanelGameObj;
	}

	public ScrollViewUI(ProcBase proc, GameObject sviewBackgroundObj, string scrollViewPrefabName, string itemPrefabName,
	                    string strItemPrefabPath, int iDragableItemAmount = 0, int iMaxItemAmount = 0)
		: this(proc, iDragableItemAmount, iMaxItemAmount)
	{
		_prefabName = scrollViewPrefabName;
		_sviewBackgroundObj = sviewBackgroundObj;
		_itemPrefabName = itemPrefabName;
		_itemPrefabPath = strItemPrefabPath;
	}

	public ScrollViewUI(ProcBase proc, GameObject sviewBackgroundObj, string scrollViewPrefabName, GameObject itemPrefab,
	                    string strItemPrefabPath, int iDragableItemAmount = 0, int iMaxItemAmount = 0, GameObject targetPanelGameObj = null)
		: this(proc, iDragableItemAmount, iMaxItemAmount)
	{
		_prefabName = scrollViewPrefabName;
		_sviewBackgroundObj = sviewBackgroundObj;
		_itemPrefab = itemPrefab;
		_itemPrefabPath = strItemPrefabPath;
		_targetPanelGameObj = targetPanelGameObj;
	}

	/// <summary>
	/// Where the camera stands with the list scrolled to its top.
	/// </summary>
	public Vector3 topCameraLocalPosition
	{
		get
		{
			return _topCameraLocalPosition;
		}
	}

	protected override void V_Create()
	{
		_offsetObj = _panelGameObj.transform.Find(_strAnchorName + "/" + _strOffsetName).gameObject;
		_draggableCamera = _panelGameObj.transform.Find(_strCameraName).GetComponent<UIDraggableCamera>();
		_topCameraLocalPosition = _draggableCamera.transform.localPosition;

		if (_targetPanelGameObj != null)
		{
			UjAddon_ForwardEvents addon = _offsetObj.GetComponent<UjAddon_ForwardEvents>();
			if (addon == null)
			{
				addon = _offsetObj.AddComponent<UjAddon_ForwardEvents>();
			}
			addon.panelGameobj = _targetPanelGameObj;
		}
	}

	protected override void V_Destroy()
	{
		_itemList.Clear();
		_itemDic.Clear();
	}

	public UIDraggableCamera GetUIDraggableCamera()
	{
		return _draggableCamera;
	}

	/// <summary>
	/// Adds a copy of itemObj, named "A_Item" and its place in the list, under the offset node; the
	/// key goes on the copy's KeyDataScript (key, and its text as stringKey), which the lists' click
	/// handlers read, and getItem finds the copy by the key's text. Returns null when the list
	/// already holds MaxItemAmount items.
	/// </summary>
	public GameObject addItemWithKey(GameObject itemObj, int key, bool bReposition = true)
	{
		GameObject item = AddItem(itemObj, key.ToString(), bReposition);
		if (item != null)
		{
			item.GetComponent<KeyDataScript>().key = key;
		}
		return item;
	}

	/// <summary>
	/// As the int form, for items known by a text key (stringKey only).
	/// </summary>
	public GameObject addItemWithKey(GameObject itemObj, string key, bool bReposition = true)
	{
		return AddItem(itemObj, key, bReposition);
	}

	private GameObject AddItem(GameObject itemObj, string key, bool bReposition)
	{
		if (MaxItemAmount > 0 && _itemList.Count >= MaxItemAmount)
		{
			return null;
		}

		GameObject item = Instantiate(itemObj) as GameObject;
		item.name = "A_Item" + _itemList.Count;
		item.transform.parent = _offsetObj.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		item.SetActive(true);

		KeyDataScript keyData = item.GetComponent<KeyDataScript>();
		if (keyData == null)
		{
			keyData = item.AddComponent<KeyDataScript>();
		}
		keyData.stringKey = key;

		_itemList.Add(item);
		_itemDic[key] = item;

		if (bReposition)
		{
			reposition();
		}
		return item;
	}

	public GameObject getItem(string key)
	{
		GameObject item;
		if (_itemDic.TryGetValue(key, out item))
		{
			return item;
		}
		return null;
	}

	/// <summary>
	/// Items are taken off the list before they are destroyed, so new items added in the same
	/// frame do not meet them.
	/// </summary>
	public void DestroyItem()
	{
		foreach (GameObject item in _itemList)
		{
			item.transform.parent = null;
			Object.Destroy(item);
		}
		_itemList.Clear();
		_itemDic.Clear();
	}

	public void removeAll()
	{
		DestroyItem();
	}

	/// <summary>
	/// Lays the active items out in a column from the top, each as tall as its tallest widget, with
	/// the offset node's table padding between them.
	/// </summary>
	public void reposition()
	{
		float padding = 0f;
		UITable table = _offsetObj.GetComponent<UITable>();
		if (table != null)
		{
			padding = table.padding.y;
		}

		float posY = 0f;
		foreach (GameObject item in _itemList)
		{
			if (!item.activeSelf)
			{
				continue;
			}
			item.transform.localPosition = new Vector3(0f, -posY, 0f);

			int itemHeight = 0;
			foreach (UIWidget widget in item.GetComponentsInChildren<UIWidget>(true))
			{
				if (widget.height > itemHeight)
				{
					itemHeight = widget.height;
				}
			}
			posY += itemHeight + padding;
		}
	}

	/// <summary>
	/// The list stops following drags until UnlockInput.
	/// </summary>
	public void LockInput()
	{
		_draggableCamera.enabled = false;
	}

	public void UnlockInput()
	{
		_draggableCamera.enabled = true;
	}
}
