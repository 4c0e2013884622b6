using System.Collections.Generic;

/// <summary>
/// The player's cards, keyed by card uid.
/// </summary>
public class PCManager
{
	/// <summary>
	/// Card list orders, in the order the sort window lists them.
	/// </summary>
	public enum CardListOrderType
	{
		CARD_LIST_ORDER_TYPE_RARE = 0,
		CARD_LIST_ORDER_TYPE_LEVEL,
		CARD_LIST_ORDER_TYPE_HP,
		CARD_LIST_ORDER_TYPE_AT,
		CARD_LIST_ORDER_TYPE_TIME,
	}

	private Dictionary<uint, PC> _pcList = new Dictionary<uint, PC>();

	public PCManager()
	{
	}

	/// <summary>
	/// A uid already held is replaced by the new card.
	/// </summary>
	public void AddPC(PC pc)
	{
		_pcList[pc.UID] = pc;
	}

	/// <summary>
	/// Adds a card the shop drew; what the server did not send comes from the card table.
	/// </summary>
	public void AddCardFromServer(uint uid, uint cardID, int nowRare, int level, int exp, int hp, int attack)
	{
		PC pc = new PC();
		pc.UID = uid;
		pc.CardID = cardID;
		pc.originalRare = nowRare;
		pc.nowRare = nowRare;
		pc.level = level;
		pc.exp = exp;
		pc.hp = hp;
		pc.attack = attack;
		pc.skill02 = DesignTableMgr.Instance.GetCardData(cardID).skill2;
		pc.skillLevel02 = 1;
		AddPC(pc);
	}

	public void RemovePC(uint uid)
	{
		_pcList.Remove(uid);
	}

	/// <summary>
	/// Null when the uid is not held.
	/// </summary>
	public PC GetPC(uint uid)
	{
		if (!_pcList.ContainsKey(uid))
		{
			return null;
		}
		return _pcList[uid];
	}

	public int GetPCCount()
	{
		return _pcList.Count;
	}

	public void ClearAllPC()
	{
		_pcList.Clear();
	}

	/// <summary>
	/// Marks as in use exactly the cards placed in a deck and the helper card lent to friends.
	/// </summary>
	public void resetCardInUse()
	{
		int[,] decks = PlayerData.instance.deckMgr.GetDecks();
		uint helperUID = PlayerData.instance.deckMgr.GetHelperUID();

		foreach (PC pc in _pcList.Values)
		{
			pc.isInUse = (pc.UID == helperUID);
		}

		foreach (int uid in decks)
		{
			PC pc = GetPC((uint)uid);
			if (pc != null)
			{
				pc.isInUse = true;
			}
		}
	}

	/// <summary>
	/// A new list: highest rarity, level, hp or attack first, or the newest card first for TIME.
	/// Equal cards keep uid order.
	/// </summary>
	public List<PC> getCardListByOrder(CardListOrderType orderType)
	{
		List<PC> list = new List<PC>(_pcList.Values);

		list.Sort(delegate(PC x, PC y)
		{
			int result = 0;
			switch (orderType)
			{
				case CardListOrderType.CARD_LIST_ORDER_TYPE_RARE:
					result = (-1) * x.nowRare.CompareTo(y.nowRare);
					if (result == 0)
						result = (-1) * x.level.CompareTo(y.level);
					break;
				case CardListOrderType.CARD_LIST_ORDER_TYPE_LEVEL:
					result = (-1) * x.level.CompareTo(y.level);
					break;
				case CardListOrderType.CARD_LIST_ORDER_TYPE_HP:
					result = (-1) * x.hp.CompareTo(y.hp);
					break;
				case CardListOrderType.CARD_LIST_ORDER_TYPE_AT:
					result = (-1) * x.attack.CompareTo(y.attack);
					break;
				case CardListOrderType.CARD_LIST_ORDER_TYPE_TIME:
					result = (-1) * x.UID.CompareTo(y.UID);
					break;
			}
			if (result == 0)
				result = x.UID.CompareTo(y.UID);
			return result;
		});

		return list;
	}
}
