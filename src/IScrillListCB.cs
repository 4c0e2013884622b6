using UnityEngine;

/// <summary>
/// Owner of a ScrollList: fills each recycled item with the data of its index and hears which item
/// was chosen.
/// </summary>
public interface IScrillListCB
{
	void SetItemData(int nItemIndex, GameObject item);
	void OnSelectItem(int nItemIndex, GameObject item);
}
