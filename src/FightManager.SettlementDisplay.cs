/*
 * Builds, fills, shows and hides the panels of the end-of-fight settlement screen: victory and
 * defeat summaries, paged reward icons, the friend or challenger card, level-up details, the
 * resurrection prompt, battle-event results and rank results. The Init methods put placeholder
 * text into the shared panel fields. InitSignBoard also caches the defeat tweens that
 * ResetDefeatFx and PlayDefeatFx loop over, so it must run before either of them.
 * HideAllSettlementDisplay turns every panel off and rewinds those tweens, and each Show method
 * then turns on only its own panel. Several panels hide or restore procMgr's full-screen receiver.
 * The three reward-page methods page through different data lists using the same _getCardInfo icon
 * slots.
 */
using UnityEngine;
using EldaTor;

public partial class FightManager
{

	#region 結算的方針 (_settlementDisplay)
	// 結算畫面 一次只會有一種 
	// 勝敗利劍的結算類型 目前共分四大塊

	// Page 1 是利劍(WinLate)的可翻頁卡片 分支成三個頁面
	// 包括了 : 
	// Page 1-1 是關於大結算資訊 
	// --- 那些東西會在(排名戰)的另外排序碼 會複寫 Page1-1的表現

	// Page 1-2 是關於好友或是挑戰他人者的資訊
	// Page 1-3 是關於升級所得到的個人資訊
	// Page 1-4 是關於升級所得到的卡片資訊 重新登入利劍後領取
	// Page 2 是失敗(DefeatLate)的可翻頁卡片 分支成二個頁面
	// 包括了 : 
	// Page 2-1 死亡卡片資訊
	// Page 2-2 訊息框
	#endregion

	public void InitDefeatSettlement()
	{
		// Puts placeholder labels and zeros on the defeat panel. ShowDefeatSettlement later
		// overwrites the four number fields.
		_defeatSettlement.cat.enabled = true;
		_defeatSettlement.gold.text = DefConst.DefString.Get + DefConst.DefString.Gold;
		_defeatSettlement.deadCard.text = DefConst.DefString.DeadCardCount;
		_defeatSettlement.xp.text = DefConst.DefString.Get + "XP";
		// The fixed value 20 is formatted into the DoNotCostApBeforeLV string.
		_defeatSettlement.extraInfo.text = string.Format(DefConst.DefString.DoNotCostApBeforeLV, 20);
		_defeatSettlement.levelNum.text = "0";
		_defeatSettlement.deadCardNum.text = "0";
		_defeatSettlement.goldNum.text = "0";
		_defeatSettlement.xpNum.text = "0";
	}

	/// <summary>
	/// Clears every reward icon slot back to its starting look. Restoring iconBg.depth undoes the
	/// +5 that the reward-page Show methods add.
	/// </summary>
	public void InitGetCardInfo()
	{
		for(int index=0; index<_getCardInfo.iconAmount; index++)
		{
			// A null atlas leaves the icon sprite blank until a Show method assigns one.
			_getCardInfo.cardIconInfo[index].icon.atlas = null;
			_getCardInfo.cardIconInfo[index].icon.depth = _getCardInfo.cardIconInfo[index].originalIconDepth;
			_getCardInfo.cardIconInfo[index].iconBg.depth = _getCardInfo.cardIconInfo[index].originalIconBgDepth;
			_getCardInfo.cardIconInfo[index].level.text = "LV1";
			_getCardInfo.cardIconInfo[index].rareNum.spriteName = "small_red_num1";
		}
	}

	/// <summary>
	/// Sets the friend/challenger panel to friend-mode defaults. ShowFightFriendInfo then switches
	/// these fields per opponent.
	/// </summary>
	public void InitFightFriendInfo()
	{
		// 問號
		_fightFriendInfo.ask.text				= DefConst.DefString.defaultStr0048;

		// 戰鬥好友的專用 (預設值)
		_fightFriendInfo.friendTypeTitle.text	= DefConst.DefString.Friends;					// 目前是什麼類型
		_fightFriendInfo.friendName.text		= null;									// 八字體
		_fightFriendInfo.friendLevel.text		= null;
		// The bean icon sprite is assigned only here, and no Show method reassigns it.
		WndBase.AssignUISpriteAtlas("iat103", "Icon", _fightFriendInfo.beanIcon, true);	// 要換成幣的Icon
		_fightFriendInfo.clossnessTitle.text	= DefConst.DefString.Clossness + " :";
		_fightFriendInfo.clossnessNowValue.text	= "0";
		_fightFriendInfo.clossnessNextValue.text= "0";

		// 卡片資訊
		_fightFriendInfo.cardIcon.atlas			= null;
		// This sprite name is rebuilt from the card's rarity in ShowFightFriendInfo. For example,
		// nowRare 3 gives "small_red_num3".
		_fightFriendInfo.cardRare.spriteName	= "small_red_num1";
		_fightFriendInfo.cardLevel.text			= "LV1";

		// 策略
		_fightFriendInfo.decideBtnTitle.text	= DefConst.DefString.Decide;
		_fightFriendInfo.cancelBtnTitle.text	= DefConst.DefString.Cancel;
	}

