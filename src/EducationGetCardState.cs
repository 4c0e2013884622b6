using UnityEngine;

/// <summary>
/// Settlement of the tutorial battle when it gives a card: the card won. The tutorial closes the
/// settlement by itself.
/// </summary>
public class EducationGetCardState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.EDUCATION_GET_CARD_INFO:
				OpenSettlement(true);
				fightMgr.ShowSettlementTitle(DefConst.DefString.GetCharacter);
				fightMgr.ShowGetCardInfo(NextCardPage(display, display.SettlementData.cardPrizeDataList.Count));
				Main.Instance.StartCoroutine(ShowCardIcons(display));
				break;
		}
	}
}
