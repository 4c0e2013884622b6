/*
 * Represents an orb item whose text, icon, rarity and sell price come from the orb design tables.
 * Orbs can be received without any room check, but they cannot be used: CheckUse reports
 * FIAL_NOT_AVAILABLE_USE, and Use logs an error and returns false. ItemManager.AddItem stacks orbs
 * into the backpack without calling Use, so granting orbs still works.
 */
using UnityEngine;
using EldaTor;

public class ItemOrb : Item
{
	#region Constructor
	public ItemOrb(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
    {
		ID = _ID;
		amount = _amount;
		type = _type;
		
        // Rarity and level are stored as passed, with no 0-to-1 adjustment.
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
            // Name and description come from the orb string table; a null string is logged and
            // shown as empty.
            str = DesignTableMgr.Instance.GetItemOrbStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Orb Name Error");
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
        // A null icon name returns null and leaves the sprite untouched; if the assignment leaves
        // spriteName null, a fixed fallback icon is assigned.
        str = DesignTableMgr.Instance.GetItemOrbData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Orb Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Orb Sprite Error");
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
            // A zero rarity from the orb table is logged and returned as 0.
            rarity = DesignTableMgr.Instance.GetItemOrbData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Orb Rarity Error");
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
            str = DesignTableMgr.Instance.GetItemOrbStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Orb Description Error");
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
			// A zero price is logged as an error and returned as 0, so callers cannot tell a zero
			// price from a failed lookup.
			price = DesignTableMgr.Instance.GetItemOrbData(caseNo).price;

			if (price == 0)
			{
				Debug.LogError("Get Item Orb Sell Price Error");
				return 0;
			}

			return price;
        }
    }

    #region "Can Use Check"

    /// <summary>
    /// Check For Adding Orb To Backpack
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        return DefConst.ItemCheckUse.SUCCESS;
    }

    /// <summary>
    /// Directly Check Orb, orb can't be used directly.
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
        return DefConst.ItemCheckUse.FIAL_NOT_AVAILABLE_USE;
    }
	
	#endregion
	
	/// <summary>
    /// Directly Use Orb, orb can't be used directly.
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		Debug.LogError("珠子不可使用");
		// Nothing is removed from the backpack on this path.
		return false;
    }
}
