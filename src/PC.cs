using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One card the player (or a friend) owns. The server sends the card's own values; names, icons,
/// skills and everything that depends on level, rarity or experience come from the card design
/// tables: CardTable (base values), GrowFormulaTable (growth per level and per rarity, level cap),
/// CardExpTable (experience per level) and the skill tables.
/// </summary>
public class PC
{
	public uint UID;
	public uint CardID;
	public int originalRare;
	public int nowRare;
	public int level;
	public int exp;
	public int hp;
	public int attack;
	public bool isLock;
	public bool isInUse;
	public int extraHp;
	public int extraAttack;
	public int skill02;
	public int skillLevel02;

	// Uids of the equipment worn in each slot, as the server sends them.
	public int weapon;
	public int armor;
	public int accessory;

	public Equipment weaponEquipment;
	public Equipment armorEquipment;
	public Equipment accessoryEquipment;

	// Equipment effect types that add to a stat or grant a skill.
	private const int EQUIPMENT_EFFECT_ATTACK = 8;
	private const int EQUIPMENT_EFFECT_HP = 9;
	private const int EQUIPMENT_EFFECT_SKILL = 10;
	private const int EQUIPMENT_EFFECT_COUNT = 2;

	public PC()
	{
	}

	#region design data

	private CardRow cardData
	{
		get { return DesignTableMgr.Instance.GetCardData(CardID); }
	}

	public string name
	{
		get { return DesignTableMgr.Instance.GetCardStrData(CardID).name; }
	}

	public string bigIconID
	{
		get { return cardData.bigIcon; }
	}

	public string smallIconID
	{
		get { return cardData.smallIcon; }
	}

	public int baseSellPrice
	{
		get { return cardData.sellPrice; }
	}

	/// <summary>
	/// The first skill comes with the card and rises with its rarity.
	/// </summary>
	public int skillLevel01
	{
		get { return nowRare; }
	}

	public string skillName01
	{
		get { return getSkillName(cardData.skill1); }
	}

	public string skillIcon01
	{
		get { return getSkillIcon(cardData.skill1); }
	}

	public string skillDescription01
	{
		get { return getSkillDescription(cardData.skill1); }
	}

	public string skillName02
	{
		get { return getSkillName(skill02); }
	}

	public string skillIcon02
	{
		get { return getSkillIcon(skill02); }
	}

	public string skillDescription02
	{
		get { return getSkillDescription(skill02); }
	}

	// Ability (element) of each skill, used by the card filters.
	public int abilityCode01
	{
		get { return getSkillAbility(cardData.skill1); }
	}

	public int abilityCode02
	{
		get { return getSkillAbility(skill02); }
	}

	private string getSkillName(int skillID)
	{
		if (skillID <= 0)
			return string.Empty;
		return DesignTableMgr.Instance.GetSkillStrData((uint)skillID).skillName;
	}

	private string getSkillIcon(int skillID)
	{
		if (skillID <= 0)
			return string.Empty;
		return DesignTableMgr.Instance.GetSkillData((uint)skillID).icon;
	}

	private string getSkillDescription(int skillID)
	{
		if (skillID <= 0)
			return string.Empty;
		return DesignTableMgr.Instance.GetSkillData((uint)skillID).description;
	}

	private int getSkillAbility(int skillID)
	{
		if (skillID <= 0)
			return 0;
		return DesignTableMgr.Instance.GetSkillData((uint)skillID).abilityId;
	}

	#endregion

	#region level, rarity and experience

	/// <summary>
	/// Highest level the card can reach at its current rarity: the growth formula's cap per rarity
	/// times the rarity. A card without a growth formula (a material card) stays at level 1.
	/// </summary>
	public int GetCardLevelLimit()
	{
		int formulaId = cardData.formulaId;
		if (formulaId == 0)
			return 1;

		return DesignTableMgr.Instance.GetGrowFormulaData((uint)formulaId).levelLimit * nowRare;
	}

	public int levelMax
	{
		get { return GetCardLevelLimit(); }
	}

	/// <summary>
	/// Total experience a card needs to reach the given level; level 1 needs none.
	/// </summary>
	public int getExpNeed(int targetLevel)
	{
		if (targetLevel <= 1)
			return 0;

		CardExpRow row = DesignTableMgr.Instance.GetCardExpData((uint)targetLevel);
		if (row == null)
			return 0;

		return row.exp;
	}

	/// <summary>
	/// Sets level and rarity and recomputes hp and attack from the card's base values: each level
	/// above 1 adds the formula's growth, and each rarity step above the card's own rank raises the
	/// result by the formula's rate (in percent).
	/// </summary>
	public void UpdateAttrbuiteByLevelAndRare(int newLevel, int newRare)
	{
		level = newLevel;
		nowRare = newRare;

		CardRow row = cardData;
		int baseHp = row.hp;
		int baseAttack = row.attack;
		int rarePercent = 100;

		if (row.formulaId != 0)
		{
			GrowFormulaRow grow = DesignTableMgr.Instance.GetGrowFormulaData((uint)row.formulaId);
			baseHp += grow.hp * (level - 1);
			baseAttack += grow.attack * (level - 1);
			rarePercent += grow.rarityRate * (nowRare - row.rank);
		}

		hp = baseHp * rarePercent / 100;
		attack = baseAttack * rarePercent / 100;
	}

	/// <summary>
	/// Gold the card sells for: (rare+50) * (rare+1)^2 * level plus the card's base price, the same
	/// rule the sell list shows.
	/// </summary>
	public int getSellPrice()
	{
		return (nowRare + 50) * Convert.ToInt32(Math.Pow((nowRare + 1), 2)) * level + baseSellPrice;
	}

