using UnityEngine;
using EldaTor;

/// <summary>
/// The step-by-step settlement after a battle. FightSettlementType names the step to show and the
/// current state draws it; ProcFight picks the next step on each click. A click is taken only
/// once the step reports CanDoNextStep; before that it sets SkipAnimation, which ends the
/// step's animation at once. The step NONE ends the settlement and leaves the battle.
/// </summary>
public class SettlementDisplay
{
	private SettlementState _state;
	// 上一次顯示的步驟, 換到別的步驟時卡片頁數從頭算起
	private DefConst.FightSettlementType _shownType = DefConst.FightSettlementType.NONE;

	public DefConst.FightSettlementType FightSettlementType = DefConst.FightSettlementType.NONE;

	public bool CanDoNextStep;
	public bool SkipAnimation;
	public bool IsFinish;
	public bool IsGetFightEvent;
	public bool IsLevelup;
	public bool IsEventHaveAttribute;
	public bool IsEventHaveCard;
	public bool IsEventHaveItem;

	public int NowCardPage;
	public int CardTotalPage;

	// 戰鬥事件獲得屬性道具的說明文字
	public string EventAttributeContent;

	public FightManager.SettlementJsonData SettlementData;
	public FightManager.PlayerDataRecord PlayerDataBeforePrize;
	public FightManager.PlayerDataRecord PlayerDataAfterPrize;
	public FightManager.FightFriendDataRecord FightFriendData;
	public FightManager.BattleEventSettlementData BattleEventSettlementData;

	public void SetState(SettlementState state)
	{
		_state = state;
	}

	/// <summary>
	/// Shows the step FightSettlementType names. A step other than the last one shown starts its
	/// card pages from the first page again.
	/// </summary>
	public void Show()
	{
		if (FightSettlementType == DefConst.FightSettlementType.NONE)
		{
			IsFinish = true;
		}

		if (IsFinish)
		{
			// 結算結束: 清除資料, 關閉結算畫面後離開戰鬥
			InitValue();
			Main.Instance.fightMgr.HideAllSettlementDisplay();
			Main.Instance.fightMgr.HideSettlementBg();
			Main.Instance.fightMgr.HideSettlementTitle();
			MainBaseBehaviour.procMgr.LeaveBattle();
			return;
		}

		if (FightSettlementType != _shownType)
		{
			NowCardPage = 0;
		}
		_shownType = FightSettlementType;

		CanDoNextStep = false;
		SkipAnimation = false;
		_state.Show(this);
	}

	/// <summary>
	/// Back to the values of a new settlement.
	/// </summary>
	public void InitValue()
	{
		_state = null;
		_shownType = DefConst.FightSettlementType.NONE;
		FightSettlementType = DefConst.FightSettlementType.NONE;
		CanDoNextStep = false;
		SkipAnimation = false;
		IsFinish = false;
		IsGetFightEvent = false;
		IsLevelup = false;
		IsEventHaveAttribute = false;
		IsEventHaveCard = false;
		IsEventHaveItem = false;
		NowCardPage = 0;
		CardTotalPage = 0;
		EventAttributeContent = null;
		SettlementData = null;
		PlayerDataBeforePrize = null;
		PlayerDataAfterPrize = null;
		FightFriendData = null;
		BattleEventSettlementData = null;
	}
}
