/*
 * Models a chest item whose contents are defined by reward slots in the chest design table. The
 * constructor copies each slot's rarity and level into the extraRarity and extraLevel lists.
 * CheckUse requires a nonzero count and free room in both the card and equipment stores. Use takes
 * one chest out of the backpack, then creates and adds each filled slot's item through
 * ItemManager, appending a line to useMessage for each granted reward. Name, description, icon and
 * rarity come from the chest tables, and sell price is 0.
 */
using UnityEngine;
using EldaTor;

public class ItemChest : Item
{
	/// <summary>
	/// Number of reward slots read from a chest row, by both the constructor and Use.
	/// </summary>
	private const int MAX_CHEST_ITEM = 5;
	
	/// <summary>
	/// The rarity and level parameters are not used; the values come from the chest table row
	/// instead.
	/// </summary>
	public ItemChest(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
	{
		ID = _ID;
		amount = _amount;
		type = _type;
		
		extraData = _extraData;

        uint caseNo = 0;
        caseNo = GetCaseNo();

		uint rarity = 0;
		uint level = 0;
		// Each pass appends one rarity and one level for slot i, so list positions line up with
		// the slots that Use reads through itemIndex(i) and itemAmount(i).
		for (int i=0; i<MAX_CHEST_ITEM; i++)
		{
			rarity = (uint)DesignTableMgr.Instance.GetItemChestData(caseNo).extraRarity(i);

            // card or equipment
            if (_type == 2 || _type == 3)
            {
                if (rarity == 0)
                {
                    rarity = 1;
                }
            }

			extraRarity.Add(rarity);

			level = (uint)DesignTableMgr.Instance.GetItemChestData(caseNo).extraLevel(i);

            // card or equipment
            if (_type == 2 || _type == 3)
            {
                if (level == 0)
                {
                    level = 1;
                }
            }

			extraLevel.Add(level);
		}
	}

    public override string name
    {
        get 
        {
            uint caseNo = 0;
            caseNo = GetCaseNo();

            string str = null;
            str = DesignTableMgr.Instance.GetItemChestStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Chest Name Error");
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
        str = DesignTableMgr.Instance.GetItemChestData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Chest Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Chest Sprite Error");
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
            // A zero rarity from the table is logged as an error but still returned as 0.
            rarity = DesignTableMgr.Instance.GetItemChestData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Chest Rarity Error");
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
            str = DesignTableMgr.Instance.GetItemChestStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Chest Description Error");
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
    /// Receiving a chest never needs free room, so this always succeeds.
    /// </summary>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        return DefConst.ItemCheckUse.SUCCESS;
    }

	/// <summary>
    /// Directly Check Chest
	/// 1.檢查數量是否足夠
	/// 2.檢查卡牌與裝備背包剩餘空位是否足夠
    /// </summary>
    /// <returns></returns>
    public override DefConst.ItemCheckUse CheckUse()
    {
		// Check Empty Room
		
		// Has Item in Backpack
        if (amount <= 0)
        {
            return DefConst.ItemCheckUse.FAIL_AMOUNT_NOT_ENOUGH;
        }
		
		DefConst.ItemCheckUse result;

		// The four branches map both limit checks onto one result: both free gives SUCCESS, only
		// equipment full gives FAIL_EQUIPMENT_FULL, only cards full gives FAIL_CARD_FULL, and both
		// full gives the combined failure.
		if (PlayerData.instance.CheckCardLimitEnough() == true &&  
			PlayerData.instance.CheckEquipmentLimitEnough() == true)
		{
			result = DefConst.ItemCheckUse.SUCCESS;
		}
		else if (PlayerData.instance.CheckCardLimitEnough() == true &&  
			PlayerData.instance.CheckEquipmentLimitEnough() == false)
		{
			result = DefConst.ItemCheckUse.FAIL_EQUIPMENT_FULL;
		}
		else if (PlayerData.instance.CheckCardLimitEnough() == false &&  
			PlayerData.instance.CheckEquipmentLimitEnough() == true)
		{
			result = DefConst.ItemCheckUse.FAIL_CARD_FULL;
		}
		else
		{
			result = DefConst.ItemCheckUse.FAIL_CARD_AND_EQUIPMENT_FULL;
		}

		return result;
    }

	#endregion
	
	/// <summary>
    /// 開啟箱子
    /// </summary>
    /// <returns></returns>
    public override bool Use()
    {
		// 移除道具
        Item itemObj = PlayerData.instance.backpackMgr.GetItem(ID);
		// One chest is removed from the stored backpack entry, found by ID, before any reward is
		// granted; if the entry is missing, nothing is granted and false is returned.
		if (itemObj != null)
		{
			itemObj.amount -= 1;
			PlayerData.instance.backpackMgr.UpdateItem(itemObj.ID, itemObj);
		}
		else
		{
			Debug.LogError("Use Chest Item Error -> 找不到此物品");
			return false;
		}

		uint caseNo = 0;
        caseNo = GetCaseNo();

        uint chestItemID = 0;
        uint chestItemAmount = 0;
		Item newItem = null;
		bool isSuccess = true;
		bool isTotalSuccess = true;
        string labelPost = "\n";
		bool isReward = false;
		for (int i=0; i<MAX_CHEST_ITEM; i++)
		{
            chestItemID = (uint)DesignTableMgr.Instance.GetItemChestData(caseNo).itemIndex(i);
            chestItemAmount = (uint)DesignTableMgr.Instance.GetItemChestData(caseNo).itemAmount(i);
			
			// A slot with a zero item index or a zero amount counts as empty and is skipped
			// without affecting the result.
			if (chestItemID == 0 || chestItemAmount == 0)
			{
				continue;
			}
			
			// The chest's own extraData is passed on, so card and equipment rewards read their
			// data (the "card" list, or extraData["equipment"]["0"]["uid"]) from the chest.
			newItem = ItemManager.CreateItem(chestItemID, chestItemAmount, 0, 0, extraData);
			// card
			if (newItem.type == 2)
			{
				// Only the first card-type slot is granted. Later card slots skip AddItem and
				// are not added to useMessage.
				if (!isReward)
				{
					isSuccess = ItemManager.AddItem(newItem);
					isReward = true;
				}
				else
				{
					continue;
				}
			}
			else
			{
				isSuccess = ItemManager.AddItem(newItem);
			}
			
			// A failed add sets isTotalSuccess to false for good but does not stop later slots;
			// only successful adds get a "name * amount" line appended to useMessage.
			if (isSuccess == false)
			{
				Debug.LogError("Add Chest Item Error");
				isTotalSuccess = isSuccess;
			}
			else
			{
				useMessage += newItem.name + " * " + newItem.amount + labelPost;
			}
		}
		
		return isTotalSuccess;
    }
}
