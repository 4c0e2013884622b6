using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/// <summary>
/// One kind of settlement (victory, ranking, battle event, defeat, tutorial). Show draws the step
/// SettlementDisplay.FightSettlementType names and sets CanDoNextStep once the step may be left.
/// The steps that several kinds share are here.
/// </summary>
public abstract class SettlementState
{
	protected delegate void ShowRate(float rate);

	// 寶箱是否已經顯示, 再點一次寶箱時打開
	private bool _isPrizeBoxShown;

	public abstract void Show(SettlementDisplay display);

	protected FightManager fightMgr
	{
		get { return Main.Instance.fightMgr; }
	}

	// 開啟結算畫面, 只留下背景與勝敗看板
	protected void OpenSettlement(bool isWin)
	{
		fightMgr.HideAllSettlementDisplay();
		fightMgr.ShowSettlementDisplay();
		fightMgr.ShowSettlementBg();
		fightMgr.ShowSignBoard(isWin);
		AudioMgr.Instance.Play2DSound(isWin ? DefConst.GUI_Sound_BattleSuccess : DefConst.GUI_Sound_BattleFail);
	}

	// 換下一個步驟: 先關掉上一個步驟的區塊
	protected void NextStep(string title)
	{
		fightMgr.HideAllSettlementDisplay();
		fightMgr.ShowSettlementDisplay();
		fightMgr.ShowSettlementBg();
		fightMgr.ShowSettlementTitle(title);
	}

	/// <summary>
	/// Calls show with a rate running from 0 to 1 over the roll time (at once when skipped), then
	/// lets the step be left.
	/// </summary>
	protected IEnumerator RollNumbers(SettlementDisplay display, ShowRate show)
	{
		float duration = fightMgr.fightSettlementParam.numberRollDuration;
		float time = 0f;
		while (time < duration && !display.SkipAnimation)
		{
			show(time / duration);
			yield return null;
			time += Time.deltaTime;
		}
		show(1f);
		display.CanDoNextStep = true;
	}

	/// <summary>
	/// Counts the card pages of a list of count entries and moves to the next page.
	/// </summary>
	protected int NextCardPage(SettlementDisplay display, int count)
	{
		int iconAmount = fightMgr.getCardInfo.iconAmount;
		display.CardTotalPage = (count + iconAmount - 1) / iconAmount;
		display.NowCardPage++;
		return display.NowCardPage;
	}

	/// <summary>
	/// The icons just filled in on the card page appear one after another (all at once when
	/// skipped), then the step may be left.
	/// </summary>
	protected IEnumerator ShowCardIcons(SettlementDisplay display)
	{
		List<GameObject> icons = new List<GameObject>();
		foreach (FightManager.GetCardInfo.CardIconInfo iconInfo in fightMgr.getCardInfo.cardIconInfo)
		{
			if (iconInfo.parentObj.activeSelf)
			{
				icons.Add(iconInfo.parentObj);
				iconInfo.parentObj.SetActive(false);
			}
		}

		foreach (GameObject icon in icons)
		{
			if (!display.SkipAnimation)
			{
				yield return new WaitForSeconds(fightMgr.fightSettlementParam.cardShowInterval);
				AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_BecomeCard);
			}
			icon.SetActive(true);
		}
		display.CanDoNextStep = true;
	}

	// 等級上升: 升級前後的等級與上限
	protected void ShowLevelUpInfo(SettlementDisplay display)
	{
		FightManager.PlayerDataRecord before = display.PlayerDataBeforePrize;
		FightManager.PlayerDataRecord after = display.PlayerDataAfterPrize;

		NextStep(DefConst.DefString.BattleLevelUp);
		fightMgr.ShowLevelUp();
		fightMgr.ShowLevelUpPersonalInfo(before.level, after.level,
		                                 before.cardLimit, after.cardLimit,
		                                 before.friendLimit, after.friendLimit,
		                                 before.equipmentLimit, after.equipmentLimit);
		AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_LevelUP);
		display.CanDoNextStep = true;
	}

	// 支援戰鬥的好友: 不是好友時出現申請好友的按鈕
	protected void ShowFightFriendInfo(SettlementDisplay display)
	{
		FightManager.FightFriendDataRecord friend = display.FightFriendData;

		NextStep(DefConst.DefString.FriendSettlement);
		fightMgr.ShowFightFriendInfo(friend.isFriend, friend.level, friend.nickName, friend.cardData,
		                             friend.beanAmount, friend.nowCloseness, friend.nextCloseness);
		display.CanDoNextStep = true;
	}

	/// <summary>
	/// The battle-event prize box. The first show puts up the closed box; the click on the box
	/// shows the step again, which opens it and goes on to the first event reward there is.
	/// </summary>
	protected void ShowBattleEventInfo(SettlementDisplay display)
	{
		if (!_isPrizeBoxShown)
		{
			_isPrizeBoxShown = true;
			NextStep(DefConst.DefString.EventPoint);
			fightMgr.ShowBattleEventBgEff();
			fightMgr.ShowBattleEventTextEff();
			fightMgr.ShowBattleEventInfo(DefConst.DefString.GetReward, false);
			display.CanDoNextStep = true;
		}
		else
		{
			fightMgr.ShowBattleEventInfo(DefConst.DefString.GetReward, true);
			Main.Instance.StartCoroutine(OpenPrizeBox(display));
		}
	}

	IEnumerator OpenPrizeBox(SettlementDisplay display)
	{
		yield return new WaitForSeconds(fightMgr.fightSettlementParam.prizeBoxOpenDelay);

		if (display.IsEventHaveAttribute)
		{
			display.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ATTRIBUTE;
		}
		else if (display.IsEventHaveCard)
		{
			display.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_CARD;
		}
		else if (display.IsEventHaveItem)
		{
			display.FightSettlementType = DefConst.FightSettlementType.BATTLE_EVENT_GET_ITEM;
		}
		else
		{
			display.FightSettlementType = DefConst.FightSettlementType.NONE;
		}
		display.SetState(new BattleEventGetAttributeState());
		display.Show();
	}
}
