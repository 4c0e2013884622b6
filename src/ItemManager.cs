/*
 * Creates item objects from an item ID and grants them to the player. CreateItem looks up the
 * item's type in the item design table and constructs the matching subclass, returning null for a
 * zero ID or an unknown type. AddItem looks up the type and case number again and routes by type.
 * Attribute and card items run their own Use, equipment becomes an Equipment record in the
 * equipment manager, and the remaining known types are stacked into the backpack.
 */
using UnityEngine;

class ItemManager
{
    public ItemManager()
    {
    }

    #region transform DesignTable_data to Item_object

    /// <summary>
    /// Create Item
    /// </summary>
    /// <param name="_UID"></param>
    /// <param name="_amount"></param>
    /// <returns></returns>
	public static Item CreateItem(uint _UID, uint _amount, uint _extraRarity = 0, uint _extraLevel = 0, LitJson.JsonData _extraData = null)
    {
        #region get item by UID
        // ID 0 is rejected before any table lookup and yields null.
        if (_UID == 0)
        {
            Debug.LogError("Create Item -> Get Item Error");
            return null;
        }
        #endregion

        #region get item type by UID
        int itemType = 0;
        itemType = DesignTableMgr.Instance.GetItemData(_UID).type;

        // A type of 0 from the table is treated as a missing row.
        if (itemType == 0)
        {
            Debug.LogError("Get Item Type Error");
            return null;
        }
        #endregion
		
        #region switch for item type
        // Types 1 to 9 each map to one subclass, and any other type is logged and returns null.
        // For example, a row with type 7 produces an ItemChest, whose constructor reads its reward
        // slots at this point.
        switch (itemType)
        {
            // type for each case has define in DefConst.ItemType
            case 1:
                Item itemAttribute = new ItemAttribute(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemAttribute;
			case 2:
                Item itemCard = new ItemCard(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemCard;
            case 3:
                Item itemEquipment = new ItemEquipment(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemEquipment;
            case 4:
                Item itemRarityBag = new ItemRarityBag(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemRarityBag;
            case 5:
                Item itemPotion = new ItemPotion(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemPotion;
            case 6:
                Item itemOrb = new ItemOrb(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemOrb;
            case 7:
                Item itemChest = new ItemChest(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemChest;
            case 8:
                Item itemLuckyBag = new ItemLuckyBag(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemLuckyBag;
            case 9:
                Item itemFragment = new ItemFragment(_UID, _amount, itemType, _extraRarity, _extraLevel, _extraData);
                return itemFragment;
            default:
                Debug.LogError("Create Item -> Get Item Type Error");
                return null;
        }
        #endregion
    }
    #endregion

    public static bool AddItem(Item itemObj)
    {
        #region Check Item Type
        int itemType = 0;
        itemType = DesignTableMgr.Instance.GetItemData(itemObj.ID).type;
        if (itemType == 0)
        {
            Debug.LogError("Add Item -> Get Item Type Error");
            return false;
        }
        #endregion

        #region Check caseNo For Use
        // Every type must have a nonzero case number, even those whose branch does not use it; a
        // zero case number fails the add before anything is granted.
        int caseNo = 0;
        caseNo = DesignTableMgr.Instance.GetItemData(itemObj.ID).caseNo;
        if (caseNo == 0)
        {
            Debug.LogError("Get Item CaseNo Error");
            return false;
        }
        #endregion

        #region Add Item by Type
        switch (itemType)
        {
            // Attribute
            case 1:
                return itemObj.Use();
            // card
            case 2:
			return itemObj.Use();
            // equipment
            case 3:
                // The equipment UID is read from extraData["equipment"]["0"]["uid"], so an
                // equipment item must carry that JSON; the table's case number becomes the
                // EquipmentID.
                Equipment newObj = new Equipment();
                newObj.UID = (uint)(long)itemObj.extraData["equipment"]["0"]["uid"];
                newObj.EquipmentID = (uint)caseNo;

                PlayerData.instance.equipmentMgr.AddEquipment(newObj);
                return true;
            // rarity bag
            case 4:
            // potion
            case 5:
            // orb
            case 6:
            // chest
            case 7:
            // lucky bag
            case 8:
            // fragment
            case 9:
                // Stackable types merge into an existing backpack entry with the same ID: with 3
                // in the backpack and an incoming amount of 2, the stored entry becomes 5 and is
                // written back. Otherwise the new object itself is stored.
                Item addedItem = PlayerData.instance.backpackMgr.GetItem(itemObj.ID);
                if (addedItem != null)
                {
                    addedItem.amount += itemObj.amount;
                    PlayerData.instance.backpackMgr.UpdateItem(addedItem.ID, addedItem);
                }
                else
                {
                    PlayerData.instance.backpackMgr.AddItem(itemObj);
                }
                return true;
            default:
                Debug.LogError("Add Item -> Get Item Type Error");
                return false;
        }
        #endregion
    }
}