	/// <summary>
	/// Sets the titles and zeroes the now/next pairs of the level-up panel. ShowLevelUpPersonalInfo
	/// fills the real values.
	/// </summary>
	public void InitLevelUpPersonalInfo()
	{
		_levelUpPersonalInfo.levelTitle.text			= DefConst.DefString.Level;
		_levelUpPersonalInfo.cardLimitTitle.text		= DefConst.DefString.CardLimit2;
		_levelUpPersonalInfo.friendLimitTitle.text		= DefConst.DefString.FriendLimit;
		_levelUpPersonalInfo.equipLimitTitle.text		= DefConst.DefString.EquipmentLimit;

		_levelUpPersonalInfo.levelNowValue.text			= "0";
		_levelUpPersonalInfo.levelNextValue.text		= "0";

		_levelUpPersonalInfo.cardLimitNowValue.text		= "0";
		_levelUpPersonalInfo.cardLimitNextValue.text	= "0";

		_levelUpPersonalInfo.friendLimitNowValue.text	= "0";
		_levelUpPersonalInfo.friendLimitNextValue.text	= "0";

		_levelUpPersonalInfo.equipLimitNowValue.text	= "0";
		_levelUpPersonalInfo.equipLimitNextValue.text	= "0";
	}

	/// <summary>
	/// Placeholder state for the resurrection prompt. ShowDefeatResurrectionBoard replaces content2
	/// and the two price texts with table-driven values.
	/// </summary>
	public void InitDefeatAskBoard()
	{
		_defeatAskBoard.title.text = DefConst.DefString.Resurrection;
		_defeatAskBoard.content1.text = DefConst.DefString.defaultStr0051;
		_defeatAskBoard.content2.text = DefConst.DefString.TodayLimitCount + "0";
		WndBase.AssignUISpriteAtlas("iat103", "Icon", _defeatAskBoard.icon, true);
		WndBase.AssignUISpriteAtlas("iat103", "Icon", _defeatAskBoard.btnIcon1, true);
		// ICON BTN1是用Bean的image
		WndBase.AssignUISpriteAtlas("iat102", "Icon", _defeatAskBoard.btnIcon2, true);
		// ICON BTN2是用Gem的image
		_defeatAskBoard.btnText1.text = "0";
		_defeatAskBoard.btnText2.text = "0";
		_defeatAskBoard.btnText3.text = DefConst.DefString.Cancel;
	}

	/// <summary>
	/// Caches the defeat-effect tweens and raises the render queue of the star and ghost-fire
	/// materials. It must run before ResetDefeatFx or PlayDefeatFx, whose loops read the arrays
	/// built here. Every FindChild/Find path must exist, because .gameObject on a missing child
	/// throws.
	/// </summary>
	public void InitSignBoard()
	{
		// Victory - 使用星星的光效之物件設定
		GameObject SignboardF10_FX = _signboardFx.victory.transform.FindChild ("FX_PSLight").gameObject;

		// Passing true also collects inactive children, so stars that are disabled at this moment
		// still get the render-queue change.
		Transform[] transChildren = SignboardF10_FX.GetComponentsInChildren<Transform> (true);

		// FX_PSLight - 主要是控制星星
		// 要使用神聖的繪圖技巧 renderQueue在大面積管制下 突破不了小面積的控制
		SignboardF10_FX.gameObject.renderer.material.renderQueue = 5000;

		// Only the four listed child names get the raised queue. Any other child keeps its shared
		// material.
		foreach(var trans in transChildren)
		{
			// 唯有設定到PSVStar"幾" 或是 "PSVStar"" 這類型的使用
			// 原本fx 有設定的material share不會受影響 但是fx的material為了這個設定並且限制在這個產生的物件使用 就必須將material都copy實例化
			if(trans.name == "PSVStar" || trans.name == "PSVStar2" || trans.name == "PSVStar2Out" || trans.name == "PSGlow")
			{
				trans.renderer.material.renderQueue = 5000;	
			}
		}

		// Defeat 設定與煙火相關的
		Transform fireDefeatTrans;

		int index = 0;
		string path = null;
		// 鬼火區
		GameObject[] ghostFires = new GameObject[4];
		// This array is filled in step with ghostFires. Entry i is the TweenPosition on the
		// "GhostFire" child of GhostFire(i+1).
		_ghostFireTweenPosition = new TweenPosition[4];
		for(int i=0; i<ghostFires.Length; i++)
		{
			index = i + 1;
			// Objects are named from 1, so i=0 looks up "GhostFire1" and i=3 looks up
			// "GhostFire4".
			ghostFires[i] = _signboardFx.defeat.transform.FindChild("GhostFire" + index).gameObject;
		
			fireDefeatTrans = ghostFires[i].transform.Find("GhostFire/GhostFire");
			
			fireDefeatTrans.gameObject.renderer.material.renderQueue = 5000;
			_ghostFireTweenPosition[i] = ghostFires[i].transform.Find("GhostFire").GetComponent<TweenPosition>();
		}



		// Line區
		GameObject[] lines = new GameObject[3];
		// Both line tween arrays are indexed like lines, so entry i belongs to DefeatLine0(i+1).
		_defeatLineTweenAlpha = new TweenAlpha[3];
		_defeatLineTweenPosition = new TweenPosition[3];

		for(int i=0; i<lines.Length; i++)
		{
			index = i + 1;
			// For i=0 the path is "DefeatLine01_parent/DefeatLine01". Only single-digit indexes
			// fit this "0" + index pattern.
			path = "DefeatLine0" + index + "_parent/DefeatLine0" + index + "";
			lines[i] = _signboardFx.defeat.transform.FindChild(path).gameObject;
			_defeatLineTweenAlpha[i] = lines[i].GetComponent<TweenAlpha>();
			_defeatLineTweenPosition[i] = lines[i].GetComponent<TweenPosition>();
			fireDefeatTrans = ghostFires[i].transform.Find("GhostFire/GhostFire");
		}
	}

