using UnityEngine;

/// <summary>
/// Settlement of a won battle (battle types 1 and 2): the result with gold, experience and
/// evaluation, the level-up, the cards won page by page, the helper and the battle-event box.
/// </summary>
public class VictorySettlementState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.VICTORY_SETTLEMENTINFO:
				ShowVictorySettlementInfo(display);
				break;

			case DefConst.FightSettlementType.LEVEL_UP_INFO:
				ShowLevelUpInfo(display);
				break;

			case DefConst.FightSettlementType.VICTORY_GET_CARD_INFO:
				NextStep(DefConst.DefString.GetCharacter);
				fightMgr.ShowGetCardInfo(NextCardPage(display, display.SettlementData.cardPrizeDataList.Count));
				Main.Instance.StartCoroutine(ShowCardIcons(display));
				break;

			case DefConst.FightSettlementType.VICTORY_FIGHT_FRIEND_INFO:
				ShowFightFriendInfo(display);
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_INFO:
				ShowBattleEventInfo(display);
				break;
		}
	}

	// 勝利結算: 金幣與經驗值從0跑到獲得的數量, 跑完後出現評價的星星
	void ShowVictorySettlementInfo(SettlementDisplay display)
	{
		FightManager.SettlementJsonData data = display.SettlementData;
		int level = display.PlayerDataAfterPrize.level;

		OpenSettlement(true);
		fightMgr.ShowSettlementTitle(DefConst.DefString.SettlementInfo);
		Main.Instance.StartCoroutine(RollNumbers(display, delegate(float rate)
		{
			fightMgr.ShowVictorySettlement(level, data.deadCardCount, (int)(data.goldPrize * rate), (int)(data.expPrize * rate), (rate < 1f ? 0 : data.evaluation));
		}));
	}
}
