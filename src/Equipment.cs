using UnityEngine;

/// <summary>
/// One piece of equipment the player owns (UID) of an equipment design row (EquipmentID), and the
/// card wearing it (0 when nobody wears it). Its slot, level, rarity, price, icon and effects come
/// from the equipment design table.
/// </summary>
public class Equipment
{
	public uint UID;
	public uint EquipmentID;
	public uint WearingCardUid;

	public Equipment()
	{
	}

	private ItemEquipmentRow equipmentData
	{
		get { return DesignTableMgr.Instance.GetItemEquipmentData(EquipmentID); }
	}

	public string name
	{
		get { return DesignTableMgr.Instance.GetItemEquipmentStrData(EquipmentID).stringName; }
	}

	public string icon
	{
		get { return equipmentData.icon; }
	}

	public int level
	{
		get { return equipmentData.level; }
	}

	/// <summary>
	/// The slot: 1 weapon, 2 armor, 3 accessory (DefConst.EquipmentPositionType).
	/// </summary>
	public int position
	{
		get { return equipmentData.position; }
	}

	public int price
	{
		get { return equipmentData.price; }
	}

	public int rarity
	{
		get { return equipmentData.rarity; }
	}

	/// <summary>
	/// Type of effect 1 or 2; 0 means the piece has no such effect.
	/// </summary>
	public int getEffectType(int index)
	{
		ItemEquipmentRow row = equipmentData;
		return (index == 1) ? row.effect1Type : row.effect2Type;
	}

	public int getEffectParam1(int index)
	{
		ItemEquipmentRow row = equipmentData;
		return (index == 1) ? row.effect1Param1 : row.effect2Param1;
	}

	public int getEffectParam2(int index)
	{
		ItemEquipmentRow row = equipmentData;
		return (index == 1) ? row.effect1Param2 : row.effect2Param2;
	}

	/// <summary>
	/// Puts this piece in the given slot of the card, or takes it off when that card already wears
	/// it. A piece moved from another card leaves that card's slot empty, and a piece the card wore
	/// in that slot before is taken off. The card's stored copy in the card list follows too.
	/// </summary>
	public void setWearing(int slot, PC pc)
	{
		if (WearingCardUid == pc.UID)
		{
			WearingCardUid = 0;
			setSlot(pc, slot, null);
			setSlot(PlayerData.instance.pcMgr.GetPC(pc.UID), slot, null);
			return;
		}

		if (WearingCardUid != 0)
		{
			setSlot(PlayerData.instance.pcMgr.GetPC(WearingCardUid), slot, null);
		}

		Equipment worn = getSlot(pc, slot);
		if (worn != null && worn != this)
		{
			worn.WearingCardUid = 0;
		}

		WearingCardUid = pc.UID;
		setSlot(pc, slot, this);
		setSlot(PlayerData.instance.pcMgr.GetPC(pc.UID), slot, this);
	}

	private static Equipment getSlot(PC pc, int slot)
	{
		switch (slot)
		{
			case (int)DefConst.EquipmentPositionType.Weapon: return pc.weaponEquipment;
			case (int)DefConst.EquipmentPositionType.Armor: return pc.armorEquipment;
			case (int)DefConst.EquipmentPositionType.Accessory: return pc.accessoryEquipment;
		}
		return null;
	}

	private static void setSlot(PC pc, int slot, Equipment equipment)
	{
		if (pc == null)
			return;

		int equipmentUID = (equipment == null) ? 0 : (int)equipment.UID;
		switch (slot)
		{
			case (int)DefConst.EquipmentPositionType.Weapon:
				pc.weaponEquipment = equipment;
				pc.weapon = equipmentUID;
				break;
			case (int)DefConst.EquipmentPositionType.Armor:
				pc.armorEquipment = equipment;
				pc.armor = equipmentUID;
				break;
			case (int)DefConst.EquipmentPositionType.Accessory:
				pc.accessoryEquipment = equipment;
				pc.accessory = equipmentUID;
				break;
		}
	}
}