	public void InitBattleEventSettlement()
	{
		// Resets the event panel text and the prize box. The box sprite goes back to "Box01" and
		// stays hidden until ShowBattleEventInfo.
		_battleEventSettlement.eventContent.text		= null;
		_battleEventSettlement.eventPrizeBox.spriteName	= "Box01";
		_battleEventSettlement.eventPrizeBox.gameObject.SetActive (false);

		// The same depth restore as InitGetCardInfo, applied to the event's own item icon slots.
		for(int index=0; index<_battleEventSettlement.iconAmount; index++)
		{
			_battleEventSettlement.itemInfoIcon[index].icon.atlas = null;
			_battleEventSettlement.itemInfoIcon[index].icon.depth = _battleEventSettlement.itemInfoIcon[index].originalIconDepth;
			_battleEventSettlement.itemInfoIcon[index].iconBg.depth = _battleEventSettlement.itemInfoIcon[index].originalIconBgDepth;
			_battleEventSettlement.itemInfoIcon[index].level.text = "LV1";
			_battleEventSettlement.itemInfoIcon[index].rareNum.spriteName = "small_red_num1";
		}
	}

	public void InitRankInfo()
	{
		// The two infoItem entries are written by fixed index, so infoItem needs at least two
		// elements.
		_rankInfo.parentObj.SetActive(false);
		_rankInfo.content1.text = null;
		_rankInfo.content2.text = null;
		_rankInfo.infoItem[0].content.text = null;
		_rankInfo.infoItem[0].title.text = null;
		_rankInfo.infoItem[1].content.text = null;
		_rankInfo.infoItem[1].title.text = null;
	}

	// 這是結算流程 只要重來一次 都必須要重置 tween的結果
	public void ResetDefeatFx()
	{
		// Reset returns each tween to its start, so the next PlayForward replays from the
		// beginning instead of staying at the end pose.
		foreach(TweenAlpha tweenAlpha in _defeatLineTweenAlpha)
		{
			tweenAlpha.Reset();
		}

		foreach(TweenPosition tweenPosition in _defeatLineTweenPosition)
		{
			tweenPosition.Reset();
		}
		
		foreach(TweenPosition tweenPosition in _ghostFireTweenPosition)
		{
			tweenPosition.Reset();
		}
	}

	// 每次失敗結算時播放光效
	public void PlayDefeatFx()
	{
		// Starts all three cached tween groups together. ShowSignBoard calls this on every
		// sign-board display.
		foreach(TweenAlpha tweenAlpha in _defeatLineTweenAlpha)
		{
			tweenAlpha.PlayForward();
		}
			
		foreach(TweenPosition tweenPosition in _defeatLineTweenPosition)
		{
			tweenPosition.PlayForward();
		}

		foreach(TweenPosition tweenPosition in _ghostFireTweenPosition)
		{
			tweenPosition.PlayForward();
		}
	}
		

	#region 大結算的區塊顯示流程
	public void ShowSettlementDisplay()
	{
		// Turns on only the container. The individual panels stay as the last Hide/Show calls left
		// them.
		_settlementPanel.SetActive(true);


		// Hands _PanelCenter to procMgr's full-screen receiver. Panels that need their own input,
		// such as the challenger panel, resurrection prompt and event info, hide this receiver
		// while they are open.
		MainBaseBehaviour.procMgr.ShowFullScreenReceiver(_PanelCenter);
	}

	/// <summary>
	/// Hides every settlement panel before a new flow begins. Background, title and black mask are
	/// not touched here.
	/// </summary>
	public void HideAllSettlementDisplay()
	{
		// 全部的顯示都先hide掉
		_settlementPanel.SetActive(false);
		HideVictorySettlement();
		HideDefeatSettlement();
		HideGetCardInfo();
		HideLevelUpPersonalInfo();
		HideFightFriendInfo();
		HideLevelUp();

		HideSignBoard();
		HideDefeatResurrectionBoard ();

		HideBattleEventInfo();
		HideBattleEventGetAttribute();
		HideBattleEventGetCard();
		HideBattleEventGetItem();
		HideBattleEventWarningTextEff();
		HideBattleEventBgEff();
		HideBattleEventTextEff();
		HideRankInfo ();

		// Rewinds the defeat tweens here, so a replayed settlement starts its effect from the
		// start. This requires InitSignBoard to have run.
		ResetDefeatFx();
	}

