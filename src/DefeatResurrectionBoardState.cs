using UnityEngine;
using EldaTor;

/// <summary>
/// Settlement of a lost battle: the revive board (bean, gem or give up), then the defeat result.
/// A revive is handled by ProcFight; the click on the result asks the server to leave the battle.
/// </summary>
public class DefeatResurrectionBoardState : SettlementState
{
	public override void Show(SettlementDisplay display)
	{
		switch (display.FightSettlementType)
		{
			case DefConst.FightSettlementType.DEFEAT_RESURRECTION_BOARD:
				// 看板會停止音樂, 復活後由 SetBackgroundAndMusic 重新播放
				// The mask goes without the full-screen cover: a revive takes it off with HideBlackMask.
				fightMgr.HideAllSettlementDisplay();
				fightMgr.ShowSettlementDisplay();
				fightMgr.ShowSignBoard(false);
				AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_BattleFail);
				fightMgr.ShowBlackMask(false);
				fightMgr.ShowDefeatResurrectionBoard();
				display.CanDoNextStep = true;
				break;

			case DefConst.FightSettlementType.DEFEAT_SETTLEMENTINFO:
				// 敗北沒有獲得金幣與經驗值, 擊倒數是我方倒下的卡片
				fightMgr.HideBlackMask();
				OpenSettlement(false);
				fightMgr.ShowSettlementTitle(DefConst.DefString.SettlementInfo);
				fightMgr.ShowDefeatSettlement(PlayerData.instance.level, fightMgr.GetChallengersAmound(), 0, 0);
				display.CanDoNextStep = true;
				break;
		}
	}
}
