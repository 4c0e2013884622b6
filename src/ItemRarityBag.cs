/*
 * Card packs read their name and description from the rarity bag string table and their icon,
 * rarity and price from the rarity bag table, by the case number from ItemTable. CheckUse requires
 * at least one pack and free card space. Use does not call CheckUse itself. Use lowers the
 * backpack's own stack by one, then builds one PC for each entry under "card" in extraData and
 * adds it to the player's cards.
 */
using UnityEngine;
using LitJson;
using EldaTor;

/// <summary>
/// Card pack: opening one adds the cards the server drew, listed under "card" in extraData, to the
/// player's cards.
/// </summary>
public class ItemRarityBag : Item
{
	#region Constructor
	public ItemRarityBag(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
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
			str = DesignTableMgr.Instance.GetItemRarityBagStrData(caseNo).stringName;

			if (str == null)
			{
				Debug.LogError("Get Item RarityBag Name Error");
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
		str = DesignTableMgr.Instance.GetItemRarityBagData(caseNo).icon;

		if (str == null)
		{
			Debug.LogError("Get Item RarityBag Icon Error");
			return null;
		}

		WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

		if (targetSprite.spriteName == null)
		{
			Debug.LogError("Get RarityBag Sprite Error");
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
			rarity = DesignTableMgr.Instance.GetItemRarityBagData(caseNo).rarity;

			// A rarity of 0 is treated as a missing row: it is logged and 0 is returned.
			if (rarity == 0)
			{
				Debug.LogError("Get Item RarityBag Rarity Error");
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
			str = DesignTableMgr.Instance.GetItemRarityBagStrData(caseNo).stringDescription;

			if (str == null)
			{
				Debug.LogError("Get Item RarityBag Description Error");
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

			return DesignTableMgr.Instance.GetItemRarityBagData(caseNo).price;
		}
	}

	#region "Can Use Check"

	public override DefConst.ItemCheckUse CheckAddItemSpace()
	{
		return DefConst.ItemCheckUse.SUCCESS;
	}

	/// <summary>
	/// Needs one pack in the backpack and room for more cards.
	/// </summary>
	public override DefConst.ItemCheckUse CheckUse()
	{
		// amount is unsigned, so this only catches an empty stack.
		if (amount <= 0)
		{
			return DefConst.ItemCheckUse.FAIL_AMOUNT_NOT_ENOUGH;
		}

		if (PlayerData.instance.CheckCardLimitEnough() == false)
		{
			return DefConst.ItemCheckUse.FAIL_CARD_FULL;
		}

		return DefConst.ItemCheckUse.SUCCESS;
	}

	#endregion

	/// <summary>
	/// Takes one pack from the backpack and adds the drawn cards.
	/// </summary>
	public override bool Use()
	{
		// The count is lowered on the stack stored in the backpack, looked up by ID, and written
		// back with UpdateItem; a stack of 3 becomes 2.
		Item itemObj = PlayerData.instance.backpackMgr.GetItem(ID);
		if (itemObj != null)
		{
			itemObj.amount -= 1;
			PlayerData.instance.backpackMgr.UpdateItem(itemObj.ID, itemObj);
		}
		else
		{
			Debug.LogError("Use RarityBag Item Error -> item not found");
			return false;
		}

		LitJson.JsonData jsonData = extraData;
		// extraData must hold a "card" entry, or no cards are added and Use returns false.
		if (!jsonData.Contains("card"))
		{
			Debug.LogError("Use RarityBag Item Error -> No Card Extra Data");
			return false;
		}

		LitJson.JsonData cardDataList = jsonData["card"];
		// Cards are read by the string keys "0" up to Count - 1; three cards are read under "0",
		// "1" and "2".
		for (int i = 0; i < cardDataList.Count; i++)
		{
			PC pcObj = new PC();
			// The PC built on the line above only serves to call CreatePCFromJsonData; the PC it
			// returns is the one added.
			pcObj = pcObj.CreatePCFromJsonData(cardDataList[i.ToString()]);
			PlayerData.instance.pcMgr.AddPC(pcObj);
		}

		return true;
	}
}