	// 顯示劍的結算區塊
	public void ShowVictorySettlement(int levelNum, int deadCardNum, int goldNum, int xpNum, int evaluationNum)
	{
		// Star i is lit when evaluationNum >= i+1. With evaluationNum 2 and three stars, stars 0
		// and 1 are lit and star 2 shows only its background.
		_victorySettlement.parentObj.SetActive(true);
		_victorySettlement.evaluation.enabled = true;
		_victorySettlement.levelNum.text = levelNum.ToString();
		_victorySettlement.deadCardNum.text = deadCardNum.ToString();
		_victorySettlement.goldNum.text = goldNum.ToString();
		_victorySettlement.xpNum.text = xpNum.ToString();

		for(int i=0; i<_victorySettlement.starIcon.Length; i++)
		{
			_victorySettlement.starIcon[i].enabled = (evaluationNum >= (i+1) ? true : false);
			_victorySettlement.starIconBg[i].enabled = true;
			// Scale is reset to one on every display, which also undoes any earlier scaling of the
			// stars.
			_victorySettlement.starIcon[i].transform.localScale = Vector3.one;
		}
	}

	public void HideVictorySettlement()
	{
		_victorySettlement.parentObj.SetActive(false);
	}

	// 顯示敗的結算區塊
	public void ShowDefeatSettlement(int levelNum, int deadCardNum, int goldNum, int xpNum)
	{
		// Only the numbers change here. Labels come from InitDefeatSettlement.
		_defeatSettlement.parentObj.SetActive(true);
		_defeatSettlement.levelNum.text = levelNum.ToString();
		_defeatSettlement.deadCardNum.text = deadCardNum.ToString();
		_defeatSettlement.goldNum.text = goldNum.ToString();
		_defeatSettlement.xpNum.text = xpNum.ToString();
	}

	public void HideDefeatSettlement()
	{
		// HideAllSettlementDisplay calls this too.
		_defeatSettlement.parentObj.SetActive(false);
	}

	// 設定好友與切磋對手的資訊與判斷。戰鬥好友都可以看到資料
	public void ShowFightFriendInfo(bool isFriend, uint level, string nickName, PC cardData, int beanAmount, uint nowCloseness = 0, uint nextCloseness = 0)
	{
		// 如果是向他人挑戰 則需要使用Receiver控制
		if(isFriend == false)
		{
			// A challenge against a non-friend hides the receiver so the decide/cancel buttons can
			// take input. HideFightFriendInfo restores the receiver in both cases.
			MainBaseBehaviour.procMgr.HideFullScreenReceiver();
		}
		_fightFriendInfo.parentObj.SetActive(true);
		// 如果不是挑戰好友 則出現問號 且操作列為挑戰他人出現
		// 如果是配戰戰鬥好友 則出現操作列為戰鬥好友 反之 另一個都不出現
		_fightFriendInfo.ask.enabled				= (isFriend == false ? true : false);			

		// Decide/cancel appear only for non-friends, and the closeness row only for friends, so
		// exactly one of the two groups is visible.
		_fightFriendInfo.decideBtn.SetActive		(isFriend == false ? true : false);		
		_fightFriendInfo.cancelBtn.SetActive		(isFriend == false ? true : false);	
		
		_fightFriendInfo.clossnessNowValue.enabled	= (isFriend == true ? true : false);
		_fightFriendInfo.clossnessNextValue.enabled	= (isFriend == true ? true : false);
		_fightFriendInfo.clossnessArrow.enabled		= (isFriend == true ? true : false);
		_fightFriendInfo.clossnessTitle.enabled		= (isFriend == true ? true : false);
		
		// Closeness numbers are written only in friend mode. Otherwise they are cleared to null.
		_fightFriendInfo.clossnessNowValue.text		= (isFriend == true ? nowCloseness.ToString() : null);
		_fightFriendInfo.clossnessNextValue.text	= (isFriend == true ? nextCloseness.ToString() : null);
									


		// 設定跟卡片相關的 icon 星級 等級
		Main.SetIconUISprite(gDefines.GetAtlasName(cardData.smallIconID), _fightFriendInfo.cardIcon);	
		// cardData must not be null, since its icon ID, rarity and level are read directly.
		_fightFriendInfo.cardRare.spriteName	= "small_red_num" + cardData.nowRare;
		_fightFriendInfo.cardLevel.text			= "LV" + cardData.level;

		// 設定好友暱稱 戰鬥好友還多了 等級與消耗的幣
		_fightFriendInfo.friendName.text	= nickName;
		// beanAmount is formatted into the BeanPoint string. The level argument is not displayed
		// by this method.
		_fightFriendInfo.beanNum.text		= string.Format(DefConst.DefString.BeanPoint, beanAmount);

		// 設定文字(好友與他人)
		_fightFriendInfo.friendTypeTitle.text = (isFriend == true ? DefConst.DefString.Friends : DefConst.DefString.defaultStr0047);
	}

