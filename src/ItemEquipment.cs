/*
 * Represents an equipment item described by the equipment design tables. The constructor stores
 * one rarity and one level, raising each from 0 to 1. The space check depends only on the player's
 * equipment limit, and CheckUse repeats it. Use does nothing and returns true; the equipment case
 * in ItemManager.AddItem builds an Equipment record from extraData and does not call Use.
 */
using UnityEngine;
using EldaTor;

public class ItemEquipment : Item
{
	#region Constructor
	
	public ItemEquipment(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
	{
		ID = _ID;
		amount = _amount;
		type = _type;
		
		// A zero rarity or level is stored as 1, matching the card constructor.
		if (_extraRaity == 0)
			_extraRaity = 1;
		
		if (_extraLevel == 0)
			_extraLevel = 1;
		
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
            str = DesignTableMgr.Instance.GetItemEquipmentStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Equipment Name Error");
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
        // If the table icon name is null, the sprite is left unchanged and null is returned; if
        // assigning the icon leaves spriteName null, a fixed fallback icon is assigned.
        str = DesignTableMgr.Instance.GetItemEquipmentData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Equipment Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Equipment Sprite Error");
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
            // The equipment table supplies the rarity; 0 is treated as a lookup error, logged, and
            // returned as 0.
            rarity = DesignTableMgr.Instance.GetItemEquipmentData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Equipment Rarity Error");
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
            str = DesignTableMgr.Instance.GetItemEquipmentStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Equipment Description Error");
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
            // Sell price comes from the equipment table's price column; 0 is logged as an error
            // and returned, so a zero price and a failed lookup look the same to callers.
            price = DesignTableMgr.Instance.GetItemEquipmentData(caseNo).price;

            if (price == 0)
            {
                Debug.LogError("Get Item Equipment Sell Price Error");
                return 0;
            }

            return price;
        }
    }
	
	#region "Can Use Check"

    /// <summary>
    /// Check For Adding Equipment To Backpack, equipment size should be won't exceed max
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        DefConst.ItemCheckUse result;

        // Succeeds only while the player's equipment store has room; otherwise the result is
        // FAIL_EQUIPMENT_FULL.
        if (PlayerData.instance.CheckEquipmentLimitEnough() == true)
        {
            result = DefConst.ItemCheckUse.SUCCESS;
        }
        else
        {
            result = DefConst.ItemCheckUse.FAIL_EQUIPMENT_FULL;
        }

        return result;
    }

    /// <summary>
    /// Directly Check Equipment, can't directly use equipment yet.
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
        return CheckAddItemSpace();
    }
	
	#endregion

    /// <summary>
    /// Directly Use Equipment
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		return true;
    }
}