	#endregion

	#region equipment

	public int weaponAT
	{
		get { return getEquipmentStat(weaponEquipment, EQUIPMENT_EFFECT_ATTACK); }
	}

	public int weaponHP
	{
		get { return getEquipmentStat(weaponEquipment, EQUIPMENT_EFFECT_HP); }
	}

	public int armorAT
	{
		get { return getEquipmentStat(armorEquipment, EQUIPMENT_EFFECT_ATTACK); }
	}

	public int armorHP
	{
		get { return getEquipmentStat(armorEquipment, EQUIPMENT_EFFECT_HP); }
	}

	public int accessoryAT
	{
		get { return getEquipmentStat(accessoryEquipment, EQUIPMENT_EFFECT_ATTACK); }
	}

	public int accessoryHP
	{
		get { return getEquipmentStat(accessoryEquipment, EQUIPMENT_EFFECT_HP); }
	}

	public int weaponRarity
	{
		get { return (weaponEquipment == null) ? 0 : weaponEquipment.rarity; }
	}

	public int armorRarity
	{
		get { return (armorEquipment == null) ? 0 : armorEquipment.rarity; }
	}

	public int accessoryRarity
	{
		get { return (accessoryEquipment == null) ? 0 : accessoryEquipment.rarity; }
	}

	// An empty slot has no icon.
	public string weaponSmallIconID
	{
		get { return (weaponEquipment == null) ? string.Empty : weaponEquipment.icon; }
	}

	public string armorSmallIconID
	{
		get { return (armorEquipment == null) ? string.Empty : armorEquipment.icon; }
	}

	public string accessorySmallIconID
	{
		get { return (accessoryEquipment == null) ? string.Empty : accessoryEquipment.icon; }
	}

	// Skills an equipment piece raises, and by how much, in matching order.
	public List<int> weaponSkillID
	{
		get { return getEquipmentSkill(weaponEquipment, true); }
	}

	public List<int> weaponSkillValue
	{
		get { return getEquipmentSkill(weaponEquipment, false); }
	}

	public List<int> armorSkillID
	{
		get { return getEquipmentSkill(armorEquipment, true); }
	}

	public List<int> armorSkillValue
	{
		get { return getEquipmentSkill(armorEquipment, false); }
	}

	public List<int> accessorySkillID
	{
		get { return getEquipmentSkill(accessoryEquipment, true); }
	}

	public List<int> accessorySkillValue
	{
		get { return getEquipmentSkill(accessoryEquipment, false); }
	}

	/// <summary>
	/// Sum of the piece's effects of the given type; a stat effect's value is its first parameter.
	/// </summary>
	private int getEquipmentStat(Equipment equipment, int effectType)
	{
		int value = 0;
		if (equipment == null)
			return value;

		for (int i = 1; i <= EQUIPMENT_EFFECT_COUNT; i++)
		{
			if (equipment.getEffectType(i) == effectType)
				value += equipment.getEffectParam1(i);
		}
		return value;
	}

	/// <summary>
	/// A skill effect names the skill in its first parameter and the bonus in its second.
	/// </summary>
	private List<int> getEquipmentSkill(Equipment equipment, bool skillID)
	{
		List<int> list = new List<int>();
		if (equipment == null)
			return list;

		for (int i = 1; i <= EQUIPMENT_EFFECT_COUNT; i++)
		{
			if (equipment.getEffectType(i) == EQUIPMENT_EFFECT_SKILL)
				list.Add(skillID ? equipment.getEffectParam1(i) : equipment.getEffectParam2(i));
		}
		return list;
	}

	#endregion

	/// <summary>
	/// Copies every value of another card into this one.
	/// </summary>
	public void clone(PC src)
	{
		UID = src.UID;
		CardID = src.CardID;
		originalRare = src.originalRare;
		nowRare = src.nowRare;
		level = src.level;
		exp = src.exp;
		hp = src.hp;
		attack = src.attack;
		isLock = src.isLock;
		isInUse = src.isInUse;
		extraHp = src.extraHp;
		extraAttack = src.extraAttack;
		skill02 = src.skill02;
		skillLevel02 = src.skillLevel02;
		weapon = src.weapon;
		armor = src.armor;
		accessory = src.accessory;
		weaponEquipment = src.weaponEquipment;
		armorEquipment = src.armorEquipment;
		accessoryEquipment = src.accessoryEquipment;
	}

	/// <summary>
	/// Builds a new card from the server's card object (the keys of a card in the card list).
	/// </summary>
	public PC CreatePCFromJsonData(JsonData jsonData)
	{
		PC pc = new PC();
		pc.UID = (uint)(int)jsonData["uid"];
		pc.CardID = (uint)(int)jsonData["cardId"];
		pc.originalRare = (int)jsonData["originalRarity"];
		pc.nowRare = (int)jsonData["nowRarity"];
		pc.level = (int)jsonData["level"];
		pc.exp = (int)jsonData["exp"];
		pc.hp = (int)jsonData["hp"];
		pc.attack = (int)jsonData["attack"];
		pc.isLock = ((int)jsonData["isLock"] == 0) ? false : true;
		pc.isInUse = ((int)jsonData["isInUse"] == 0) ? false : true;
		pc.extraHp = (int)jsonData["extraHp"];
		pc.extraAttack = (int)jsonData["extraAt"];
		pc.skill02 = (int)jsonData["skill2Id"];
		pc.skillLevel02 = (int)jsonData["skill2Level"];
		pc.weapon = (int)jsonData["weaponId"];
		pc.armor = (int)jsonData["armorId"];
		pc.accessory = (int)jsonData["accessoryId"];
		return pc;
	}
}