	public void HideFightFriendInfo()
	{		
		// Restores the receiver whether or not ShowFightFriendInfo hid it.
		MainBaseBehaviour.procMgr.ShowFullScreenReceiver(_PanelCenter);
		_fightFriendInfo.parentObj.SetActive(false);
	}

	// 顯示升級之個人升級資訊
	public void ShowLevelUpPersonalInfo(int nowLv, int nextLv, int nowCardLimit, int nextCardLimit, int nowFriendLimit, int nextFriendLimit, int nowEquipLimit, int nextEquipLimit)
	{
		// Each "now" value is shown beside its "next" value. The panel does not check that next is
		// larger.
		_levelUpPersonalInfo.parentObj.SetActive(true);
		_levelUpPersonalInfo.levelNowValue.text			= nowLv.ToString();
		_levelUpPersonalInfo.levelNextValue.text		= nextLv.ToString();

		_levelUpPersonalInfo.cardLimitNowValue.text		= nowCardLimit.ToString();
		_levelUpPersonalInfo.cardLimitNextValue.text	= nextCardLimit.ToString();

		_levelUpPersonalInfo.friendLimitNowValue.text	= nowFriendLimit.ToString();
		_levelUpPersonalInfo.friendLimitNextValue.text	= nextFriendLimit.ToString();

		_levelUpPersonalInfo.equipLimitNowValue.text	= nowEquipLimit.ToString();
		_levelUpPersonalInfo.equipLimitNextValue.text	= nextEquipLimit.ToString();
	}

	public void HideLevelUpPersonalInfo()
	{
		_levelUpPersonalInfo.parentObj.SetActive(false);
	}


	// 顯示死亡詢問框 包括了買憑聘的或是鑽石的都包括在此 
	public void ShowDefeatResurrectionBoard()
	{
		// 死亡詢問框 顯示板子 並且不可能再附加switch iva 所以要先關掉
		MainBaseBehaviour.procMgr.HideFullScreenReceiver();

		// The remaining count below comes from the VIP table's daily cap minus what the player has
		// already bought with beans.
		_defeatAskBoard.parentObj.SetActive (true);
		// 關於VIP 紅色文字的剩餘可復活次數
		int playerVipLevel = PlayerData.instance.vipLevel;
		int maxDayResurriction = 0;

		// The player's vipLevel is cast to uint as the table key.
		maxDayResurriction = DesignTableMgr.Instance.GetVipRuleStrData((uint)playerVipLevel).vip2;

		// For example, a cap of 3 with 5 purchases gives -2, which the clamp below shows as 0.
		int ressurictionRemain = maxDayResurriction - PlayerData.instance.buyResurrectionLimitCount_Bean;
		// 剩餘次數
		if(ressurictionRemain <= 0)
		{
			ressurictionRemain = 0;
		}
		// 每日剩餘復活次數(HEXCOLOR = 00ffff)
		defeatAskBoard.content2.text = DefConst.DefString.TodayLimitCount + " : [00ffff]" + ressurictionRemain;


		// 需要花費的幣與鑽
		ServiceDeductRow ServiceDeduct = DesignTableMgr.Instance.GetServiceDeductData(1u);
		defeatAskBoard.btnText1.text	= ServiceDeduct.bean.ToString();
		defeatAskBoard.btnText2.text	= ServiceDeduct.gem.ToString();

		// cancel btn
		defeatAskBoard.btnText3.text	= DefConst.DefString.Cancel;
	}

	public void HideDefeatResurrectionBoard()
	{
		_defeatAskBoard.parentObj.SetActive (false);
	}

