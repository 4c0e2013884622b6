using UnityEngine;
using System.Collections;
using LitJson;

public partial class FightManager
{
	#region 結算資料的接收
	/// <summary>
	/// Result of a won battle (battle types 1 and 2). args[0] is the reply's JsonData. The prizes
	/// are added to the player; a battle-event reward in the result makes the settlement end with
	/// the event box.
	/// </summary>
	public void ReceiveSettlementData(ArrayList args)
	{
		ReceivePrize((JsonData)args[0]);
		SetFightFriendData();
		SetBattleEventData();
		if (_settlementDisplay.IsEventHaveAttribute || _settlementDisplay.IsEventHaveCard || _settlementDisplay.IsEventHaveItem)
		{
			_settlementDisplay.IsGetFightEvent = true;
		}
	}

	/// <summary>
	/// Result of a battle-event battle: the prizes as after a victory, and the event reward, which
	/// sets which of the attribute, card and item steps there are.
	/// </summary>
	public void ReceiveBattleEventSettlementData(ArrayList args)
	{
		ReceivePrize((JsonData)args[0]);
		SetBattleEventData();
	}

	/// <summary>
	/// Result of a ranking battle (battle type 4): as after a victory; the ranking values stay in
	/// the settlement data.
	/// </summary>
	public void ReceiveRankingSettlementData(ArrayList args)
	{
		ReceiveSettlementData(args);
	}

	/// <summary>
	/// Reads the result, keeps the player's values from before and after the prizes, and adds the
	/// gold, gems, beans, energy, experience (with the levels it reaches) and cards won.
	/// </summary>
	void ReceivePrize(JsonData jsonData)
	{
		PlayerData player = PlayerData.instance;

		_settlementData.SetSettlementJsonData(jsonData);
		_playerDataBeforePrize.SetPlayerDataRecord(player.gold, player.ruby, player.bean, player.ep, player.exp, player.level, player.cardLimit, player.friendLimit, player.equipmentLimit);

		player.gold += _settlementData.goldPrize;
		player.ruby += _settlementData.gemPrize;
		player.bean += _settlementData.beanPrize;
		player.ep += _settlementData.energyPrize;
		player.exp += _settlementData.expPrize;
		// 等級表每一列是該等級起始的總經驗值
		while (player.level < DesignTableMgr.Instance.GetPlayerInfoDataCount()
		       && DesignTableMgr.Instance.GetPlayerInfoData((uint)(player.level + 1)).exp <= player.exp)
		{
			player.level++;
		}
		foreach (PC card in _settlementData.cardPrizeDataList)
		{
			player.pcMgr.AddPC(card);
		}

		_playerDataAfterPrize.SetPlayerDataRecord(player.gold, player.ruby, player.bean, player.ep, player.exp, player.level, player.cardLimit, player.friendLimit, player.equipmentLimit);

		_settlementDisplay.SettlementData = _settlementData;
		_settlementDisplay.PlayerDataBeforePrize = _playerDataBeforePrize;
		_settlementDisplay.PlayerDataAfterPrize = _playerDataAfterPrize;
		_settlementDisplay.IsLevelup = _playerDataAfterPrize.level > _playerDataBeforePrize.level;
	}

	/// <summary>
	/// The helper who fought along: the use is applied (today's beans, a friend's closeness) and
	/// the closeness before and after it is shown; the beans shown are the beans won.
	/// </summary>
	void SetFightFriendData()
	{
		BattleFriendData helper = PlayerData.instance.battleFriendDataManager.GetBattleFriendData(GlobalData.instance.battleHelperUID);
		uint nowCloseness = helper.closeness;
		PlayerData.instance.battleFriendDataManager.UseBattlePCData(GlobalData.instance.battleHelperUID);
		_fightFriendData.SetFriendRecord(helper.isFriend, helper.userLevel, helper.nickname, helper.pc, _settlementData.beanPrize, nowCloseness, helper.closeness);
		_settlementDisplay.FightFriendData = _fightFriendData;
	}

	/// <summary>
	/// The battle-event reward of the result, if any: it is given to the player and sorted into an
	/// attribute (shown as text), cards or an item.
	/// </summary>
	void SetBattleEventData()
	{
		_battleEventSettlementData.cardPrizeDataList.Clear();
		_battleEventSettlementData.itemPrizeDataList.Clear();
		_settlementDisplay.BattleEventSettlementData = _battleEventSettlementData;

		SettlementJsonData.BattleEventReward reward = _settlementData.battleEventReward;
		if (_settlementData.battleEventId <= 0 || reward.rewardItemId <= 0)
		{
			return;
		}

		_battleEventSettlementData.SetBattleEventSettlementData(_settlementData.battleEventId, DesignTableMgr.Instance.GetBattleEventData((uint)_settlementData.battleEventId));

		Item item = ItemManager.CreateItem((uint)reward.rewardItemId, (uint)reward.rewardItemAmount, 0, 0, reward.itemData);
		ItemManager.AddItem(item);

		switch ((DefConst.ItemType)item.type)
		{
			case DefConst.ItemType.ATTRIBUTE:
				_settlementDisplay.IsEventHaveAttribute = true;
				_settlementDisplay.EventAttributeContent = item.name + " * " + item.amount;
				break;

			case DefConst.ItemType.CARD:
				// 卡片已經由道具加入, 這裡只留顯示用的資料
				JsonData cardData = reward.itemData["card"];
				for (int i = 0; i < cardData.Count; i++)
				{
					PC card = new PC();
					card = card.CreatePCFromJsonData(cardData[i.ToString()]);
					_battleEventSettlementData.cardPrizeDataList.Add(card);
				}
				_settlementDisplay.IsEventHaveCard = (_battleEventSettlementData.cardPrizeDataList.Count > 0);
				break;

			default:
				_battleEventSettlementData.itemPrizeDataList.Add(item);
				_settlementDisplay.IsEventHaveItem = true;
				break;
		}
	}
	#endregion
}
