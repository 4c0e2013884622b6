/*
 * Represents a fragment item whose text, icon, rarity and sell price come from the fragment design
 * tables. Receiving it needs no free room, and CheckUse accepts it every time. Use only takes one
 * fragment out of the stored backpack entry and grants nothing else.
 */
using UnityEngine;
using EldaTor;

public class ItemFragment : Item
{
	#region Constructor
	public ItemFragment(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
    {
		ID = _ID;
		amount = _amount;
		type = _type;
		
        // Rarity and level are stored unchanged, so the CreateItem defaults of 0 stay 0 here,
        // unlike in the card and equipment constructors.
        extraRarity.Add(_extraRaity);
        extraLevel.Add(_extraLevel);
        extraData = _extraData;
    }
	#endregion

    public override string name
    {
        get 
        {
            uint caseNo = 0;
            caseNo = GetCaseNo();

            string str = null;
            str = DesignTableMgr.Instance.GetItemFragmentStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Fragment Name Error");
                return string.Empty;
            }

            return str;
        }
    }

    public override UISprite GetSprite(UISprite targetSprite)
    {
        if (targetSprite == null)
        {
            return null;
        }

        uint caseNo = 0;
        caseNo = GetCaseNo();

        string str = null;
        // A null icon name returns null and leaves the sprite untouched; if the assignment fails,
        // a fixed fallback icon name is used.
        str = DesignTableMgr.Instance.GetItemFragmentData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Fragment Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Fragment Sprite Error");
            WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"), "Icon", targetSprite, true);
        }

        return targetSprite;
    }

    public override int rarity
    {
        get 
        {
            uint caseNo = 0;
            caseNo = GetCaseNo();

            int rarity = 0;
            // Rarity comes from the fragment table; 0 is logged as an error and returned.
            rarity = DesignTableMgr.Instance.GetItemFragmentData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Fragment Rarity Error");
                return 0;
            }

            return rarity;
        }
    }

    public override string description
    {
        get 
        {
            uint caseNo = 0;
            caseNo = GetCaseNo();

            string str = null;
            str = DesignTableMgr.Instance.GetItemFragmentStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Fragment Description Error");
                return string.Empty;
            }

            return str;
        }
    }
	
    public override int sellPrice
    {
        get 
        {
			uint caseNo = 0;
			caseNo = GetCaseNo();

			int price = 0;
			price = DesignTableMgr.Instance.GetItemFragmentData(caseNo).price;

			// A zero price is logged as an error and returned as 0.
			if (price == 0)
			{
				Debug.LogError("Get Item Fragment Sell Price Error");
				return 0;
			}

			return price;
        }
    }

    #region "Can Use Check"

    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        return DefConst.ItemCheckUse.SUCCESS;
    }

	/// <summary>
    /// Directly Check Fragment
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
        // Unlike the potion and chest checks, no count check is made here, so a fragment with
        // amount 0 still passes.
        return CheckAddItemSpace();
    }
	
	#endregion
	
	/// <summary>
    /// Directly Use Fragment
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		// 移除道具
        Item itemObj = PlayerData.instance.backpackMgr.GetItem(ID);
		// The count is changed on the backpack's stored entry, looked up by ID, not on this
		// instance, and is then written back with UpdateItem; an item not in the backpack returns
		// false.
		if (itemObj != null)
		{
			itemObj.amount -= 1;
			PlayerData.instance.backpackMgr.UpdateItem(itemObj.ID, itemObj);
		}
		else
		{
			Debug.LogError("Use Fragment Item Error -> 找不到此物品");
			return false;
		}
		
		return true;
    }
}