	// 顯示大結算的可翻頁卡片區塊
	public void ShowGetCardInfo(int nowPage = 1)
	{
		// Pages are numbered from 1. Slot i shows list entry (nowPage-1)*iconAmount+i. With
		// iconAmount 5, page 2 and 7 prizes, slots 0-1 show entries 5-6 and slots 2-4 are hidden.
		int cardInfoIndex = 0;

		_getCardInfo.parentObj.SetActive(true);
		for(int i=0; i<getCardInfo.iconAmount; i++)
		{
			cardInfoIndex = (nowPage - 1) * _getCardInfo.iconAmount + i;

			if(cardInfoIndex < _settlementData.cardPrizeDataList.Count)
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(true);
				// Adds 5 to the original depth rather than to the current depth, so repeated
				// paging does not keep raising it.
				_getCardInfo.cardIconInfo[i].iconBg.depth = _getCardInfo.cardIconInfo[i].originalIconBgDepth + 5;
				// 讀取相關資訊
				Main.SetIconUISprite(gDefines.GetAtlasName(_settlementData.cardPrizeDataList[cardInfoIndex].smallIconID), _getCardInfo.cardIconInfo[i].icon);
				// Level and rarity texts are written even though their objects are hidden just
				// below, so they hold the values if those objects are turned on elsewhere.
				_getCardInfo.cardIconInfo[i].level.text = DefConst.DefString.LV + _settlementData.cardPrizeDataList[cardInfoIndex].level.ToString();
				_getCardInfo.cardIconInfo[i].rareNum.spriteName = "small_red_num" + _settlementData.cardPrizeDataList[cardInfoIndex].nowRare.ToString();

				// 等級 階級 星星不出現
				_getCardInfo.cardIconInfo[i].level.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareNum.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareStar.gameObject.SetActive(false);
			}

			else
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(false);
			}
		}
	}

	public void HideGetCardInfo()
	{
		_getCardInfo.parentObj.SetActive(false);
	}

	// 顯示利劍大特效
	public void ShowLevelUp()
	{
		// Only toggles the level-up effect object on.
		_levelup.SetActive(true);
	}

	public void HideLevelUp()
	{
		_levelup.SetActive(false);
	}

	// 顯示Victory or Defeat Sign Board
	public void ShowSignBoard(bool isWin)
	{
		_signboard.SetActive(true);

		// Exactly one of the victory and defeat effect objects stays active, chosen by isWin.
		_signboardFx.defeat.SetActive(!isWin);
		_signboardFx.victory.SetActive(isWin);

		// The defeat tweens start whatever the value of isWin. On a win, their defeat object is
		// inactive.
		PlayDefeatFx();

		// 停止音樂
		AudioMgr.Instance.StopMusic();
		// Cleared after the music stops. The flag is read elsewhere in FightManager.
		_bSettingBgAndMusic = false;
	}

	public void HideSignBoard()
	{
		_signboard.SetActive(false);
	}

	// 顯示結算背景
	public void ShowSettlementBg()
	{
		_background.SetActive(true);
	}

	public void HideSettlementBg()
	{
		_background.SetActive(false);
	}

	// 顯示標題字 再戰必倒 與 終結你不對
	public void ShowSettlementTitle(string title)
	{
		_title.SetActive(true);
		// Activates the title object and sets its text to the given string.
		_titleText.text = title;
	}

	public void HideSettlementTitle()
	{
		_title.SetActive(false);
	}

	// 顯示事件戰鬥結算
	public void ShowBattleEventInfo(string content, bool openPrizeBox)
	{
		// 顯示事件結算 要先關掉全螢幕接收器
		MainBaseBehaviour.procMgr.HideFullScreenReceiver();

		// Shows the event text and a prize box whose sprite depends on openPrizeBox: "Box01" when
		// false, "Box02" when true. The get-item area stays hidden.
		_battleEvent.SetActive(true);
		_battleEventSettlement.eventContent.text = content;
		_battleEventSettlement.eventPrizeBox.gameObject.SetActive(true);
		_battleEventSettlement.eventPrizeBox.spriteName = (openPrizeBox == false ? "Box01" : "Box02");
		_battleEventSettlement.getItemInfo.SetActive(false);
	}

	public void HideBattleEventInfo()
	{
		// 關閉事件結算 重新開啟全螢幕接收器
		MainBaseBehaviour.procMgr.ShowFullScreenReceiver(_PanelCenter);

		_battleEvent.SetActive(false);
		_battleEventSettlement.eventPrizeBox.gameObject.SetActive (false);
	}

	public void ShowBattleEventGetAttribute(string content)
	{
		// Same panel as ShowBattleEventInfo, but without the prize box and without touching the
		// receiver.
		_battleEvent.SetActive(true);
		_battleEventSettlement.eventContent.text	= content;
		_battleEventSettlement.eventPrizeBox.gameObject.SetActive(false);
		_battleEventSettlement.getItemInfo.SetActive(false);
	}

	public void HideBattleEventGetAttribute()
	{
		_battleEvent.SetActive(false);
	}

	/// <summary>
	/// Pages through _battleEventSettlementData.cardPrizeDataList using the same slot and index
	/// math as ShowGetCardInfo. The content argument is not used.
	/// </summary>
	public void ShowBattleEventGetCard(int nowPage = 1, string content = null)
	{
		int cardInfoIndex = 0;

		_getCardInfo.parentObj.SetActive(true);
		for(int i=0; i<getCardInfo.iconAmount; i++)
		{
			cardInfoIndex = (nowPage - 1) * _getCardInfo.iconAmount + i;
			
			if(cardInfoIndex < _battleEventSettlementData.cardPrizeDataList.Count)
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(true);
		
				_getCardInfo.cardIconInfo[i].iconBg.depth = _getCardInfo.cardIconInfo[i].originalIconBgDepth + 5;
				// 讀取相關資訊
				Main.SetIconUISprite(gDefines.GetAtlasName(_battleEventSettlementData.cardPrizeDataList[cardInfoIndex].smallIconID), _getCardInfo.cardIconInfo[i].icon);
				
				_getCardInfo.cardIconInfo[i].level.text = DefConst.DefString.LV + _battleEventSettlementData.cardPrizeDataList[cardInfoIndex].level.ToString();
				_getCardInfo.cardIconInfo[i].rareNum.spriteName = "small_red_num" + _battleEventSettlementData.cardPrizeDataList[cardInfoIndex].nowRare.ToString();
				
				// 等級 階級 星星不出現
				_getCardInfo.cardIconInfo[i].level.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareNum.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareStar.gameObject.SetActive(false);
			}
			
			else
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(false);
			}
		}
	}

	public void HideBattleEventGetCard()
	{
		// Turns off the event panel and its get-item area. The _getCardInfo slots filled by the
		// Show method are left as they are.
		_battleEvent.SetActive(false);
		_battleEventSettlement.getItemInfo.SetActive(false);
	}

	/// <summary>
	/// Same paging as the card version, but over itemPrizeDataList. Each item draws its own sprite
	/// through GetSprite.
	/// </summary>
	public void ShowBattleEventGetItem(int nowPage = 1, string content = null)
	{
		int cardInfoIndex = 0;
		
		_getCardInfo.parentObj.SetActive(true);
		for(int i=0; i<getCardInfo.iconAmount; i++)
		{
			cardInfoIndex = (nowPage - 1) * _getCardInfo.iconAmount + i;
			
			if(cardInfoIndex < _battleEventSettlementData.itemPrizeDataList.Count)
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(true);
				
				_getCardInfo.cardIconInfo[i].iconBg.depth = _getCardInfo.cardIconInfo[i].originalIconBgDepth + 5;
				// 讀取相關資訊
				_battleEventSettlementData.itemPrizeDataList[cardInfoIndex].GetSprite(_getCardInfo.cardIconInfo[i].icon);

				// Writes the amount as "X n" into the level label. For example, amount 3 gives "X
				// 3".
				_getCardInfo.cardIconInfo[i].level.text = "X " + _battleEventSettlementData.itemPrizeDataList[cardInfoIndex].amount.ToString();
				_getCardInfo.cardIconInfo[i].rareNum.spriteName = "small_red_num" + _battleEventSettlementData.itemPrizeDataList[cardInfoIndex].rarity.ToString();
				
				// 等級 階級 星星不出現
				_getCardInfo.cardIconInfo[i].level.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareNum.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareStar.gameObject.SetActive(false);
			}
			
			else
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(false);
			}
		}
	}
	
	public void HideBattleEventGetItem()
	{
		_battleEvent.SetActive(false);
		_battleEventSettlement.getItemInfo.SetActive(false);
	}

	// 顯示事件背景光效
	public void ShowBattleEventBgEff()
	{
		_BattleEventBgEff.SetActive(true);
	}

	public void HideBattleEventBgEff()
	{
		_BattleEventBgEff.SetActive(false);
	}

	// 顯示事件內容光效
	public void ShowBattleEventTextEff()
	{
		_BattleEventTextEff.SetActive(true);
	}

	public void HideBattleEventTextEff()
	{
		_BattleEventTextEff.SetActive(false);
	}


	// 顯示事件內容警示光效
	public void ShowBattleEventWarningTextEff()
	{
		_BattleEventWarningTextEff.SetActive(true);
	}

	public void HideBattleEventWarningTextEff()
	{
		_BattleEventWarningTextEff.SetActive(false);
	}

	public void ShowBlackMask(bool active)
	{
		// The mask object is activated before the null check. Then active true shows procMgr's
		// black cover using this object, and active false hides it.
		_blackMaskRef.SetActive(true);
		
		if (_blackMaskRef != null){
			if (active){
				MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_blackMaskRef, 0.5f, false);
			}else if (active == false){
				MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
			}
		}
	}

	public void HideBlackMask()
	{
		_blackMaskRef.SetActive(false);
	}
	//--------For Rank

	public void ShowRankSettlement(int levelNum, int deadCardNum, int goldNum, int xpNum, int bonusPercent)
	{
		// Reuses the victory panel for rank results, with the evaluation and star icons turned off
		// and a bonus row added.
		_victorySettlement.parentObj.SetActive(true);
		_rankInfo.parentObj.SetActive(true);
		_rankInfo.bonusItem.parentObj.SetActive(true);
		_victorySettlement.evaluation.enabled = false;
		_victorySettlement.levelNum.text = levelNum.ToString();
		_victorySettlement.deadCardNum.text = deadCardNum.ToString();
		_victorySettlement.goldNum.text = goldNum.ToString();
		_victorySettlement.xpNum.text = xpNum.ToString();
		
		for(int i=0; i<_victorySettlement.starIcon.Length; i++)
		{
			_victorySettlement.starIcon[i].enabled = false;
			_victorySettlement.starIconBg[i].enabled = false;
		}
	
		// The shine and bonus colors switch on bonusPercent > 0. A bonus of 0 grays the sprite,
		// percent and text and turns both shines off.
		_victorySettlement.shine1.enabled = bonusPercent > 0;
		_victorySettlement.shine2.enabled = bonusPercent > 0;

		_rankInfo.bonusItem.bonusSprite.transform.localScale = Vector3.one;
		_rankInfo.bonusItem.bonusPercent.transform.localScale = Vector3.one;
		_rankInfo.bonusItem.bonusSprite.color = bonusPercent > 0 ? Color.white : Color.gray;
		_rankInfo.bonusItem.bonusPercent.text = string.Format(DefConst.DefString.AddBonusPercent, bonusPercent);
		// A fixed light tint is used for a positive bonus.
		_rankInfo.bonusItem.bonusPercent.color = bonusPercent > 0 ? new Color(0.99607843f, 0.99607843f, 0.7764706f, 1f): Color.gray;
		_rankInfo.bonusItem.bonusText.color = bonusPercent > 0 ? Color.white : Color.gray;

		// Clears the rank text fields. ShowRankInfo fills them later.
		for(int i=0; i<_rankInfo.infoItem.Length; i++)
		{
			_rankInfo.infoItem[i].title.text = null;
			_rankInfo.infoItem[i].content.text = null;
		}
		_rankInfo.content1.text = null;
		_rankInfo.content2.text = null;
	}
	
	public void HideRankSettlement()
	{
		_victorySettlement.parentObj.SetActive(false);
		_rankInfo.parentObj.SetActive(false);
		_rankInfo.bonusItem.parentObj.SetActive(false);
	}

	/// <summary>
	/// Pages over _settlementData.eventRankCardData with the same slot and index math as
	/// ShowGetCardInfo.
	/// </summary>
	public void ShowRankGetCardInfo(int nowPage = 1)
	{
		int cardInfoIndex = 0;
		
		_getCardInfo.parentObj.SetActive(true);
		
		for(int i=0; i<getCardInfo.iconAmount; i++)
		{
			cardInfoIndex = (nowPage - 1) * _getCardInfo.iconAmount + i;
			
			if(cardInfoIndex < _settlementData.eventRankCardData.Count)
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(true);
				
				_getCardInfo.cardIconInfo[i].iconBg.depth = _getCardInfo.cardIconInfo[i].originalIconBgDepth + 5;
				// 讀取相關資訊
				Main.SetIconUISprite(gDefines.GetAtlasName(_settlementData.eventRankCardData[cardInfoIndex].smallIconID), _getCardInfo.cardIconInfo[i].icon);
				_getCardInfo.cardIconInfo[i].level.text = DefConst.DefString.LV + _settlementData.eventRankCardData[cardInfoIndex].level.ToString();
				_getCardInfo.cardIconInfo[i].rareNum.spriteName = "small_red_num" + _settlementData.eventRankCardData[cardInfoIndex].nowRare.ToString();
				
				// 等級 階級 星星不出現
				_getCardInfo.cardIconInfo[i].level.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareNum.gameObject.SetActive(false);
				_getCardInfo.cardIconInfo[i].rareStar.gameObject.SetActive(false);
			}
			
			else
			{
				_getCardInfo.cardIconInfo[i].parentObj.SetActive(false);
			}
		}
	}
	
	public void HideRankGetCardInfo()
	{
		_getCardInfo.parentObj.SetActive(false);
	}

	/// <summary>
	/// title and content are indexed by infoItem position, so each array needs at least
	/// infoItem.Length entries.
	/// </summary>
	public void ShowRankInfo(string[] title, string[] content, string extraInfo1 = null, string extraInfo2 = null)
	{
		_rankInfo.parentObj.SetActive(true);
		_rankInfo.content1.text = extraInfo1;
		_rankInfo.content2.text = extraInfo2;
		for(int i=0; i<_rankInfo.infoItem.Length; i++)
		{
			_rankInfo.infoItem[i].title.text = title[i];
			_rankInfo.infoItem[i].content.text = content[i];
		}
	}
	
	public void HideRankInfo()
	{
		_rankInfo.parentObj.SetActive(false);
	}

	#endregion

	#region 結算的資料初始化
	// 大結算的資料初始化
	public void InitSettlementData()
	{
		// Replaces every settlement record with a new instance, so data from the previous fight is
		// dropped. The Show methods read _settlementData and _battleEventSettlementData from these
		// objects.
		_settlementDisplay	= new SettlementDisplay();
		_settlementData		= new SettlementJsonData();
		_playerDataBeforePrize	= new PlayerDataRecord();
		_playerDataAfterPrize	= new PlayerDataRecord();
		_fightFriendData		= new FightFriendDataRecord();
		_battleEventSettlementData = new BattleEventSettlementData();
	}


	#endregion

	#region 其他的function


	/// <summary>
	/// Counts challengers that have a card (nCardID not 0) and hp at or below 0. For example, IDs
	/// 12, 0, 7 with hp 0, -3, 5 count 1, because the second entry has no card and the third is
	/// alive.
	/// </summary>
	public int GetChallengersAmound()
	{
		int amount = 0;

		foreach(var data in _Challengers)
		{
			if(data.nCardID != 0 && data.nCurrentHp <= 0)
			{
				amount += 1;
			}
		}

		return amount;
	}

	#endregion

}
