using UnityEngine;

/// <summary>
/// Settlement of the tutorial battle when it gives gold and beans: the victory result with three
/// stars. The tutorial closes the settlement by itself.
/// </summary>
public class EducationSettlementState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.EDUCATION_SETTLEMENTINFO:
				FightManager.SettlementJsonData data = display.SettlementData;
				int level = PlayerData.instance.level;

				OpenSettlement(true);
				fightMgr.ShowSettlementTitle(DefConst.DefString.SettlementInfo);
				Main.Instance.StartCoroutine(RollNumbers(display, delegate(float rate)
				{
					fightMgr.ShowVictorySettlement(level, data.deadCardCount, (int)(data.goldPrize * rate), (int)(data.expPrize * rate), (rate < 1f ? 0 : data.evaluation));
				}));
				break;
		}
	}
}
