/*
 * Represents a card item. Its name, description and icon come from the card design tables, and its
 * use turns the card entries in its JSON extra data into PC objects added to the player's PC
 * manager. The constructor records one rarity and one level, raising each from 0 to 1. The space
 * check depends on the player's card limit, and CheckUse only repeats it. Rarity and sell price
 * are fixed at 0.
 */
using UnityEngine;
using EldaTor;

public class ItemCard : Item
{
	#region Constructor
	public ItemCard(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
    {
		ID = _ID;
		amount = _amount;
		type = _type;

		// A zero rarity or level is stored as 1, so a caller passing the CreateItem defaults of 0
		// gets 1 in each list.
		if (_extraRaity == 0)
			_extraRaity = 1;

		if (_extraLevel == 0)
			_extraLevel = 1;

        // Only one entry goes into each list, whereas ItemChest records one entry per reward slot.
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
            // Card text comes from the card string table; a null name is logged and shown as an
            // empty string.
            str = DesignTableMgr.Instance.GetCardStrData(caseNo).name;

            if (str == null)
            {
                Debug.LogError("Get Item Card Name Error");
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
        // The icon name is the card data's smallIcon; if assigning it leaves spriteName null, a
        // fixed fallback icon from the same "Icon" group is assigned instead.
        str = DesignTableMgr.Instance.GetCardData(caseNo).smallIcon;

        if (str == null)
        {
            Debug.LogError("Get Item Card Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Card Sprite Error");
            WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName("cp001a"), "Icon", targetSprite, true);
        }

        return targetSprite;
    }

    public override int rarity
    {
        get 
        {
			return 0;
        }
    }

    public override string description
    {
        get 
        {
            uint caseNo = 0; 
            caseNo = GetCaseNo();

            string str = null;
            str = DesignTableMgr.Instance.GetCardStrData(caseNo).description;

            if (str == null)
            {
                Debug.LogError("Get Item Card Description Error");
                return string.Empty;
            }

            return str;
        }
    }

    public override int sellPrice
    {
        get 
        {
			return 0;
        }
    }
	
	#region "Can Use Check"

    /// <summary>
    /// Check For Adding Card To Backpack, card size should be won't exceed max
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        DefConst.ItemCheckUse result;

        if (PlayerData.instance.CheckCardLimitEnough() == true)
        {
            result = DefConst.ItemCheckUse.SUCCESS;
        }
        else
        {
            result = DefConst.ItemCheckUse.FAIL_CARD_FULL;
        }

        return result;
    }

    /// <summary>
    /// Directly Check Card, can't directly use card yet.
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
        return CheckAddItemSpace();
    }
	
	#endregion
	
	/// <summary>
    /// Add Cards From Extra Data
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		// Jsondata to list 
		LitJson.JsonData jsonData = extraData;
		
		// Cards are read only from extraData["card"]; without that key nothing is added and false
		// is returned. This method does not change any backpack count.
		if (jsonData.Contains("card"))
		{
			LitJson.JsonData cardDataList = jsonData["card"];
			for (int i = 0; i < cardDataList.Count; i++)
			{
                PC pcObj = new PC();
                // Entries are looked up by the string keys "0" to Count-1, so the card node must
                // be keyed by position: with Count 2, keys "0" and "1" are read and two PCs are
                // added.
                pcObj = pcObj.CreatePCFromJsonData(cardDataList[i.ToString()]);
                PlayerData.instance.pcMgr.AddPC(pcObj);
			}
			return true;
		}
		else
		{
            Debug.LogError("AddItem No Card Extra Data");
            return false;
		}
    }
}
