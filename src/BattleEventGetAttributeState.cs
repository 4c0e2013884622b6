/*
 * Shows the battle-event settlement step named by display.FightSettlementType. The info and
 * level-up steps go to inherited helpers. The reward steps set a step title, call the fight
 * manager to show their content, and may start an icon coroutine on Main.Instance. Any other type
 * does nothing.
 */
using UnityEngine;
using EldaTor;

/// <summary>
/// Settlement of the battle-event rewards, in the order attribute, level-up, cards page by page,
/// items.
/// </summary>
public class BattleEventGetAttributeState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.BATTLE_EVENT_INFO:
				ShowBattleEventInfo(display);
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_GET_ATTRIBUTE:
				NextStep(DefConst.DefString.GetReward);
				fightMgr.ShowBattleEventBgEff();
				fightMgr.ShowBattleEventGetAttribute(display.EventAttributeContent);
				AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_BecomeCoin);
				// Only this case sets CanDoNextStep here; the other cases leave it unchanged.
				display.CanDoNextStep = true;
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_LEVEL_UP_INFO:
				ShowLevelUpInfo(display);
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD:
				NextStep(DefConst.DefString.GetCharacter);
				fightMgr.ShowBattleEventGetCard(NextCardPage(display, display.BattleEventSettlementData.cardPrizeDataList.Count));
				// Show returns at once, and the coroutine goes on over later frames on
				// Main.Instance.
				Main.Instance.StartCoroutine(ShowCardIcons(display));
				break;

			case DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM:
				NextStep(DefConst.DefString.GetItem);
				fightMgr.ShowBattleEventGetItem();
				Main.Instance.StartCoroutine(ShowCardIcons(display));
				break;
		}
	}
}
