/*
 * Shows one step of a ranking battle's settlement at a time: Show picks the step from the
 * display's settlement type, and each step reads the settlement data and player state and hands
 * text and numbers to the fight manager. A settlement type not listed in the switch does nothing
 * here.
 */
using UnityEngine;

/// <summary>
/// Settlement of a ranking battle (battle type 4): the result with the ranking bonus, the ranking
/// reward cards page by page, the event points and rank, then the helper and the battle-event box
/// as after a victory.
/// </summary>
public class RankingSettlementState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.RANKING_SETTLEMENT:
				ShowRankingSettlement(display);
				break;

			case DefConst.FightSettlementType.RANKING_GET_CARD_INFO:
				NextStep(DefConst.DefString.GetCharacter);
				// The card page is worked out from the number of ranking reward cards, and the
				// card icons are filled in by a coroutine started on Main.
				fightMgr.ShowRankGetCardInfo(NextCardPage(display, display.SettlementData.eventRankCardData.Count));
				Main.Instance.StartCoroutine(ShowCardIcons(display));
				break;

			case DefConst.FightSettlementType.RANKING_INFO:
				ShowRankingInfo(display);
				break;

			case DefConst.FightSettlementType.VICTORY_FIGHT_FRIEND_INFO:
				ShowFightFriendInfo(display);
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_INFO:
				ShowBattleEventInfo(display);
				break;
		}
	}

	// 排名戰結算: 金幣與經驗值從0跑到獲得的數量, 評價換成排名加成
	void ShowRankingSettlement(SettlementDisplay display)
	{
		FightManager.SettlementJsonData data = display.SettlementData;
		int level = display.PlayerDataAfterPrize.level;

		OpenSettlement(true);
		fightMgr.ShowSettlementTitle(DefConst.DefString.RankingActive);
		Main.Instance.StartCoroutine(RollNumbers(display, delegate(float rate)
		{
			// Each call of the roll scales both prizes by rate and truncates to int: with
			// goldPrize 250 and rate 0.5 the box shows 125. The level and data captured above stay
			// fixed through the roll.
			fightMgr.ShowRankSettlement(level, data.deadCardCount, (int)(data.goldPrize * rate), (int)(data.expPrize * rate), data.eventRankBonusPercent);
		}));
	}

	// 積分排名: 總積分, 目前排名, 排名加成; 活動結束或加成產生時多一行說明
	void ShowRankingInfo(SettlementDisplay display)
	{
		FightManager.SettlementJsonData data = display.SettlementData;
		// A rank of 0 or less counts as no ranking yet and is shown as the no-data text instead of
		// a number.
		int rank = PlayerData.instance.HitParadeMgr.Rank;

		string[] title = new string[] { DefConst.DefString.TotalPoint, DefConst.DefString.Ranking, DefConst.DefString.GetBonus };
		string[] content = new string[] {
			data.eventRankTotalScore.ToString(),
			(rank > 0 ? rank.ToString() : DefConst.DefString.NoRankingData),
			string.Format(DefConst.DefString.AddBonusPercent, data.eventRankBonusPercent) };

		NextStep(DefConst.DefString.Ranking);
		// Each extra note is passed as null when its flag is 0.
		fightMgr.ShowRankInfo(title, content,
		                      (data.isEventRankClosed != 0 ? DefConst.DefString.DoNotAddPointIfEventisFinish : null),
		                      (data.isCreateEventRankBonus != 0 ? DefConst.DefString.ExtraBonusInTenMinutes : null));
		// Nothing in this step waits on an animation, so the next step is allowed at once.
		display.CanDoNextStep = true;
	}
}
