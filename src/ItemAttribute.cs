/*
 * Attribute items take their name and description from the attribute string table and their icon,
 * rarity and type from the attribute table, each row found by the case number that GetCaseNo reads
 * from ItemTable. Both checks return SUCCESS unconditionally and the sell price is 0. Use picks
 * the PlayerData value to raise from the row's type, adds the amount, sets useMessage and
 * refreshes the displayed user info.
 */
using UnityEngine;
using EldaTor;

/// <summary>
/// Attribute item (gold, beans, gems, energy, experience, coupons): it never stays in the
/// backpack; Use adds its amount straight to the player's value named by the attribute row's type.
/// </summary>
public class ItemAttribute : Item
{
	// Attribute kinds as the attribute table's type column numbers them.
	private const int ATTRIBUTE_GOLD = 1;
	private const int ATTRIBUTE_BEAN = 2;
	private const int ATTRIBUTE_RUBY = 3;
	private const int ATTRIBUTE_EP = 4;
	private const int ATTRIBUTE_EXP = 5;

	#region Constructor
	/// <summary>
	/// An attribute item has one reward slot, so extraRarity and extraLevel each get a single
	/// entry.
	/// </summary>
	public ItemAttribute(uint _ID, uint _amount, int _type, uint _extraRaity, uint _extraLevel, LitJson.JsonData _extraData)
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
			str = DesignTableMgr.Instance.GetItemAttributeStrData(caseNo).stringName;

			if (str == null)
			{
				Debug.LogError("Get Item Attribute Name Error");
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
		str = DesignTableMgr.Instance.GetItemAttributeData(caseNo).icon;

		if (str == null)
		{
			Debug.LogError("Get Item Attribute Icon Error");
			return null;
		}

		// The icon name chooses the atlas through gDefines.GetAtlasName; the sprite is assigned
		// from the atlas section "Icon".
		WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(str), "Icon", targetSprite, true);

		// If no sprite name was set, a fixed fallback icon is assigned so the slot is not left
		// blank.
		if (targetSprite.spriteName == null)
		{
			Debug.LogError("Get Attribute Sprite Error");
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

			return DesignTableMgr.Instance.GetItemAttributeData(caseNo).rarity;
		}
	}

	public override string description
	{
		get
		{
			uint caseNo = 0;
			caseNo = GetCaseNo();

			string str = null;
			str = DesignTableMgr.Instance.GetItemAttributeStrData(caseNo).stringDescription;

			if (str == null)
			{
				Debug.LogError("Get Item Attribute Description Error");
				return string.Empty;
			}

			return str;
		}
	}

	public override int sellPrice
	{
		get
		{
			// Attribute items are added to the player's values on use, so they carry no sell
			// value.
			return 0;
		}
	}

	#region "Can Use Check"

	public override DefConst.ItemCheckUse CheckAddItemSpace()
	{
		return DefConst.ItemCheckUse.SUCCESS;
	}

	public override DefConst.ItemCheckUse CheckUse()
	{
		return DefConst.ItemCheckUse.SUCCESS;
	}

	#endregion

	/// <summary>
	/// Adds the amount to the player's value of this attribute.
	/// </summary>
	public override bool Use()
	{
		uint caseNo = 0;
		caseNo = GetCaseNo();

		// The amount is cast to int before adding; for example, amount 500 on a row of type 1 adds
		// 500 to PlayerData.gold.
		int value = (int)amount;
		int attributeType = DesignTableMgr.Instance.GetItemAttributeData(caseNo).type;
		switch (attributeType)
		{
			case ATTRIBUTE_GOLD:
				PlayerData.instance.gold += value;
				break;
			case ATTRIBUTE_BEAN:
				PlayerData.instance.bean += value;
				break;
			case ATTRIBUTE_RUBY:
				PlayerData.instance.ruby += value;
				break;
			case ATTRIBUTE_EP:
				PlayerData.instance.ep += value;
				break;
			case ATTRIBUTE_EXP:
				PlayerData.instance.exp += value;
				break;
			// The coupon type number comes from DefConst.BackpackAttributeType, not from a local
			// constant.
			case (int)DefConst.BackpackAttributeType.COUPON:
				PlayerData.instance.coupon += value;
				break;
			default:
				// An unknown type returns false, leaving every player value and useMessage
				// unchanged.
				Debug.LogError("Use Attribute Item Error -> Attribute Type " + attributeType);
				return false;
		}

		// The message is the table name, " * " and the amount, such as "<name> * 500";
		// RefreshUserInfo then redraws the totals just changed.
		useMessage = name + " * " + amount;
		MainBaseBehaviour.procMgr.RefreshUserInfo();

		return true;
	}
}
