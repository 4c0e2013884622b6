/*
 * Runs a card-picking list screen that works in one of several modes, chosen by the first
 * parameter: picking team members, toggling locks, picking upgrade or skill materials, selling,
 * picking one evolution or skill-learn card, picking a helper, viewing cards, or picking the card
 * that wears a piece of equipment. ReadParamater stores the mode and its inputs, and InitSetting
 * must run after it: InitSetting rebuilds selectCardUID, the counters and the cost totals, then
 * calls RefreshUIData, which filters and reorders _cardList through updateCardList. Icon clicks
 * pass through onClickIcon to OnClickToSelect, which keeps selectCardUID, _selectNum, _coinNum and
 * _xpNum in step with the list window's check marks. onClickOk either writes the result into the
 * arrays the caller passed in, which are shared by reference, or sends a sell or lock request
 * whose network reply finishes the work. selectCardUID together with isFromCardInfo carries a
 * selection across a trip to the card info proc and back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EldaTor;
using UnityEngine;

/// <summary>
/// Owns three child windows and all selection state for one open list screen; each mode reads only
/// its own param_ fields.
/// </summary>
public class ProcCheckList : ProcBase {

	/// <summary>
	/// Card grid; it holds the per-icon check state that getCheckCard and getCheckIconState read
	/// back.
	/// </summary>
	private CheckListWnd _CheckListWnd;
	/// <summary>
	/// Bottom bar that shows _selectNum, _selectMax, _xpNum and _coinNum after every change.
	/// </summary>
	private BottomWnd _BottomWnd;
	/// <summary>
	/// Sort panel; its sortType is cast to PCManager.CardListOrderType whenever the card list is
	/// reloaded.
	/// </summary>
	private CheckListSortWnd _CheckListSortWnd;

	/// <summary>
	/// Mode that every switch in this class branches on; ReadParamater sets it from tmpParList[0].
	/// </summary>
	public DefConst.CheckListOpenType _openType;
	/// <summary>
	/// Decides what OnClickCardIcon does. ReadParamater resets it to CARDINFO, and only VIEW_CARD
	/// mode can override it from tmpParList[1]; the two message-box callbacks also switch it.
	/// </summary>
	public DefConst.CardInfoOpenWndType _SelectFunction;
	/// <summary>
	/// Equipment being assigned in SELECT_EQUIPMENT mode; onClickSelectEquipmentCard puts it on the
	/// clicked card.
	/// </summary>
	public Equipment selectEquipment = null;
	

	/// <summary>
	/// Count as of the previous click. OnClickToSelect uses it to tell when the count drops from
	/// the cap, so icons are relit only once.
	/// </summary>
	public int _lastSelectNum = 0;
	/// <summary>
	/// Number of selected cards shown in the bottom bar, clamped to the range 0.._selectMax in
	/// OnClickToSelect.
	/// </summary>
	public int _selectNum;
	/// <summary>
	/// Per-mode cap: 5 team members, 6 materials, 1 for evolution, skill learn and helper,
	/// otherwise the card count.
	/// </summary>
	public int _selectMax;
	/// <summary>
	/// Float because the skill-upgrade mode sums success rates here instead of experience points.
	/// </summary>
	public float _xpNum;
	/// <summary>
	/// Coin cost of the selection, or the expected income in sell mode.
	/// </summary>
	public int _coinNum;
	/// <summary>
	/// True once _selectNum reaches _selectMax; after that onClickIcon only lets through icons that
	/// are already checked, so the selection can shrink but not grow.
	/// </summary>
	public bool isSelectMax;
	/// <summary>
	/// When true, the InitSetting branches keep selectCardUID as it stands instead of reloading it
	/// from the caller's params; most branches, onClickBack and onClickOk set it back to false.
	/// </summary>
	public bool isFromCardInfo;
	/// <summary>
	/// Icon remembered from onClickIcon so the pop-up callbacks can act on it after the user
	/// answers.
	/// </summary>
	private int _clickIconUID;
	private GameObject _clickIconObj;
	
	/// <summary>
	/// Caller's grid of card UIDs indexed [team, slot], with six slots per row. Values above 0 are
	/// members; onClickOK_SelectTeamMember writes the new team into this same array.
	/// </summary>
	private int[,] param_TeamData;
	/// <summary>
	/// Row of param_TeamData being edited; -1 until ReadParamater sets it in team mode.
	/// </summary>
	private int param_NowTeamID = -1;
	public int param_NowPage = -1;
	/// <summary>
	/// Cards the list shows. It is reloaded from pcMgr, then filtered and reordered in place by
	/// updateCardList. OpenCardInfo narrows it to one card when _SelectFunction is not CARDINFO,
	/// and passes it on to the card info proc.
	/// </summary>
	public List<PC> _cardList = new List<PC>();
	/// <summary>
	/// Card from the last OnClickCardIcon; checkCardUpgradeEnable and the message-box callbacks
	/// read it.
	/// </summary>
	private PC showData;
	/// <summary>
	/// Main card for both upgrade-material modes; InitSetting copies it into _mainCardUID.
	/// </summary>
	private uint param_UpgradeCardUID;
	/// <summary>
	/// Row 0 holds six material UIDs, with 0 meaning an empty slot; the OK handlers for upgrade and
	/// skill-upgrade materials write back into it.
	/// </summary>
	private int[,] param_MaterialData;
	/// <summary>
	/// Evolution main card; updateCardList keeps only cards with the same CardID and nowRare as
	/// this one.
	/// </summary>
	public PC param_EvoluctionMainCard;
	/// <summary>
	/// Single evolution material slot at [0,0]; 0 means none is chosen.
	/// </summary>
	public int[,] param_EvoluctionMaterial;
	/// <summary>
	/// Skill-learn main card, which is excluded from its own material list.
	/// </summary>
	public PC param_SkillLearnMainCard;
	/// <summary>
	/// Single skill-learn material slot at [0,0]; 0 means none is chosen.
	/// </summary>
	public int[,] param_SkillLearnMaterial;
	/// <summary>
	/// Current helper; it is preselected and moved to the front of the list.
	/// </summary>
	public PC param_HelperPC;
	public int param__TeamPosition;
	/// <summary>
	/// Card that receives selectEquipment, set in onClickSelectEquipmentCard.
	/// </summary>
	public PC param_EquipMainCard;

	/// <summary>
	/// Card that onClickIcon refuses to select, except in helper mode; 0 in modes that have no main
	/// card.
	/// </summary>
	public uint _mainCardUID;
	
	/// <summary>
	/// Selected card UIDs, stored as int and cast to and from the uint UIDs at each use. It merges
	/// with the window's check marks on OK and survives a visit to the card info proc.
	/// </summary>
	public List<int> selectCardUID = new List<int>();
	/// <summary>
	/// Copy of the selection as InitSetting loaded it from the caller's params.
	/// </summary>
	public List<int> selectCardUIDTemp = new List<int>();
	/// <summary>
	/// onClickIcon refuses any UID in this list or in useCardUIDS; InitSetting clears both only
	/// when sell mode starts fresh.
	/// </summary>
	public List<uint> lockCardUIDS = new List<uint>();
	public List<uint> useCardUIDS = new List<uint>();
	
	/// <summary>
	/// Number of pending transition callbacks; the finish methods report to procMgr only when it
	/// reaches 0.
	/// </summary>
	private int transformSceneCounter = 0;

	public ProcCheckList() {

	}
	
	/// <summary>
	/// Creates the three windows and registers them under fixed names; bEnableAddWnd is true only
	/// while the AddWnd calls run.
	/// </summary>
	protected override void V_Proc_Create() {
		bEnableAddWnd = true;
		_CheckListWnd = new CheckListWnd( this );
		AddWnd( "CheckListWnd", _CheckListWnd );
		_BottomWnd = new BottomWnd( this );
		AddWnd( "CheckBottomWnd", _BottomWnd );
		_CheckListSortWnd = new CheckListSortWnd( this );
		AddWnd("CheckListSortWnd",_CheckListSortWnd);

		bEnableAddWnd = false;
	}

	/// <summary>
	/// Shows and then hides the sort window at once, so it has gone through its show path and is
	/// hidden before first use.
	/// </summary>
	protected override void V_Create_End()
    {
        _CheckListSortWnd.ShowCardSort();
        _CheckListSortWnd.HideCardSort();
    }
    

	/// <summary>
	/// Reads the mode from entry 0 and that mode's inputs from entries 1 and 2. The casts unbox, so
	/// each entry must hold exactly the expected type (for example a uint for the upgrade card
	/// UID), otherwise InvalidCastException is thrown.
	/// </summary>
	public override void ReadParamater(ArrayList tmpParList) {
		_openType = (DefConst.CheckListOpenType)tmpParList[ 0 ];
		// Plain card info is the default click action for every mode.
		_SelectFunction = DefConst.CardInfoOpenWndType.CARDINFO ;
		switch (_openType) {
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
			param_TeamData = (int[,])tmpParList[ 1 ];
			param_NowTeamID = (int)tmpParList[ 2 ];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
			param_UpgradeCardUID = (uint)tmpParList[ 1 ];
			param_MaterialData = (int[,])tmpParList[ 2 ];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
			param_UpgradeCardUID = (uint)tmpParList[ 1 ];
			param_MaterialData = (int[,])tmpParList[ 2 ];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
			param_EvoluctionMainCard = (PC)tmpParList[1];
			param_EvoluctionMaterial = (int[,])tmpParList[2];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
			param_SkillLearnMainCard = (PC)tmpParList[1];
			param_SkillLearnMaterial = (int[,])tmpParList[2];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			param_HelperPC = (PC)tmpParList[1];
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD :
			// The second entry is optional in view mode; without it the click action stays
			// CARDINFO.
			if (tmpParList.Count > 1) {
				_SelectFunction = ((DefConst.CardInfoOpenWndType)tmpParList[1]); 
			}
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT :
			selectEquipment = (Equipment)tmpParList[1];
			break;
		default:
			break;
		}
		
	}
	
	//==========
	// 普通方式初始化/重置 流程
	//==========
	public override void InitSetting() {
		Main.Instance.backgroundMgr.ShowByProcID();
		// The sort window is initialised for the mode before its sortType is read on the next
		// lines.
		_CheckListSortWnd.initSetting(_openType);
		
		PCManager.CardListOrderType sortBy = (PCManager.CardListOrderType)(_CheckListSortWnd.sortType);
		_cardList = PlayerData.instance.pcMgr.getCardListByOrder(sortBy);
		// Cleared here so a mode without a main card does not keep the one from a previous
		// opening.
		_mainCardUID = 0;
		_CheckListWnd.OnOpenCardInfo = false;
		_CheckListWnd.initTransformSceneIn();
		
		switch (_openType) {
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
			int count1 = 0;
			// Returning from card info: keep the selection saved by ChangeRecordData and only
			// count it.
			if (isFromCardInfo) {
				count1 = selectCardUID.Count;
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				// Scans all six slots of the team row; 0 and -1 are not card UIDs and are skipped.
				for (int i = 0; i < 6; i++) {
					if (param_TeamData[param_NowTeamID, i] > 0) {
						count1++;
						selectCardUID.Add(param_TeamData[param_NowTeamID, i]);
					}
				}
				selectCardUIDTemp.AddRange(selectCardUID);
			}
			
			// The cap is 5 although a row has 6 slots; a row with 6 members loaded still shows 5.
			_selectMax = 5;
			int showCount1 = (count1 >= _selectMax ? _selectMax : count1);
			_selectNum = showCount1;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = 0;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
			// In lock mode every card can be checked, and the check marks start as the cards that
			// are locked now.
			int count7 = _cardList.Count;
			if (isFromCardInfo) {
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				foreach (PC card in _cardList) {
					if (card.isLock) {
						selectCardUID.Add((int)card.UID);
					}
				}
				selectCardUIDTemp.AddRange(selectCardUID);
			}
			
			_selectMax = count7;
			int showCount7 = selectCardUID.Count;
			_selectNum = showCount7;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = 0;
			break;
		// Upgrade-material mode: each material adds a coin cost that depends only on the main
		// card, plus experience that depends on the material itself.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
			int count2 = 0;
			int plusXp2 = 0;
			int plusCoin2 = 0;
			_mainCardUID = param_UpgradeCardUID;
			PC mainCard = PlayerData.instance.pcMgr.GetPC(param_UpgradeCardUID);
			if (isFromCardInfo) {
				foreach (int cardUID in selectCardUID) {
					if (cardUID > 0) {
						count2++;
						// Example: a main card with nowRare 2 and level 10 costs 2*300 + 10*100 =
						// 1600 coins per material.
						plusCoin2 += (mainCard.nowRare * 300 + mainCard.level * 100) * ( 1);
						PC card = PlayerData.instance.pcMgr.GetPC((uint)cardUID);
						// Example: a level 5 material with nowRare 3 gives 5*100*3 + 3^3*10 = 1500
						// + 270 experience, plus its design-table baseExp.
						plusXp2 += card.level * 100 * card.nowRare + Convert.ToInt32(Math.Pow(card.nowRare, 3) * 10) + DesignTableMgr.Instance.GetCardData(card.CardID).baseExp;
					}
				}
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				// Fresh entry: every nonzero slot of row 0 becomes a preselected material, with
				// its cost and experience added.
				for (int i = 0; i < 6; i++) {
					if (param_MaterialData[0,i] > 0) {
						count2++;
						selectCardUID.Add(param_MaterialData[0,i]);
						plusCoin2 += (mainCard.nowRare * 300 + mainCard.level * 100) * ( 1);
						PC card = PlayerData.instance.pcMgr.GetPC((uint)param_MaterialData[0,i]);
						plusXp2 += card.level * 100 * card.nowRare + Convert.ToInt32(Math.Pow(card.nowRare, 3) * 10) + DesignTableMgr.Instance.GetCardData(card.CardID).baseExp;
					}
				}
				selectCardUIDTemp.AddRange(selectCardUID);
			}
			
			// Six material slots; a count above 6 is clamped for display.
			_selectMax = 6;
			int showCount2 = (count2 >= _selectMax ? _selectMax : count2);
			_selectNum = showCount2;
			_lastSelectNum = _selectNum;
			_xpNum = plusXp2;
			_coinNum = plusCoin2;
			break;
		// Sell mode: the cap is the number of cards that are neither locked nor in use.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
			int count3 = 0;
			int showCount3 = 0;
			int plusCoin3 = 0;
			
			count3 = _cardList.Count;
			foreach (PC card in _cardList) {
				if (card.isLock || card.isInUse) {
					count3--;
				}
			}
			if (isFromCardInfo) {
				showCount3 = selectCardUID.Count;
				isFromCardInfo = false;
				for (int i = 0; i < selectCardUID.Count; i++) {
					PC sellCard = PlayerData.instance.pcMgr.GetPC((uint)selectCardUID[i]);
					// Example: a level 10 card with nowRare 2 sells for (2+50) * (2+1)^2 * 10 =
					// 4680 plus its baseSellPrice.
					plusCoin3 += (sellCard.nowRare + 50) * Convert.ToInt32(Math.Pow((sellCard.nowRare + 1), 2)) * sellCard.level + sellCard.baseSellPrice;
				}
			} else {
				// A fresh sell screen starts with nothing selected and also empties the
				// forbidden-UID lists read by onClickIcon.
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				lockCardUIDS.Clear();
				useCardUIDS.Clear();
				showCount3 = 0;
			}
			
			_selectMax = count3;
			_selectNum = showCount3;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = plusCoin3;
			break;
		// Skill-upgrade mode: materials count only when the main card exists, and _xpNum here is a
		// summed success rate, not experience.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
			int count4 = 0;
			float plusXp4 = 0;
			int plusCoin4 = 0;
			_mainCardUID = param_UpgradeCardUID;
			PC mainCard4 = PlayerData.instance.pcMgr.GetPC(_mainCardUID);
			if (isFromCardInfo) {
				foreach (int cardUID in selectCardUID) {
					if (cardUID > 0 && mainCard4!= null) {
						count4++;
						// Example: a main card with skillLevel02 3 costs 3^2*1000 = 9000 coins per
						// material.
						plusCoin4 += Convert.ToInt32(Math.Pow(mainCard4.skillLevel02, 2)) * 1000 * ( 1);
						PC card = PlayerData.instance.pcMgr.GetPC((uint)cardUID);
						if (card != null) {
							// GetSuccessRate receives the main card's skill level and the
							// material's skill level.
							plusXp4 += DefConst.GetSuccessRate(mainCard4.skillLevel02, card.skillLevel02);
						}
					}
				}
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				for (int i = 0; i < 6; i++) {
					if (param_MaterialData[0,i] > 0  && mainCard4!= null) {
						count4++;
						selectCardUID.Add(param_MaterialData[0,i]);
						plusCoin4 += Convert.ToInt32(Math.Pow(mainCard4.skillLevel02, 2)) * 1000 * ( 1);
						PC card = PlayerData.instance.pcMgr.GetPC((uint)param_MaterialData[0,i]);
						if (card != null) {
							plusXp4 += DefConst.GetSuccessRate(mainCard4.skillLevel02, card.skillLevel02);
						}
					}
				}
				selectCardUIDTemp.AddRange(selectCardUID);
			}
			
			_selectMax = 6;
			int showCount4 = count4 >= _selectMax ? _selectMax : count4;
			_selectNum = showCount4;
			_lastSelectNum = _selectNum;
			_xpNum = plusXp4;
			_coinNum = plusCoin4;
			break;
		// View mode selects nothing; the cap is simply the list size.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD:
			int count5 = _cardList.Count;
			_selectMax = count5;
			_selectNum = 0;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = 0;
			break;
		// Evolution takes one material; the cost depends only on the main card.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
			_mainCardUID = param_EvoluctionMainCard.UID;
			int plusCoin8 = 0;
			if (isFromCardInfo) {
				isFromCardInfo = false;
				if (selectCardUID.Count != 0) {
					// Example: nowRare 3 with a level limit of 40 costs 3^2*40*50 = 18000 coins.
					plusCoin8 = Convert.ToInt32(Math.Pow(param_EvoluctionMainCard.nowRare, 2)) * param_EvoluctionMainCard.GetCardLevelLimit() * 50;
				}
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				if (param_EvoluctionMaterial[0,0] > 0) {
					selectCardUID.Add(param_EvoluctionMaterial[0,0] );
					plusCoin8 = Convert.ToInt32(Math.Pow(param_EvoluctionMainCard.nowRare, 2)) * param_EvoluctionMainCard.GetCardLevelLimit() * 50;
				}
			}
			
			_selectMax = 1;
			int showCount8 = selectCardUID.Count;
			_selectNum = showCount8;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = plusCoin8;
			break;
		// Skill learn takes one material, and the cost comes from that material's skill level.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
			_mainCardUID = param_SkillLearnMainCard.UID;
			int plusCoin9 = 0;
			if (isFromCardInfo) {
				isFromCardInfo = false;
				if (selectCardUID.Count != 0) {
					PC card = PlayerData.instance.pcMgr.GetPC((uint)selectCardUID[0]);
					// Example: a material with skillLevel02 2 costs 2^3*1000 = 8000 coins.
					plusCoin9 = Convert.ToInt32(Math.Pow(card.skillLevel02, 3)) * 1000;
				}
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				if (param_SkillLearnMaterial[0,0] > 0) {
					PC card = PlayerData.instance.pcMgr.GetPC((uint)param_SkillLearnMaterial[0,0]);
					selectCardUID.Add(param_SkillLearnMaterial[0,0] );
					plusCoin9 = Convert.ToInt32(Math.Pow(card.skillLevel02, 3)) * 1000;
				}
			}
			
			_selectMax = 1;
			int showCount9 = selectCardUID.Count;
			_selectNum = showCount9;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = plusCoin9;
			break;
		// The current helper is both the main card and the preselected card, so the selection
		// starts at 1 of 1.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			_mainCardUID = param_HelperPC.UID;
			if (isFromCardInfo) {
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
				selectCardUID.Add((int)_mainCardUID);
			}
			
			_selectMax = 1;
			int showCount10 = selectCardUID.Count;
			_selectNum = showCount10;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = 0;
			break;
		// Equipment mode keeps no preselection; the click goes to onClickSelectEquipmentCard
		// instead.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:
			int count11 = _cardList.Count;
			if (isFromCardInfo) {
				isFromCardInfo = false;
			} else {
				selectCardUID.Clear();
				selectCardUIDTemp.Clear();
			}
			
			_selectMax = count11;
			int showCount11 = selectCardUID.Count;
			_selectNum = showCount11;
			_lastSelectNum = _selectNum;
			_xpNum = 0;
			_coinNum = 0;
			break;
		default:
			break;
		}
		// Pushes the new counters to the windows and applies the mode's filter to _cardList.
		RefreshUIData();
	}

	/// <summary>
	/// Filters and reorders _cardList in place for a mode. Within each kept group the incoming sort
	/// order is preserved, and free cards come first, then in-use cards, then locked cards.
	/// </summary>
	public void updateCardList(DefConst.CheckListOpenType openType) {
		List<PC> workList = new List<PC>();
		switch (openType) {
		// Evolution keeps only other copies with the same CardID and nowRare; if the main card is
		// null, the list is left unchanged.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
		{
			List<PC> workListInUse = new List<PC>();
			List<PC> workListLock = new List<PC>();
			if (param_EvoluctionMainCard != null) {
				for (int i = 0; i < _cardList.Count; i++) {
					if (param_EvoluctionMainCard.CardID == _cardList[i].CardID 
					    && _cardList [i].UID != param_EvoluctionMainCard.UID 
					    && param_EvoluctionMainCard.nowRare == _cardList[i].nowRare) {
						if (_cardList [i].isInUse) {
							workListInUse.Add (_cardList [i]);
						} else if (_cardList [i].isLock) {
							workListLock.Add (_cardList [i]);
						} else {
							workList.Add (_cardList [i]);
						}
					}
				}
				_cardList.Clear();
				_cardList.AddRange(workList);
				_cardList.AddRange(workListInUse);
				_cardList.AddRange(workListLock);
			}
		}
			break;
		// Upgrade materials: every card stays except the main card, which is removed by reference
		// after grouping.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
		{
			List<PC> workListInUse = new List<PC>();
			List<PC> workListLock = new List<PC>();
			PC mainCard = PlayerData.instance.pcMgr.GetPC(param_UpgradeCardUID);
			//排列順序 可升星素材->使用中素材->上鎖素材
			for (int i = 0; i < _cardList.Count; i ++) {
				if (_cardList[i].isInUse) {
					workListInUse.Add(_cardList[i]);
				} else if (_cardList[i].isLock) {
					workListLock.Add(_cardList[i]);
				} else {
					workList.Add(_cardList[i]);
				}
			}
			
			_cardList.Clear();
			_cardList.AddRange(workList);
			_cardList.AddRange(workListInUse);
			_cardList.AddRange(workListLock);
			
			//選擇非主卡的素材時 因為主卡在 第一張卡位 會遮蓋到 第二張卡 所以要 永久移除主卡選項
			_cardList.Remove(mainCard);
		}
			break;
		// Skill learn keeps cards whose skill02 is above 0, excluding the main card.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
		{
			List<PC> workListInUse = new List<PC>();
			List<PC> workListLock = new List<PC>();
			if (param_SkillLearnMainCard != null) {
				for (int i = 0; i < _cardList.Count; i ++) {
					if (_cardList[i].skill02 > 0 && _cardList[i].UID != param_SkillLearnMainCard.UID) {
						if (_cardList[i].isInUse) {
							workListInUse.Add(_cardList[i]);
						} else if (_cardList[i].isLock) {
							workListLock.Add(_cardList[i]);
						} else {
							workList.Add(_cardList[i]);
						}
					}
				}
				_cardList.Clear();
				_cardList.AddRange(workList);
				_cardList.AddRange(workListInUse);
				_cardList.AddRange(workListLock);
			}
		}
			break;
		// Helper mode only moves the current helper to index 0, inserting param_HelperPC itself in
		// place of the list's entry.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			if (param_HelperPC != null) {
				for (int i = 0; i < _cardList.Count; i++) {
					if (_cardList[i].UID == param_HelperPC.UID) {
						_cardList.Remove(_cardList[i]);
						_cardList.Insert(0, param_HelperPC);
						break;
					}
				}
			}
			break;
		// Skill upgrade keeps only cards that share the main card's skill02. If the main card is
		// not found, nothing passes the test and the list ends up empty.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
		{
			List<PC> workListInUse = new List<PC>();
			List<PC> workListLock = new List<PC>();
			PC mainCard = PlayerData.instance.pcMgr.GetPC(_mainCardUID);
			foreach (PC card in _cardList) {
				if (mainCard != null && card.skill02 == mainCard.skill02) {
					if (card.isInUse) {
						workListInUse.Add(card);
					} else if (card.isLock) {
						workListLock.Add(card);
					} else {
						workList.Add(card);
					}
				}
			}
			
			_cardList.Clear();
			_cardList.AddRange(workList);
			_cardList.AddRange(workListInUse);
			_cardList.AddRange(workListLock);
			_cardList.Remove(mainCard);
		}
			break;
		// Selected team members are moved to the front in selection order, followed by the rest in
		// sorted order.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
			for (int i = 0; i < selectCardUID.Count; i++) {
				PC card = PlayerData.instance.pcMgr.GetPC((uint)selectCardUID[i]);
				workList.Add(card);
				_cardList.Remove(card);
			}
			workList.AddRange(_cardList);
			_cardList.Clear();
			_cardList.AddRange(workList);
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
		{
			List<PC> workListInUse = new List<PC>();
			List<PC> workListLock = new List<PC>();
			for (int i = 0; i < _cardList.Count; i ++) {
				if (_cardList[i].isInUse) {
					workListInUse.Add(_cardList[i]);
				} else if (_cardList[i].isLock) {
					workListLock.Add(_cardList[i]);
				} else {
					workList.Add(_cardList[i]);
				}
			}
			_cardList.Clear();
			_cardList.AddRange(workList);
			_cardList.AddRange(workListInUse);
			_cardList.AddRange(workListLock);
		}
			break;
		// Lock and equipment modes show the sorted list unchanged.
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Hides the main buttons, except in view and equipment modes, which instead hide the bottom
	/// bar because they have no OK step.
	/// </summary>
	public override void Show() {
		MainBaseBehaviour.procMgr.HideMainButton();
		_CheckListWnd.visible = true;
		_BottomWnd.visible = true;
		
		if (_openType == DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD ||
		    _openType == DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_EQUIPMENT) {
			MainBaseBehaviour.procMgr.ShowMainButton();
			_BottomWnd.visible = false;
		}
		
		// Existing observer links are destroyed first, then the sell, lock and equip replies are
		// attached; Hide destroys them again.
		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_SELL_CARD_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOCK_CARD_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY).observer);
	}

	public override void Hide() {
		MainBaseBehaviour.procMgr.ShowMainButton();
		_CheckListWnd.visible = false;
		_BottomWnd.visible = false;
		ObserverLinker_Destroy();
	}

	protected override void V_Proc_Destroy() {

	}

	/// <summary>
	/// Routes network replies. The sell reply carries the gold amount in args[0], and the equip
	/// reply simply closes this proc.
	/// </summary>
	protected override void V_onNetReplySubjectNotify(
		UjSubject suject, eSubjectKind notifyKind, ArrayList args) {
		switch (notifyKind) {

		case eSubjectKind.ON_SELL_CARD_REPLY:
		{
			int soldMoney = ((int)args[0]);
			AudioMgr.Instance.Play2DSound( "a2d_sn1008" );
					
			CB_GetSellReply( soldMoney );
			break;
		}
		case eSubjectKind.ON_LOCK_CARD_REPLY:
		{
			CB_GetLockReply();
			break;
		}
		case eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY:
		{
			MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
			break;
		}
		default:break;
		}
	}

	#region refresh UI Data
	/// <summary>
	/// The windows are refreshed before updateCardList, and setPage runs after it, so the pages are
	/// built from the filtered _cardList.
	/// </summary>
	public void RefreshUIData() {
		_CheckListWnd.RefreshUIData(_openType);
		_BottomWnd.RefreshUIData(_openType, _selectNum, _selectMax, _xpNum, _coinNum);
		
		updateCardList(_openType);
		_CheckListWnd.setPage();
		_BottomWnd.setPage();
	}
	#endregion

	#region event of btn
	/// <summary>
	/// Leaves without touching the caller's arrays, so the caller keeps its previous team or
	/// materials.
	/// </summary>
	public void onClickBack() {
		selectCardUID.Clear();
		isFromCardInfo = false;
		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}

	/// <summary>
	/// Handles an icon according to _SelectFunction. Every branch except plain info first requires
	/// checkCardUpgradeEnable, then checks mode-specific limits before opening card info. Any other
	/// _SelectFunction value does nothing.
	/// </summary>
	public void OnClickCardIcon(PC selectPCData) {
		showData = selectPCData;
		bool isEnable = false;
		
        switch (_SelectFunction)
        {
            case DefConst.CardInfoOpenWndType.CARDINFO:
            OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
                break;
            case DefConst.CardInfoOpenWndType.CARDUPGRADE:
                isEnable = checkCardUpgradeEnable();
                if (isEnable)
                {
                    // A card at its level cap gets a Yes/No prompt; Yes switches to evolution in
                    // AfterClickCardUpgrade.
                    if (showData.level >= showData.levelMax)
                    {
                        string[] _btnStrAry1 = { DefConst.DefString.Yes, DefConst.DefString.Not };
                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.Msg_ReachLevelLimit, _btnStrAry1, AfterClickCardUpgrade, null);
                        return;
                    }
                    OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
                }
                else
                {
                    string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                    string b = DefConst.DefString.CardNotUpgrade;
                    MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                    return;
                }
                break;
            case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
                isEnable = checkCardUpgradeEnable();
                if (isEnable)
                {
                    // Evolution is refused once nowRare reaches the player's rarityMax.
                    if (showData.nowRare >= PlayerData.instance.rarityMax)
                    {
                        string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                        string b = DefConst.DefString.CardRarityFull;
                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                        return;
                    }
                    OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
                }
                else if (!isEnable)
                {
                    string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                    string b = DefConst.DefString.CardNotEvoluction;
                    MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                    return;
                }
                break;
            case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
                isEnable = checkCardUpgradeEnable();
                if (isEnable)
                {
                    OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
                }
                else
                {
                    string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                    string b = DefConst.DefString.CardNotSkillLearn;
                    MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                    return;
                }
                break;
            case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
                isEnable = checkCardUpgradeEnable();
                if (isEnable)
                {
                    // A card without a special skill gets a Yes/No prompt; Yes switches to skill
                    // learn in AfterClickSkillUpgrade.
                    if (showData.skill02 == 0)
                    {
                        string[] _btnStrAry1 = { DefConst.DefString.Yes, DefConst.DefString.Not };
                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.CardNoSpecialSkill, _btnStrAry1, AfterClickSkillUpgrade, null);
                        return;
                    }
                    // The skill level is capped by the same rarityMax value.
                    if (showData.skillLevel02 >= PlayerData.instance.rarityMax)
                    {
                        string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                        string b = DefConst.DefString.CardSkillLevelFull;
                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                        return;
                    }
                    OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
                }
                else
                {
                    string[] _btnStrAry1 = { DefConst.DefString.Confirm };
                    string b = DefConst.DefString.CardNotSkillEvoluction;
                    MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, b, _btnStrAry1, null, null);
                    return;
                }
                break;
        }
	}

	/// <summary>
	/// BTN1 is the Yes button of the prompt; it switches the action to skill learn and opens card
	/// info for showData.
	/// </summary>
	private void AfterClickSkillUpgrade(DefConst.MsgBoxBtnID index) {
		switch (index) {
		case DefConst.MsgBoxBtnID.BTN1:
			_SelectFunction = DefConst.CardInfoOpenWndType.CARDSKILLLEARN;
			OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			Debug.LogError("Click MsgBox Btn Error , No this Btn Index");
			break;
		}
	}

	/// <summary>
	/// BTN1 is Yes; it switches the action to evolution and opens card info for showData.
	/// </summary>
	private void AfterClickCardUpgrade(DefConst.MsgBoxBtnID index) {
		switch (index) {
		case DefConst.MsgBoxBtnID.BTN1:
			_SelectFunction = DefConst.CardInfoOpenWndType.CARDEVOLUCTION;
			OpenCardInfo(showData, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardInfo);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			Debug.LogError("Click MsgBox Btn Error , No this Btn Index");
			break;
		}
	}
	
	/// <summary>
	/// True only when showData has a nonzero UID and its design-table formulaId is nonzero; all
	/// four upgrade-type actions use this same test.
	/// </summary>
	private bool checkCardUpgradeEnable() {
		if (showData.UID != 0) {
			int materialID =  DesignTableMgr.Instance.GetCardData(showData.CardID).formulaId;
			if (materialID == 0) {//判定無可用材料
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Only opens the sort panel; SetCardSort applies the chosen order.
	/// </summary>
	public void onClickSort() {
		OpenCardSort();
	}

	/// <summary>
	/// Dispatches OK by mode; view and equipment modes have no OK action here.
	/// </summary>
	public void onClickOk() {
        isFromCardInfo=false;
		switch (_openType) {
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
			onClickOK_SelectTeamMember();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
			onClickOK_Lock();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
			onClickOK_SelectCardUpgradeMaterial();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
			onClickOK_SellCard();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
			onClickOK_SelectSkillUpgradeMaterial();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			onClickSelectHelperMember();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
			onClickSelectEvoluctionCard();
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
			onClickSelectSkillLearnCard();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Merges the window's check marks with selectCardUID, without duplicates, and rewrites the
	/// team row. An empty choice shows a message and stays; going over the cap is only logged.
	/// </summary>
	private void onClickOK_SelectTeamMember() {
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }
		
		if (checkCard.Count <= 0) {
			MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.AtLeastOneTeamMember, null, null, null, 2);
			return;
		}	
		if (checkCard.Count > _selectMax){
			Debug.LogError("選隊員最多只能選５張！目前選了" + checkCard.Count + "張");
		}
		// A slot still true may receive a new card. The first slot holding -1 is marked as taken,
		// so it is neither filled nor reset to 0 below.
		bool[] unUseStringIdx = new bool[6] { true, true,true,true,true,true };
		for (int i = 0; i < unUseStringIdx.Length; i++) {
			if (param_TeamData[param_NowTeamID,i] == -1){
				unUseStringIdx[i] = false;
				break; 
			}
		}
		int uid;
		// Each checked card that already sits in a slot keeps that slot and leaves checkCard.
		// Setting i to -1 makes the i++ restart the scan at 0 over the shortened list.
		for (int i = 0; i < checkCard.Count; ) {
			uid = checkCard[i];
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (uid == param_TeamData[param_NowTeamID,j]){
					unUseStringIdx[j] = false;
					checkCard.Remove(uid);
					i = -1;
					break; 
				}
			}
			i++;

        }

		// The remaining cards are new members and fill the free slots left to right; any cards
		// beyond the free slots are dropped.
		for (int i = 0; i < checkCard.Count; i++) {
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (unUseStringIdx[j] == false){
					continue;
				} else {
					unUseStringIdx[j] = false;
					param_TeamData[param_NowTeamID,j] = checkCard[i];
					break; 
				}
			}
		}
		
		// Free slots that got no card are emptied. Example: row [11,22,0,0,0,-1] with checked
		// {22,33} keeps 22 in slot 1 and -1 in slot 5, puts 33 in slot 0 and sets slots 2 to 4 to
		// 0, giving [33,22,0,0,0,-1].
		for (int i = 0; i < unUseStringIdx.Length; i++) {
			if (unUseStringIdx[i] == true){
				param_TeamData[param_NowTeamID,i] = 0; 
			}
		}

		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// Same slot algorithm as for team members, applied to row 0 of param_MaterialData, with no
	/// reserved slot and no check for an empty choice.
	/// </summary>
	private void onClickOK_SelectCardUpgradeMaterial() {
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }
		
		if (checkCard.Count > _selectMax){
			Debug.LogError("選素材最多只能選６張！目前選了" + checkCard.Count + "張");
		}

		bool[] unUseStringIdx = new bool[6] { true, true,true,true,true,true };
		int uid;
		for (int i = 0; i < checkCard.Count; ) {
			uid = checkCard[i];
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (uid == param_MaterialData[0,j]){
					unUseStringIdx[j] = false;
					checkCard.Remove(uid);
					i = -1;
					break; 
				}
			}
			i++;
        }
		
		for (int i = 0; i < checkCard.Count; i++) {
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (unUseStringIdx[j] == false){
					continue;
				} else {
					unUseStringIdx[j] = false;
					param_MaterialData[0,j] = checkCard[i];
					break; 
				}
			}
		}
		
		for (int i = 0; i < unUseStringIdx.Length; i++) {
			if (unUseStringIdx[i] == true){
				param_MaterialData[0,i] = 0; 
			}
		}
		
		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// Builds a confirmation message with the count and _coinNum, and adds a warning if any chosen
	/// card has nowRare of 3 or more. The sale request is sent only from CB_AfterAskSell.
	/// </summary>
	private void onClickOK_SellCard() {
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }

		if (checkCard.Count == 0) {
			MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.defaultStr0470, null, null, null, 2);
			return;
		}

		int dangerRare = 3;
		bool hasDangerRareToSell = false;
		foreach (int cardUID in checkCard) {
			int thisRare = PlayerData.instance.pcMgr.GetPC((uint)cardUID).nowRare;
			if (thisRare >= dangerRare) {
				hasDangerRareToSell = true;
				break;
			}
		}
		string msg = string.Empty;
		msg += string.Format(DefConst.DefString.SoldTotalOfAmount, checkCard.Count);
		msg += "\n";
		msg += string.Format(DefConst.DefString.CanGetGoldOfAmount, _coinNum);
		if (hasDangerRareToSell) {
			msg += "\n";
			msg += string.Format(DefConst.DefString.AskCheckRareToSell, dangerRare);
		}
		MainBaseBehaviour.procMgr.ShowMsgBox(null, msg,
		                                     new string[] {DefConst.DefString.Confirm, DefConst.DefString.Cancel},
		                                     CB_AfterAskSell, null);
	}
	
	/// <summary>
	/// Same slot rewrite as for upgrade materials, but it uses only the window's check marks,
	/// without merging selectCardUID.
	/// </summary>
	private void onClickOK_SelectSkillUpgradeMaterial() {
		List<int> checkCard = _CheckListWnd.getCheckCard();

		if (checkCard.Count > _selectMax){
			Debug.LogError("選素材最多只能選６張！目前選了" + checkCard.Count + "張");
		}
		
		bool[] unUseStringIdx = new bool[6] { true, true,true,true,true,true };
		int uid;
		for (int i = 0; i < checkCard.Count; ) {
			uid = checkCard[i];
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (uid == param_MaterialData[0,j]){
					unUseStringIdx[j] = false;
					checkCard.Remove(uid);
					i = -1;
					break; 
				}
			}
			i++;
        }
		
		for (int i = 0; i < checkCard.Count; i++) {
			for (int j = 0; j < unUseStringIdx.Length; j++) {
				if (unUseStringIdx[j] == false){
					continue;
				} else {
					unUseStringIdx[j] = false;
					param_MaterialData[0,j] = checkCard[i];
					break; 
				}
			}
		}
		
		for (int i = 0; i < unUseStringIdx.Length; i++) {
			if (unUseStringIdx[i] == true){
				param_MaterialData[0,i] = 0; 
			}
		}
		
		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// The merged set is the set of cards that should end up locked. Every owned card is compared
	/// with it, and only the differences are sent to the server.
	/// </summary>
	private void onClickOK_Lock() {
		List<int> checkCard = _CheckListWnd.getCheckCard();

        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
            checkCard.Add(selectCardUID[i]);
        }

		List<uint> forLock = new List<uint>();
		List<uint> forUnlock = new List<uint>();

        // The full owned list is used rather than the filtered _cardList, so cards hidden by a
        // filter are compared too.
        List<PC> AllList = PlayerData.instance.pcMgr.getCardListByOrder(PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE);


        for (int i = 0; i < AllList.Count; i++)
        {
            PC checkCardData = AllList[i];
					
			bool shouldLock = checkCard.Contains((int)checkCardData.UID);
			if (shouldLock) {
				checkCard.Remove((int)checkCardData.UID);
				if (checkCardData.isLock == false) {
					forLock.Add(checkCardData.UID);
					// The local flag is changed right away, before the server replies.
					PlayerData.instance.pcMgr.GetPC(checkCardData.UID).isLock = true;
				}
			} else {
				if (checkCardData.isLock == true) {
					forUnlock.Add(checkCardData.UID);
					PlayerData.instance.pcMgr.GetPC(checkCardData.UID).isLock = false;
				}
			}
		}

		// With no change nothing is sent. The proc is popped here, or by CB_GetLockReply after a
		// request, except when the previous proc is CardInfo.
		if (forLock.Count + forUnlock.Count > 0) {
			NetRequest.instance.requestLockCard(forLock, forUnlock);
		} else {
			if (MainBaseBehaviour.procMgr.preProcID == eProcID.CardInfo) {
				return;
			}
			
			MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
		}
	}
	
	/// <summary>
	/// Unchecks everything and zeroes the counters; with nothing selected it returns without
	/// refreshing.
	/// </summary>
	public void onClickClearSelect(){
		if (selectCardUID.Count == 0) {
			return;
		}
		_CheckListWnd.ClearAllSelect();
		selectCardUID.Clear();
		_selectNum = 0;
		_lastSelectNum = _selectNum;
		_xpNum = 0;
		_coinNum = 0;
		_BottomWnd.RefreshUIData(_openType, _selectNum, _selectMax, _xpNum, _coinNum);
		_BottomWnd.setPage();
	}
	#endregion


	#region clickIcon
	/// <summary>
	/// Decides whether a clicked card may be toggled, and otherwise shows the reason. Cards in the
	/// in-use or locked lists are refused, as is the main card outside helper mode.
	/// </summary>
	public void onClickIcon(GameObject iconObj, uint cardUID) {
		bool canSelect = _CheckListWnd.getCheckIconState(iconObj);//此卡片是否已經被選取 

		bool isForbid = false; //禁止不能選取的卡
		string forbidType = string.Empty;
		_clickIconUID = (_CheckListWnd.getCardUID(iconObj));
		_clickIconObj = iconObj;

		if ((uint)_clickIconUID != _mainCardUID) {
			if (useCardUIDS.Contains((uint)_clickIconUID)) {    
				isForbid = true;                                
			} else if (lockCardUIDS.Contains((uint)_clickIconUID)) {
				isForbid = true;
			} else {
				isForbid = false;
			}
		} else if (_openType != DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER) {
			isForbid = true;
		}
		// The reason is chosen separately from isForbid. In helper mode the main card gets
		// "MainCard" but isForbid stays false, so no message appears.
		if (useCardUIDS.Contains((uint)_clickIconUID)) {                                  
			forbidType = "UseCard";
		} else if (lockCardUIDS.Contains((uint)_clickIconUID)) {
			forbidType = "LockCard";
		} else if ((uint)_clickIconUID == _mainCardUID) {
			forbidType = "MainCard";
		}
		
		PC mainCard = PlayerData.instance.pcMgr.GetPC(_mainCardUID);
		
		PC materialCard = PlayerData.instance.pcMgr.GetPC(cardUID);
		//技能升級的素材最多只能超過自身卡片等級
		if (_openType == DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL) {
			if (materialCard != null && mainCard != null) {
				if (materialCard.skillLevel02 > mainCard.skillLevel02) {
					isForbid = true;
					forbidType = "SkillOver";
				}
			} else {
				Debug.LogError("materialCard OR mainCard Null");
			}
		}
		
		if (isForbid) {//true => 卡片點了會無效
			string forbidMsg = string.Empty;
			
			switch (forbidType) {
			case "MainCard":
				forbidMsg = DefConst.DefString.CantSelectBecauseMainCard;
				break;
			case "LockCard":
				forbidMsg = DefConst.DefString.CantSelectBecauseLock;
				break;
			case "UseCard":
				forbidMsg = DefConst.DefString.CantSelectBecauseInUse;
				break;
			case "SkillOver":
				forbidMsg = DefConst.DefString.CantSelectBecauseSkillLimitOverflow;
				break;
			default:
				forbidMsg = DefConst.DefString.CantSelect;
				break;
			}
			MainBaseBehaviour.procMgr.ShowMsgBox(null, forbidMsg, null, null, null, 2);
		} else if (isSelectMax) {
			if (canSelect) {
				OnClickToSelect(iconObj, cardUID);
			}
		} else {
			OnClickToSelect(iconObj, cardUID);
		}
	}
	
	/// <summary>
	/// Shows the short card pop-up. With canSelect it offers detail, select or unselect (lock or
	/// unlock in lock mode), and cancel; otherwise it offers detail and cancel only.
	/// </summary>
	private void OpenPopUp(string iconName, string cardName, 
		string cardLevel, string cardRare, 
		string attackNum, string hpNum, 
	    bool canSelect, bool checkState = false) {
		//canSelect 是否點了icon會出現"查看/選取"
		if (canSelect) {
			string[] _btnStrAry0 = new string[3]{ 	DefConst.DefString.DetailInfo, 
					checkState ? DefConst.DefString.UnSelect : DefConst.DefString.Select,
					DefConst.DefString.Cancel
			};
			
			if (_openType == DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK) {
				_btnStrAry0[1] = checkState ? DefConst.DefString.Unlock : DefConst.DefString.Lock;
			}
			
			MainBaseBehaviour.procMgr.ShowCardSimpleInfo(iconName, cardName, 
                cardLevel, cardRare, attackNum, hpNum, _btnStrAry0, CanCheckPopUp);

		} else {
			string[] _btnStrAry4 = {DefConst.DefString.DetailInfo, DefConst.DefString.Cancel};
			MainBaseBehaviour.procMgr.ShowCardSimpleInfo(iconName, cardName, 
                cardLevel, cardRare, attackNum, hpNum, _btnStrAry4, CanNotCheckPopUp);
		}
	}


	/// <summary>
	/// BTN1 opens read-only card info through the CheckList_CardInfoNoBtn proc, and BTN2 toggles
	/// the remembered icon.
	/// </summary>
	private void CanCheckPopUp(DefConst.MsgBoxBtnID clickBtnID) {
		switch (clickBtnID) {
		case DefConst.MsgBoxBtnID.BTN1:
			PC tmpPC = PlayerData.instance.pcMgr.GetPC((uint)_clickIconUID);
			OpenCardInfo(tmpPC, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, eProcID.CheckList_CardInfoNoBtn);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			OnClickToSelect(_clickIconObj, (uint)_clickIconUID);
			break;
		case DefConst.MsgBoxBtnID.BTN3:
			//取消 
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// BTN1 opens read-only card info; BTN2 is cancel.
	/// </summary>
	private void CanNotCheckPopUp(DefConst.MsgBoxBtnID clickBtnID) {
		switch (clickBtnID) {
		case DefConst.MsgBoxBtnID.BTN1:
			PC tmpPC = PlayerData.instance.pcMgr.GetPC((uint)_clickIconUID);
			OpenCardInfo(tmpPC, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, eProcID.CheckList_CardInfoNoBtn);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// Toggles one icon and applies that card's deltas to the counters. Each listed mode flips the
	/// check mark first, so iconState below is the new state and decides whether to add or
	/// subtract.
	/// </summary>
	private void OnClickToSelect(GameObject clickIconObj, uint cardUID) {
		int objectAmount = 0;
		int objectCoin = 0;
		int objectXp = 0;
		// When true, reaching the cap darkens unchecked icons and leaving it relights them; lock
		// and sell modes only update isSelectMax.
		bool useZeroInCheckMode = false;
		switch (_openType) {
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
			_CheckListWnd.setCheckIconState(clickIconObj);
			objectAmount = 1;
			objectCoin = 0;
			objectXp = 0;
			useZeroInCheckMode = false;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
			_CheckListWnd.setCheckIconState(clickIconObj);
			PC mainCard = PlayerData.instance.pcMgr.GetPC(param_UpgradeCardUID);
			PC card = PlayerData.instance.pcMgr.GetPC(cardUID);
			objectAmount = 1;
			objectCoin = (mainCard.nowRare * 300 + mainCard.level * 100) * (1);
			objectXp = card.level * 100 * card.nowRare + Convert.ToInt32(Math.Pow(card.nowRare, 3) * 10) + DesignTableMgr.Instance.GetCardData(card.CardID).baseExp;
			useZeroInCheckMode = true;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
			_CheckListWnd.setCheckIconState(clickIconObj);
			PC sellCard = PlayerData.instance.pcMgr.GetPC(cardUID);
			objectAmount = 1;
			objectCoin = (sellCard.nowRare + 50) * Convert.ToInt32(Math.Pow((sellCard.nowRare + 1), 2)) * sellCard.level + sellCard.baseSellPrice;
			objectXp = 0;
			useZeroInCheckMode = false;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
			_CheckListWnd.setCheckIconState(clickIconObj);
			objectAmount = 1;
			objectCoin = 0;
			objectXp = 0;
			useZeroInCheckMode = true;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
			_CheckListWnd.setCheckIconState(clickIconObj);
			objectAmount = 1;
			PC mainCard4 = PlayerData.instance.pcMgr.GetPC(_mainCardUID);
			PC card4 = PlayerData.instance.pcMgr.GetPC(cardUID);
			if (mainCard4 != null && card4 != null) {
				objectCoin = Convert.ToInt32(Math.Pow(mainCard4.skillLevel02, 2)) * 1000 * ( 1);
			}
			// _xpNum is rebuilt by summing GetSuccessRate over the window's check marks, which
			// already include this click. objectXp stays 0, so the add or subtract below leaves
			// that sum alone.
			_xpNum = 0;
			float objectTmp = 0;
			List<int> checkCard = _CheckListWnd.getCheckCard();
			for (int i = 0; i < checkCard.Count; i ++) {
				card4 = PlayerData.instance.pcMgr.GetPC((uint)checkCard[i]);
				if (card4 != null) {
					objectTmp = DefConst.GetSuccessRate(mainCard4.skillLevel02, card4.skillLevel02);
					_xpNum += objectTmp;
				}
			}
			useZeroInCheckMode = true;

			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			_CheckListWnd.setCheckIconState(clickIconObj);
			objectAmount = 1;
			objectCoin = 0;
			objectXp = 0;
			useZeroInCheckMode = true;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
			_CheckListWnd.setCheckIconState(clickIconObj);
			objectAmount = 1;
			objectCoin = Convert.ToInt32(Math.Pow(param_EvoluctionMainCard.nowRare, 2)) * param_EvoluctionMainCard.GetCardLevelLimit() * 50;
			objectXp = 0;
			useZeroInCheckMode = true;
			break;
		case DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
			_CheckListWnd.setCheckIconState(clickIconObj);
			PC card9 = PlayerData.instance.pcMgr.GetPC(cardUID);
			objectAmount = 1;
			objectCoin = Convert.ToInt32(Math.Pow(card9.skillLevel02, 3)) * 1000;
			objectXp = 0;
			useZeroInCheckMode = true;
			break;
		default:
			Debug.LogError("沒有" + _openType + "可以顯示的資訊");
			break;
		}
		
		bool iconState = _CheckListWnd.getCheckIconState(clickIconObj);
		if (iconState) {//"選取"時
			selectCardUID.Add((int)cardUID);

            // At the cap the UID is still recorded, but the count is held at _selectMax and the
            // totals do not grow.
            if (_selectNum >= _selectMax)
            {
                _selectNum = _selectMax;
                _lastSelectNum = _selectNum;
            }
            else
            {
                _selectNum += objectAmount;
                _coinNum += objectCoin;
                _xpNum += objectXp;
            }
		} else {
			selectCardUID.Remove((int)cardUID);
			
            // At 0 the counters are zeroed instead of going negative.
            if (_selectNum <= 0)
            {
                _selectNum = 0;
                _lastSelectNum = _selectNum;

                _coinNum = 0;
                _xpNum = 0;
            }
            else
            {
                _selectNum -= objectAmount;
                _coinNum -= objectCoin;
                _xpNum -= objectXp;
            }
		}

        // Example with a cap of 6: the 6th pick sets isSelectMax and darkens the rest; unchecking
        // one gives 5, and since _lastSelectNum was 6 all icons are relit once.
        if (useZeroInCheckMode)
        {
            if (_selectNum >= _selectMax)
            {
                isSelectMax = true;
                _CheckListWnd.setAllunSelectIconDark();
            }
            else
            {
                isSelectMax = false;
                if (_lastSelectNum >= _selectMax)
                {
                    _CheckListWnd.setAllIconLight();
                }
            }
            _lastSelectNum = _selectNum;
            
        }
        else
        {
            if (_selectNum >= _selectMax)
            {
                isSelectMax = true;
            }
            else
            {
                isSelectMax = false;
            }
        }

		_BottomWnd.RefreshUIData(_openType, _selectNum, _selectMax, _xpNum, _coinNum);
		_BottomWnd.setPage();
	}
	
	/// <summary>
	/// BTN1 confirms the sale and sends the merged selection; the reply arrives in CB_GetSellReply.
	/// </summary>
	private void CB_AfterAskSell(DefConst.MsgBoxBtnID clickBtnId) {
		switch (clickBtnId) {
		case DefConst.MsgBoxBtnID.BTN1:
			List<int> checkCard = _CheckListWnd.getCheckCard();
            for (int i = 0; i < selectCardUID.Count; i++)
            {
                if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
            }
			NetRequest.instance.requestSellCard(checkCard);
			break;
		case DefConst.MsgBoxBtnID.BTN2:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Reports the gold received, removes the sold cards locally using the same merged list, then
	/// reloads and resets the screen the way a fresh sell entry does.
	/// </summary>
	private void CB_GetSellReply(int money) {
		string[] _btnStrAry = { DefConst.DefString.Confirm };
        MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.SellCardSuccess + " " + money.ToString() + " " + DefConst.DefString.Gold, 
			_btnStrAry, null, null);
		
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }
		for (int i = 0; i < checkCard.Count; i++) {
			uint uid = (uint)checkCard[i];
			PlayerData.instance.pcMgr.RemovePC(uid);
		}

		selectCardUID.Clear();
		PCManager.CardListOrderType sortBy = (PCManager.CardListOrderType)(_CheckListSortWnd.sortType);
		_cardList = PlayerData.instance.pcMgr.getCardListByOrder(sortBy);
		int count3 = 0;
		int showCount3 = 0;
		
		// The cap is recomputed as cards that are neither locked nor in use.
		count3 = _cardList.Count;
		foreach (PC card in _cardList) {
			if (card.isLock || card.isInUse) {
				count3--;
			}
		}
		
		_selectMax = count3;
		_selectNum = showCount3;
		_lastSelectNum = _selectNum;
		_xpNum = 0;
		_coinNum = 0;
		RefreshUIData();
	}

	/// <summary>
	/// Stays open when the previous proc is CardInfo; otherwise it returns to the caller.
	/// </summary>
	private void CB_GetLockReply() {
		if (MainBaseBehaviour.procMgr.preProcID == eProcID.CardInfo) {
			return;
		}

		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
    }

	/// <summary>
	/// Saves the check marks into selectCardUID first, so the selection survives the visit. It then
	/// pushes the card info proc with the CHECKLIST tag, the card, the list, the open type and the
	/// action, keeping this proc on the stack.
	/// </summary>
	private void OpenCardInfo(PC showData, DefConst.CardInfoOpenType cardInfoOpenType, eProcID procID_) {
		ChangeRecordData();
		// For the upgrade-type actions the info screen gets a list holding only this card.
		if (_SelectFunction != DefConst.CardInfoOpenWndType.CARDINFO) {
			_cardList.Clear();
			_cardList.Add(showData);
		}

		ArrayList list_ = new ArrayList();
		list_.Add( DefConst.CardInfoParamType.CHECKLIST );
		list_.Add( showData );
		list_.Add( _cardList );
		list_.Add( cardInfoOpenType );
		list_.Add( _SelectFunction );

		MainBaseBehaviour.procMgr.pushAndSwitchToProc(procID_, list_);
	}
    
	
	/// <summary>
	/// Opens the view-style card info, after showing an error box when the UID is not found.
	/// </summary>
	private void onClickCardItem_ViewCard(uint cardUID) {
		PC card = PlayerData.instance.pcMgr.GetPC(cardUID);
		if (card == null) {
			string[] _btnStrAry1 = { DefConst.DefString.Confirm };
			MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.Error, DefConst.DefString.NoThisCard + cardUID, _btnStrAry1, null, null);
			
		}
		OpenCardInfo(card, DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardList_ViewCardInfo);
	}
	
	
	/// <summary>
	/// The first merged UID becomes helperPC on the parent proc, used as a ProcTeamDeploy, then
	/// this proc is popped; an empty choice shows a message instead.
	/// </summary>
	private void onClickSelectHelperMember() {
		List<int> checkCard = _CheckListWnd.getCheckCard();

        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }

		if (checkCard.Count <= 0) {
			MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.defaultStr0467, null, null, null, 2);
			return; 
		}	
		PC card = PlayerData.instance.pcMgr.GetPC((uint)checkCard[0]);
		ProcTeamDeploy tdProc = _parentProc as ProcTeamDeploy;
		tdProc.helperPC = card;
		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// Writes the single chosen card into slot [0,0], or 0 when none is chosen, then returns to the
	/// caller.
	/// </summary>
	private void onClickSelectEvoluctionCard() {
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }
		
		if (checkCard.Count > 0) {
			param_EvoluctionMaterial[0,0] = checkCard[0];
		} else {
			param_EvoluctionMaterial[0,0] = 0;
		}

		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// Writes the single chosen card into slot [0,0], or 0 when none is chosen, then returns to the
	/// caller.
	/// </summary>
	private void onClickSelectSkillLearnCard() {
		List<int> checkCard = _CheckListWnd.getCheckCard();
        for (int i = 0; i < selectCardUID.Count; i++)
        {
            if (!checkCard.Contains(selectCardUID[i]))
                checkCard.Add(selectCardUID[i]);
        }

		if (checkCard.Count > 0) {
			param_SkillLearnMaterial[0,0] = checkCard[0];
		} else {
			param_SkillLearnMaterial[0,0] = 0;
		}

		MainBaseBehaviour.procMgr.popAndSwitchToProc(null);
	}
	
	/// <summary>
	/// Puts selectEquipment on the clicked card, then sends a map from equipment UID to wearing
	/// card UID. A loading circle shows until the equip reply pops this proc.
	/// </summary>
	public void onClickSelectEquipmentCard(uint cardUID){
		param_EquipMainCard = PlayerData.instance.pcMgr.GetPC(cardUID);
		
		Dictionary<uint, uint> equipDic = new Dictionary<uint, uint>();
		
		selectEquipment.setWearing(selectEquipment.position,param_EquipMainCard);//裝備 同卡片 改狀態 異卡片 換
		equipDic.Add (selectEquipment.UID , selectEquipment.WearingCardUid);
		
		MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
		NetRequest.instance.requestEquipWithEquipment(equipDic);
	}
	
	/// <summary>
	/// Replaces selectCardUID with the window's current check marks, dropping duplicates.
	/// </summary>
	private void ChangeRecordData(){
		List<int> checkCard = _CheckListWnd.getCheckCard();
		selectCardUID.Clear ();
		foreach (int cardID in checkCard) {
			if (!selectCardUID.Contains(cardID)){
				selectCardUID.Add(cardID);
			}
		}
	}
	
	/// <summary>
	/// Starts the exit animation; the counter starts at 1 because there is one pending callback.
	/// </summary>
	protected override void V_TransformSceneOut() {
		transformSceneCounter = 1;
		_CheckListWnd.transformSceneOut(finishTransformSceneOut);
	}
	/// <summary>
	/// Reports the end of the transition only when every pending callback has arrived.
	/// </summary>
	private void finishTransformSceneOut() {
		transformSceneCounter--;
		if (transformSceneCounter != 0) {
			return;
		}
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}
	
	/// <summary>
	/// Starts the entry animation with one pending callback.
	/// </summary>
	protected override void V_TransformSceneIn() {
		transformSceneCounter = 1;
		_CheckListWnd.transformSceneIn(finishTransformSceneIn);
	}
	/// <summary>
	/// After the entry transition finishes, the tutorial check runs.
	/// </summary>
	private void finishTransformSceneIn() {
		transformSceneCounter--;
		if (transformSceneCounter != 0) {
			return;
		}
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
		
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}

	protected override void V_LockInput () {
		_CheckListWnd.LockInput();
	}
	
	protected override void V_UnlockInput () {
		_CheckListWnd.UnlockInput();
	}
	/// <summary>
	/// Routes tutorial button names to the list window or the bottom bar; unknown names are
	/// ignored.
	/// </summary>
	public override void SetEducationButton(string name){
		switch (name) {
		case "SelectMember":
		case "AddExp":
		case "Evolve":
		case "MainCardLV":
		case "MainCardEV":
			_CheckListWnd.SetEducationButton(name);
			break;
		case "btnOK":
		case "ok_Upgrade":
		case "ok_Evolve":
			_BottomWnd.SetEducationButton(name);
			break;
		default:
			break;
		}
	}
	
	private void OpenCardSort(){
		_CheckListSortWnd.ShowCardSort();
	}
	
	/// <summary>
	/// Reloads the cards in the chosen order and reapplies the mode filter; the selection and
	/// totals are left unchanged.
	/// </summary>
	public void SetCardSort() {
		PCManager.CardListOrderType sortBy = (PCManager.CardListOrderType)(_CheckListSortWnd.sortType);
		_cardList = PlayerData.instance.pcMgr.getCardListByOrder(sortBy);
		updateCardList(_openType);
		_CheckListWnd.setPage();
	}


}
