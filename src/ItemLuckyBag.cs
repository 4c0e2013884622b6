/*
 * Represents a lucky bag item whose contents are listed in its JSON extra data rather than in a
 * design table. CheckUse requires a nonzero count and room in both the card and equipment stores.
 * Use removes one bag from the backpack and then grants the first content kind it finds, checking
 * the keys "card", "equipment" and "item" in that order. It appends one line per granted reward to
 * useMessage. Text, icon and rarity come from the lucky bag tables, and sell price is 0.
 */
using UnityEngine;
using EldaTor;

public class ItemLuckyBag : Item
{
	#region Constructor
	public ItemLuckyBag(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
    {
		ID = _ID;
		amount = _amount;
		type = _type;
		
        // Rarity and level are stored unchanged, with no 0-to-1 adjustment.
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
            str = DesignTableMgr.Instance.GetItemLuckyBagStrData(caseNo).stringName;

            if (str == null)
            {
                Debug.LogError("Get Item Lucky Bag Name Error");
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
        str = DesignTableMgr.Instance.GetItemLuckyBagData(caseNo).icon;

        if (str == null)
        {
            Debug.LogError("Get Item Lucky Bag Icon Error");
            return null;
        }

        WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

        if (targetSprite.spriteName == null)
        {
            Debug.LogError("Get Lucky Bag Sprite Error");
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
            rarity = DesignTableMgr.Instance.GetItemLuckyBagData(caseNo).rarity;

            if (rarity == 0)
            {
                Debug.LogError("Get Item Lucky Bag Rarity Error");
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
            str = DesignTableMgr.Instance.GetItemLuckyBagStrData(caseNo).stringDescription;

            if (str == null)
            {
                Debug.LogError("Get Item Lucky Bag Description Error");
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
    /// Receiving a lucky bag needs no free room, so this always succeeds.
    /// </summary>
    public override DefConst.ItemCheckUse CheckAddItemSpace()
    {
        return DefConst.ItemCheckUse.SUCCESS;
    }

	/// <summary>
    /// Directly Check Lucky Bag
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

		// Same mapping as the chest check: both stores with room gives SUCCESS, a single full
		// store is named in the result, and both full gives the combined failure.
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
		// One bag is taken from the stored backpack entry before the contents are read; a missing
		// entry returns false before any reward is granted.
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

		LitJson.JsonData jsonData = extraData;
		
		bool isSuccess = true;
		string labelPost = "\n";

		// The branches form an else-if chain, so only one key is used: if the data has both "card"
		// and "item", only the cards are granted. Data with none of the three keys grants nothing
		// and returns true.
		if (jsonData.Contains("card"))
		{
			// Card
			PC pcObj = new PC();

			LitJson.JsonData cardDataList = jsonData["card"];
			for (int i = 0; i < cardDataList.Count; i++)
			{
				// Card entries are keyed "0" to Count-1; each resulting PC is added and reported
				// as "name * 1". This branch never sets isSuccess to false.
				pcObj = pcObj.CreatePCFromJsonData(cardDataList[i.ToString()]);
				PlayerData.instance.pcMgr.AddPC(pcObj);

				useMessage += pcObj.name + " * 1" + labelPost;
			}
		}
		else if (jsonData.Contains("equipment"))
		{
			// equipment
		}
		else if (jsonData.Contains("item"))
		{
			// Item
			Item newItem = null;
			
			uint chestItemID = 0;
			uint chestItemAmount = 0;
			bool isAddSuccess;
			
			LitJson.JsonData cardDataList = jsonData["item"];
            LitJson.JsonData jsonItem = jsonData["item"];
			
			for (int i = 0; i < cardDataList.Count; i++)
			{
                jsonItem = cardDataList[i.ToString()];
                // Each entry's itemId and itemAmount are read as long and narrowed to uint, so an
                // entry {"itemId": 12, "itemAmount": 3} asks CreateItem for item 12 with amount 3.
                chestItemID = (uint)(long)jsonItem["itemId"];
                chestItemAmount = (uint)(long)jsonItem["itemAmount"];
				
				if (chestItemID == 0 || chestItemAmount == 0)
				{
					continue;
				}
				
				// CreateItem is called with its defaults, so the new item gets rarity 0, level 0
				// and null extraData; a failed add sets isSuccess to false, but later entries are
				// still processed.
				newItem = ItemManager.CreateItem(chestItemID, chestItemAmount);
				isAddSuccess = ItemManager.AddItem(newItem);
				
				if (isAddSuccess == false)
				{
					isSuccess = isAddSuccess;
				}
				else
				{
					useMessage += newItem.name + " * " + newItem.amount + labelPost;
				}
			}
		}
		
		return isSuccess;
    }
}
