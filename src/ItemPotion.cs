/*
 * Represents a potion that raises the player's ep value by an amount taken from the potion design
 * table. CheckUse must pass first; it requires a nonzero count and ep below epMax. Use then
 * removes one potion from the backpack, adds the table value to ep, and replaces useMessage with
 * the increase text. Text, icon, rarity and sell price also come from the potion tables.
 */
using UnityEngine;
using EldaTor;

public class ItemPotion : Item
{
	#region Constructor
	public ItemPotion(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
    {
		ID = _ID;
		amount = _amount;
		type = _type;
		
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
            str = DesignTableMgr.Instance.GetItemPotionStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Potion Name Error");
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
        str = DesignTableMgr.Instance.GetItemPotionData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Potion Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Potion Sprite Error");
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
            rarity = DesignTableMgr.Instance.GetItemPotionData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Potion Rarity Error");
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
            str = DesignTableMgr.Instance.GetItemPotionStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Potion Description Error");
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
            // A zero price is logged as an error and returned as 0.
            price = DesignTableMgr.Instance.GetItemPotionData(caseNo).price;

            if (price == 0)
            {
                Debug.LogError("Get Item Potion Sell Price Error");
                return 0;
            }

            return price;
        }
    }

    #region "Can Use Check"

    /// <summary>
    /// Check For Adding Potion To Backpack
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        return DefConst.ItemCheckUse.SUCCESS;
    }

    /// <summary>
    /// Directly Check AP Potion, not full
	/// 1.檢查數量是否足夠
	/// 2.檢查AP是否已滿
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
        // The count is checked before the ep cap, so an empty stack reports FAIL_AMOUNT_NOT_ENOUGH
        // even when ep is full.
        if (amount <= 0)
        {
            return DefConst.ItemCheckUse.FAIL_AMOUNT_NOT_ENOUGH;
        }
		
		// The cap test uses >=, so a potion is refused only once ep has reached epMax; with ep 49
		// and epMax 50 the check passes.
		if (PlayerData.instance.ep >= PlayerData.instance.epMax)
		{
			return DefConst.ItemCheckUse.FAIL_AP_FULL;
		}

        return DefConst.ItemCheckUse.SUCCESS;
    }
	
	#endregion
	
	/// <summary>
    /// Directly Use Potion
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		// Remove Potion From Backpack
		Item itemObj = PlayerData.instance.backpackMgr.GetItem(ID);
		// One potion is taken from the stored backpack entry found by ID and written back; if
		// there is no entry, ep is not changed and false is returned.
		if (itemObj != null)
		{
			itemObj.amount -= 1;
			PlayerData.instance.backpackMgr.UpdateItem(itemObj.ID, itemObj);
		}
		else
		{
			Debug.LogError("Use Potion Item Error -> 找不到此物品");
			return false;
		}
		
		uint caseNo = 0;
        caseNo = GetCaseNo();
		
		// default value
		int value = DesignTableMgr.Instance.GetItemPotionData(caseNo).value;
		
		// The value is added without clamping to epMax here: with ep 45, epMax 50 and a value of
		// 10, CheckUse passes and ep becomes 55.
		PlayerData.instance.ep += value;
		
		// useMessage is assigned rather than appended, so any earlier text in it is replaced by
		// the increase message followed by the value.
		useMessage = DefConst.DefString.APIncrease + value.ToString();
		
		return true;
    }
}
