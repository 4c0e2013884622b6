/*
 * Drives the card detail screen and its four material pages: level upgrade, evolution, skill learn
 * and skill upgrade. ReadParamater takes in the card, the swipe list and the starting page, and
 * InitSetting, RefreshUIData and the per-page Update*UI methods fill the four windows. Materials
 * are chosen on the CheckList screen into materialData, checked in onClickDecide and sent by a
 * send*Pkg request. The server reply arrives in V_onNetReplySubjectNotify and starts a tween or
 * coroutine performance, which ends in an Update*Data step that reloads showData from PlayerData
 * and clears the selection. Input is locked under named keys while pages switch or effects play,
 * and each lock is released by the matching completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using MainProcBase = EldaTor.MainBaseBehaviour;
using static DefConst;
using UnityEngine;
using Holoville.HOTween;

public partial class ProcCardInfo : ProcBase
{
	public ProcCardInfo() : base() {
	}


	/// <summary>
	/// Appends to upgradeCard_tweens and creates the list on the first call, so repeated calls add
	/// up and a tween passed twice is kept twice. A null array throws at Length. The effect methods
	/// play every group-2 tween in this list and disable it afterwards.
	/// </summary>
	public void AddUpgradeCardTweens(UITweener[] tweens_)
	{
		if(upgradeCard_tweens==null)
		{
			upgradeCard_tweens = new List<UITweener>();
		}

		for(int i=0;i<tweens_.Length;i++)
		{
			upgradeCard_tweens.Add(tweens_[i]);
		}
	}


	/// <summary>
	/// The four windows created in V_Proc_Create. Most methods use them without null checks, so
	/// they are only usable after creation; Hide is the one place that checks each for null.
	/// </summary>
	private CardInfoCenterWnd _CardInfoCenterWnd = null;
	private CardInfoTopWnd _CardInfoTopWnd = null;
	private CardInfoBottomWnd _CardInfoBottomWnd = null;
	private CardInfoBottomButtonWnd _CardInfoBottomBtnWnd = null;

	/// <summary>
	/// Current page. It picks the refresh run by InitSetting and switchWnd, the request sent by
	/// onClickDecide, the list mode onClickBack returns to, and the branch each performance takes.
	/// Edu_PerformUpgrade and Edu_PerformEvolve set it directly before starting a performance.
	/// </summary>
	public DefConst.CardInfoOpenWndType _nowWnd = 0;
	/// <summary>
	/// Kind of argument list last read: EQUIPMENT lists carry a slot and equipment choice, and any
	/// other value carries a full card setup.
	/// </summary>
	private DefConst.CardInfoParamType _nowParamType = 0;
	/// <summary>
	/// A single instance reused for every shown card; the showData setter writes into it rather
	/// than replacing the reference.
	/// </summary>
	private PC _ShowData = new PC();
	/// <summary>
	/// Pending lock changes for the shown card. onClickLock leaves exactly one UID in one of the
	/// two lists, and CheckLockState sends them only when the state differs from recordLockState.
	/// </summary>
	private List<uint> lockCardList = new List<uint>();
	private List<uint> unlockCardList = new List<uint>();
	/// <summary>
	/// Gold cost last shown by ShowCostMoney. The decide checks refuse a request when gold minus
	/// this is negative, and UpdateCardSkillUpgradeData subtracts it from gold locally.
	/// </summary>
	public int costMoney = 0;
	/// <summary>
	/// Material card UIDs, filled on the CheckList screen, which receives this same array in
	/// Open_SelectMaterial. Only row 0 is read here. All six columns go into the upgrade, evolve
	/// and skill upgrade requests, while skill learn uses column 0 only. A value of zero or less
	/// counts as an empty slot.
	/// </summary>
	public int[,] materialData = new int[3,6];
	/// <summary>
	/// Group-2 members are played forward when an upgrade or evolution effect starts and disabled
	/// in its finish handler, so they can be replayed.
	/// </summary>
	public List<UITweener> upgradeCard_tweens;
	/// <summary>
	/// Its onFinished list carries the effect's finish handler and the three panel resets. When it
	/// is null, the effect methods attach no finish handler.
	/// </summary>
	public UITweener upgradeCardLastTween;

	/// <summary>
	/// Filled by UpgradePerform and EvoluctionPerform: the material icons, the card sprite they fly
	/// into, and the icons' starting local positions, which EvoluctionPerform3 uses to put the
	/// first icon back.
	/// </summary>
	private GameObject[] upgradeMaterialIcon;
	private GameObject cardSpriteCenterPoint;
	private Vector3[] upgradeMaterialPosition;
	private UpgradeParam upgradePararm;
	/// <summary>
	/// Levels crossed so far. CardUpgradeExpBarPerform counts the levels the new exp passes, and
	/// CardInfoUpdate advances it each time the shown exp reaches the next level's need.
	/// </summary>
	private int levelCount;
	/// <summary>
	/// Exp added on top of the snapshot's exp by the stepwise bar update; zeroed before
	/// CardInfoUpdate is registered.
	/// </summary>
	private int expCount;
	/// <summary>
	/// Set once the stepwise bar update has unregistered itself, so the unregister call happens at
	/// most once per performance.
	/// </summary>
	private bool fuUnRegCbflag;
	/// <summary>
	/// Set by a press on the full-screen receiver during the bar performance; the bar callbacks
	/// then jump straight to the final exp instead of stepping.
	/// </summary>
	private bool skipLevelUp;
	/// <summary>
	/// Once a level boundary is passed, the add-exp slider is zeroed instead of showing the
	/// previewed gain.
	/// </summary>
	private bool skipRedSlider;
	/// <summary>
	/// Copy of showData taken when the exp bar performance starts, so level boundaries are measured
	/// from the level before the upgrade.
	/// </summary>
	private PC upgradeTmpPC;
	/// <summary>
	/// Working exp values: FinalExp is the target exp from the bottom window's newPC; minExp and
	/// maxExp are the exp needs of the current and next level; nowExp is the exp shown; addExp is
	/// the exp still to add.
	/// </summary>
	private int FinalExp;
	private int minExp;
	private int nowExp;
	private int maxExp;
	private int addExp;
	private int deltaExp;
	/// <summary>
	/// totalReachAmount is the whole bar distance in bar-widths across all levels.
	/// expStepFirstAmount and expStepFinalAmount are the partial fills of the first and last bar,
	/// and segment durations are divided by the total.
	/// </summary>
	private float totalReachAmount;
	private float expStepFirstAmount;
	private float expStepFinalAmount;
	private GameObject performStarObject;
	private EvoluctionParam evoluctionParam;
	/// <summary>
	/// Result code of the last skill upgrade reply. A code of 1 plays the effect and raises the
	/// skill level; a code of 0 only settles gold and materials.
	/// </summary>
	private int success;
	private int IK_Counter;
	private int transformSceneCounter;
	private Vector3 performStarObjOriginalPos = Vector3.zero;
	/// <summary>
	/// Wearer of every equipment piece, recorded when the card is opened; onClickBack compares it
	/// with the live wearers to find changes.
	/// </summary>
	private Dictionary<uint, Equipment> dicOriEquipment = new Dictionary<uint, Equipment>();
	private Vector2 tmpSatrtMousePos = Vector2.zero;
	private Vector2 tmpEndMousePos = Vector2.zero;
	/// <summary>
	/// Sequence that replays full bars for the middle levels. It is rebuilt on each bar performance
	/// and is completed early by the press handler.
	/// </summary>
	private Sequence mySequence = new Sequence();

	/// <summary>
	/// Assigning a card copies its UID and then clones it into _ShowData. Anyone holding this
	/// reference therefore sees the new card, and assigning null throws at value.UID.
	/// </summary>
	public PC showData
	{
		get
		{
			return _ShowData;
		}
		
		set
		{
			_ShowData.UID = value.UID;
			_ShowData.clone(value);
		}
	}

	public List<PC> _CardList = new List<PC>();

	public List<PC> cardInfoList
	{
		get
		{
			return _CardList;
		}
		

		// Clears and refills the existing list rather than storing value, so later changes to the
		// caller's list don't reach this one; a null value throws in the foreach.
		set
		{
			_CardList.Clear();
			foreach( PC PC in value ){
				_CardList.Add( PC );
			}
		}
	}

	/// <summary>
	/// Lock state last sent to the server or read at card load. CheckLockState compares against it,
	/// so toggling lock twice sends nothing.
	/// </summary>
	private bool recordLockState = false;
	private bool enableBtn = true;
	public DefConst.CardInfoOpenType openType;
	/// <summary>
	/// Allows swipe switching. It is true only on the info page and is cleared while a slide
	/// animation runs.
	/// </summary>
	private bool enableRotate = true;
	private bool enableLock = true;

	/// <summary>
	/// Creates the four windows and binds each to its named screen object. AddWnd calls sit between
	/// raising and lowering bEnableAddWnd.
	/// </summary>
	protected override void V_Proc_Create() {
		bEnableAddWnd = true;

		//------- AddWnd Begin ------
		_CardInfoBottomWnd = new CardInfoBottomWnd(this);
		AddWnd("aCardInfoDataScreenName", _CardInfoBottomWnd);
		
		_CardInfoTopWnd = new CardInfoTopWnd(this);
		AddWnd("aCardInfoRightTopWnd", _CardInfoTopWnd);
		
		_CardInfoBottomBtnWnd = new CardInfoBottomButtonWnd(this);
		AddWnd("aCardInfoBottonWnd", _CardInfoBottomBtnWnd);

		_CardInfoCenterWnd = new CardInfoCenterWnd(this);
		AddWnd("ScreenName_CardList_CardInfo", _CardInfoCenterWnd);
		//------- AddWnd End ------
		
		bEnableAddWnd = false;
	}
	
	protected override void V_Create_End() {
	}

	
	/// <summary>
	/// Reads arguments by position, and each is cast directly, so the types must match exactly. For
	/// EQUIPMENT, items 1 and 2 are the slot type and the equipment UID as boxed ints, and the
	/// equipment is marked as worn by the shown card; an unknown UID does nothing. Otherwise items
	/// 1 to 4 are the card, the swipe list, the open type and the starting page, and the wearers of
	/// all equipment are recorded for onClickBack.
	/// </summary>
	public override void ReadParamater(ArrayList tmpParList)
	{
		_nowParamType = (DefConst.CardInfoParamType)tmpParList[0];
		if(_nowParamType == DefConst.CardInfoParamType.EQUIPMENT)
		{
			int tmpType = (int)tmpParList[1];
			int tmpUID = (int)tmpParList[2];
			Equipment tmpSelectedEquip = PlayerData.instance.equipmentMgr.GetEquipment((uint)tmpUID);
			if(tmpSelectedEquip!=null)
			{
				tmpSelectedEquip.setWearing(tmpType, showData);
			}
		}
		else
		{
			showData = (PC)tmpParList[1];
			cardInfoList = (List<PC>)tmpParList[2];
			openType = (DefConst.CardInfoOpenType)tmpParList[3];
			_nowWnd = (DefConst.CardInfoOpenWndType)tmpParList[4];
			
			CopyEquipmentList();
		}
	}

	
	/// <summary>
	/// Runs after ReadParamater. It sets swipe permission from the page, enables the button window
	/// only for the editable open type, resets lock tracking, fills the info view and then, for a
	/// material page, that page's view on top.
	/// </summary>
	public override void InitSetting() {
		setDragEnable();
		_CardInfoBottomBtnWnd.setEnable(openType == DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE);
		InitLockInfo();
		_CardInfoCenterWnd.setTitleText(false, false);
		_CardInfoCenterWnd.SetCenterObjVisible();
		_CardInfoBottomWnd.SetBottomObjVisible();
		_CardInfoBottomBtnWnd.SetBottomBtnObjVisible();
		
		RefreshUIData();

		switch(_nowWnd)
		{
			case DefConst.CardInfoOpenWndType.CARDINFO:
				break;
			case DefConst.CardInfoOpenWndType.CARDUPGRADE:
				UpdateUpgradeUI();
				break;
			case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
				UpdateEvoluctionUI();
				break;
			case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
				UpdateSkillLearnUI();
				break;
			case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
				UpdateSkillUpgradeUI();
				break;
			default:
				Debug.LogError("ProcCardInfo WndType Error");
				break;
		}
	}


	/// <summary>
	/// Hides the main buttons, destroys the current observers and attaches the five reply
	/// observers. SwitchToNextCard calls this again after each swap.
	/// </summary>
	public override void Show() {
		MainProcBase.procMgr.HideMainButton();
		_CardInfoCenterWnd.visible		= true;
		_CardInfoBottomWnd.visible		= true;
		_CardInfoTopWnd.visible			= true;
		_CardInfoBottomBtnWnd.visible	= true;

		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_CARD_UPGRADE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_CARD_EVOLVE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_CARD_SKILL_LEARN_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_CARD_SKILL_UPGRADE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_EQUIP_WITH_EQUIPMENT_REPLY).observer);
	}


	/// <summary>
	/// Unlike Show, it null-checks each window before hiding it. It also destroys the reply
	/// observers, so no replies arrive while the screen is hidden.
	/// </summary>
	public override void Hide() {
		MainProcBase.procMgr.ShowMainButton();
		MainProcBase.procMgr.MainTitleInitTransformSceneIn();
		if(_CardInfoCenterWnd!=null)
			_CardInfoCenterWnd.visible		= false;
		if(_CardInfoBottomWnd!=null)
			_CardInfoBottomWnd.visible		= false;
		if(_CardInfoTopWnd!=null)
			_CardInfoTopWnd.visible			= false;
		if(_CardInfoBottomBtnWnd!=null)
			_CardInfoBottomBtnWnd.visible	= false;
		ObserverLinker_Destroy();
	}

	
	protected override void V_Proc_Destroy() {
	}
	
	/// <summary>
	/// Every press or release goes to the swipe handlers. A press on the full-screen receiver
	/// during the exp performance sets skipLevelUp once and completes whichever tween drives the
	/// exp slider: a plain HOTween or the full-bar sequence. The completion callbacks then read
	/// skipLevelUp and jump to the final fill.
	/// </summary>
	protected override void V_OnNguiEvent(aNguiEvent e) {
		if(e.eventType == NguiEventType.onPress)
		{
			if((bool)e.value){
				onPress();
			}else{
				onRelease();
			}
			
			if( e.eventType == NguiEventType.onPress &&
					e.fromGameObj != null &&
					e.fromGameObj.name == "FullScreenReceiver" &&
					!skipLevelUp)
			{
				skipLevelUp = true;
				if(HOTween.IsTweening(_CardInfoBottomWnd._upgradeSliderCurrentExp))
				{
					HOTween.Complete(_CardInfoBottomWnd._upgradeSliderCurrentExp);
				}
				else if(mySequence.IsTweening(_CardInfoBottomWnd._upgradeSliderCurrentExp))
				{
					mySequence.Complete();
				}
			}
		}
	}


	/// <summary>
	/// Starts the performance for each reply. Upgrade and evolve each add one achievement count
	/// before their effect, and skill learn runs EvoluctionPerform. Skill upgrade keeps the result
	/// code. The equip reply, requested by onClickBack, returns to the card list.
	/// </summary>
	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		if(notifyKind == eSubjectKind.ON_CARD_UPGRADE_REPLY)
		{
			PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.CARD_UPGRADE, 1, 0);
			PlayCardUpgradeEffect(new EventDelegate.Callback(PlayCardUpgradeEffectOnFinished));
		}
		else if(notifyKind == eSubjectKind.ON_CARD_EVOLVE_REPLY)
		{
			PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.CARD_EVOLVE, 1, 0);
			PlayCardEvolutionEffect();
		}
		else if(notifyKind == eSubjectKind.ON_CARD_SKILL_LEARN_REPLY)
		{
			Main.Instance.StartCoroutine(EvoluctionPerform());
		}
		else if(notifyKind == eSubjectKind.ON_CARD_SKILL_UPGRADE_REPLY)
		{
			// args[0] must be a boxed int. Codes other than 0 and 1 are stored but start nothing.
			int resultType = (int)args[0];
			success = resultType;
			if(success==0)
			{
				UpdateCardSkillUpgradeData();
			}
			else if(success==1)
			{
				PlayCardUpgradeEffect(new EventDelegate.Callback(PlaySkillUpgradeEffectOnFinished));
			}
		}
		else if(notifyKind == eSubjectKind.ON_EQUIP_WITH_EQUIPMENT_REPLY)
		{
			// Switch To Mainlist After Unequip
			ArrayList arrayList = new ArrayList();
			arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
			PopAndSwitchToProc( arrayList );
		}
	}



	/// <summary>
	/// Records the press position only when swiping is allowed and there are at least two cards.
	/// </summary>
	private void onPress(){
		if(!enableRotate)
			return;
		
		if(cardInfoList==null)
			return;
		
		if(cardInfoList.Count <= 1)
			return;
		
		tmpSatrtMousePos = Input.mousePosition;
	}
	/// <summary>
	/// Horizontal drags shorter than 100 pixels are ignored. A leftward drag (negative distance)
	/// moves to the next card and a rightward one to the previous, wrapping at both ends: with 3
	/// cards at index 2, a left swipe picks index 0. If the shown UID isn't in the list, counting
	/// starts from index 0.
	/// </summary>
	private void onRelease(){
		if(!enableRotate)
			return;
		
		if(cardInfoList==null)
			return;
		
		if(cardInfoList.Count <= 1)
			return;
		
		tmpEndMousePos = Input.mousePosition;
		
		float distanceX = tmpEndMousePos.x - tmpSatrtMousePos.x;
		float absDistanceX = Mathf.Abs(distanceX);
		
		if(absDistanceX < 100)
			return;
		
		// Check Lock
		CheckLockState();
		
		// Get Switched PC
		int nowCardInfoListID = 0;
		for(int i=0;i<cardInfoList.Count; i++)
		{
			if(cardInfoList[i].UID == showData.UID)
			{
				nowCardInfoListID = i;
				break;
			}
		}
		
		
		PC nextPC = null;
		if(distanceX < 0)
		{
			nowCardInfoListID ++;
			if(nowCardInfoListID >= cardInfoList.Count)
				nowCardInfoListID = 0;
		}
		else if(distanceX > 0)
		{
			nowCardInfoListID --;
			if(nowCardInfoListID < 0)
				nowCardInfoListID = cardInfoList.Count - 1;
		}

		nextPC = cardInfoList[nowCardInfoListID];
		
		// The second argument is true for rightward drags, which move to the previous card.
		Main.Instance.StartCoroutine(SwitchToNextCard(nextPC, (distanceX > 0) ));
	}

	/// <summary>
	/// Slides the card sprite 1000 units off in the drag direction, swaps in the next card and
	/// refreshes, places the sprite 1000 units on the opposite side and slides it back to its
	/// TweenPosition position, each leg taking 0.3 s. Input and swiping stay locked for the whole
	/// slide, and the sprite's TweenPosition is disabled so it doesn't move the sprite during the
	/// HOTween legs. Without a TweenPosition, the card is swapped with no animation.
	/// </summary>
	IEnumerator SwitchToNextCard(PC nextPC, bool isMoveRight){
		TweenPosition cardTween = _CardInfoCenterWnd.sprite_Card.transform.GetComponent<TweenPosition>();
		if(cardTween != null)
		{
			MainProcBase.procMgr.LockInput("CardInfo_Function");
			enableRotate = false;
			cardTween.enabled = false;
			
			Vector3 cardOriPosition = cardTween.position;
			float animationSpeed = 0.3f;
			
			TweenParms tweenCardMove = new TweenParms();
			if(isMoveRight)
			{
				tweenCardMove.Prop("localPosition", new Vector3( cardOriPosition.x + 1000, 
				                                                cardOriPosition.y,
				                                                cardOriPosition.z) );
			}
			else
			{
				tweenCardMove.Prop("localPosition", new Vector3( cardOriPosition.x - 1000, 
				                                                cardOriPosition.y,
				                                                cardOriPosition.z) );
			}
			
			HOTween.To( _CardInfoCenterWnd.sprite_Card.transform, animationSpeed, tweenCardMove);
			yield return new WaitForSeconds(animationSpeed);
			
			
			showData = nextPC;
			
			// Update UI
			InitLockInfo();
			RefreshUIData();
			Show();
			
			// Move Card Back
			tweenCardMove = new TweenParms();
			if(isMoveRight)
			{
				_CardInfoCenterWnd.sprite_Card.transform.localPosition = new Vector3( cardOriPosition.x - 1000, 
				                                                                     cardOriPosition.y,
				                                                                     cardOriPosition.z);
			}
			else
			{
				_CardInfoCenterWnd.sprite_Card.transform.localPosition = new Vector3( cardOriPosition.x + 1000, 
				                                                                     cardOriPosition.y,
				                                                                     cardOriPosition.z);
			}
			
			tweenCardMove.Prop("localPosition", cardOriPosition);
			
			HOTween.To( _CardInfoCenterWnd.sprite_Card.transform, animationSpeed, tweenCardMove);
			yield return new WaitForSeconds(animationSpeed);
			
			cardTween.enabled = true;
			enableRotate = true;
			MainProcBase.procMgr.UnLockInput("CardInfo_Function");
		}
		else
		{
			showData = nextPC;
			
			// Update UI
			InitLockInfo();
			RefreshUIData();
			Show();
		}
	}
	private void setDragEnable()
	{
		if(_nowWnd == DefConst.CardInfoOpenWndType.CARDINFO)
		{
			enableRotate = true;
		}
		else
		{
			enableRotate = false;
		}
	}

	/// <summary>
	/// Sends the shown card's UID and the six material slots, each cast to uint, and shows the
	/// loading circle until the reply arrives in V_onNetReplySubjectNotify.
	/// </summary>
	public void sendUpgradePkg()
	{
		NetRequest.instance.requestUpgradeCard( showData.UID, 
		                                       (uint)materialData[0,0],
		                                       (uint)materialData[0,1],
		                                       (uint)materialData[0,2],
		                                       (uint)materialData[0,3],
		                                       (uint)materialData[0,4],
		                                       (uint)materialData[0,5]);
		MainProcBase.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
	}
	public void sendEvolvePkg()
	{
		NetRequest.instance.requestEvolveCard( showData.UID, 
		                                      (uint)materialData[0,0],
		                                      (uint)materialData[0,1],
		                                      (uint)materialData[0,2],
		                                      (uint)materialData[0,3],
		                                      (uint)materialData[0,4],
		                                      (uint)materialData[0,5]);
		MainProcBase.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
	}
	/// <summary>
	/// Skill learn sends only the first material slot.
	/// </summary>
	public void sendSkillLearnPkg()
	{
		NetRequest.instance.requestCardSkillLearn(showData.UID, (uint)materialData[0,0]);
		MainProcBase.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
	}
	public void sendSkillUpgradePkg()
	{
		NetRequest.instance.requestCardSkillUpgrade(  showData.UID, 
		                                            (uint)materialData[0,0],
		                                            (uint)materialData[0,1],
		                                            (uint)materialData[0,2],
		                                            (uint)materialData[0,3],
		                                            (uint)materialData[0,4],
		                                            (uint)materialData[0,5]);
		MainProcBase.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
	}
	
	/// <summary>
	/// Flushes lock changes, then leaves by page. On the info page, every piece whose wearer
	/// differs from the recorded one goes into a single request of equipment UID to new wearer, and
	/// the list switch waits for its reply; if nothing changed, the switch happens at once.
	/// Material pages clear the selection and return to the list with the page type added.
	/// </summary>
	public void onClickBack(){
		// Check Lock
		CheckLockState();
		
		switch(_nowWnd){
		case DefConst.CardInfoOpenWndType.CARDINFO:
			
			// Check Carry Equipment Change
			uint tmpUID = 0;
			Equipment tmpOriEquip = null;
			Equipment tmpEquip = null;
			Dictionary<uint,uint> tmpDicEquip = new Dictionary<uint, uint>();
			
			List<uint> tmpEquipUIDList = new List<uint>();
			tmpEquipUIDList.AddRange(dicOriEquipment.Keys);
			for(int i=0;i<tmpEquipUIDList.Count;i++)
			{
				tmpUID = tmpEquipUIDList[i];
				// Each recorded piece is looked up again, so its current wearer can be compared
				// with the one recorded when the card was opened.
				tmpEquip = PlayerData.instance.equipmentMgr.GetEquipment(tmpUID);
				tmpOriEquip = dicOriEquipment[tmpUID];
				if(tmpOriEquip.WearingCardUid != tmpEquip.WearingCardUid)
				{
					tmpDicEquip.Add(tmpUID, tmpEquip.WearingCardUid);
				}
			}
			if( tmpDicEquip.Count > 0)
			{
				MainProcBase.procMgr.ShowLoadingCircle(DefString.NowLoading, false);
				NetRequest.instance.requestEquipWithEquipment(tmpDicEquip);
				
				// Switch To Mainlist After Carry Equipment Changed (UpdateGUI)
			}
			else
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
				PopAndSwitchToProc( arrayList );
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			_CardInfoCenterWnd.resetMaterialData();
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
				arrayList.Add(DefConst.CardInfoOpenWndType.CARDUPGRADE);
				PopAndSwitchToProc( arrayList );
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			_CardInfoCenterWnd.resetMaterialData();
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
				arrayList.Add(DefConst.CardInfoOpenWndType.CARDEVOLUCTION);
				PopAndSwitchToProc( arrayList );
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			_CardInfoCenterWnd.resetMaterialData();
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
				arrayList.Add(DefConst.CardInfoOpenWndType.CARDSKILLLEARN);
				PopAndSwitchToProc( arrayList );
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			_CardInfoCenterWnd.resetMaterialData();
			{
				ArrayList arrayList = new ArrayList();
				arrayList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD);
				arrayList.Add(DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE);
				PopAndSwitchToProc( arrayList );
			}
			break;
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}

	/// <summary>
	/// Returns to the previous screen with no arguments and skips the lock and equipment checks
	/// that onClickBack makes.
	/// </summary>
	public void onClickBackWithDisable()
	{
		PopAndSwitchToProc( null );
	}

	/// <summary>
	/// Toggles lock on the shown card and on PlayerData's card with the same UID, then leaves that
	/// UID in the lock or unlock list. Nothing is sent until CheckLockState runs on back, swipe or
	/// page switch.
	/// </summary>
	public void onClickLock()
	{
		lockCardList.Clear();
		unlockCardList.Clear();
		
		showData.isLock = !showData.isLock;
		PlayerData.instance.pcMgr.GetPC(showData.UID).isLock = showData.isLock;
		if(showData.isLock)
		{
			lockCardList.Add(showData.UID);
		}
		else
		{
			unlockCardList.Add(showData.UID);
		}
		RefreshUIData();
	}
	
	/// <summary>
	/// Checks the page's preconditions before sending. Upgrade: at the level limit it offers
	/// evolution instead; otherwise it needs at least one material and checks gold in the callback.
	/// Evolution: needs slot 0, the card at its level limit and enough gold. Skill learn: gold,
	/// then slot 0. Skill upgrade: gold, then at least one material.
	/// </summary>
	public void onClickDecide(){
		int usedMaterial = 0;
		
		switch(_nowWnd){
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			// Check Card LevelLimit
			if(showData.level >= showData.GetCardLevelLimit())
			{
				// Two-button box whose callback is callBackFuncOnClickDecide, where BTN1 switches
				// to the evolution page and BTN2 does nothing.
				string[] msgArr = new string[2];
				msgArr[0]= DefString.Confirm;
				msgArr[1]= DefString.Cancel;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.Msg_ReachLevelLimit, msgArr, callBackFuncOnClickDecide, null, 0);
				return;
			}
			
				// Check Materials Num 
				for(int k=0; k<6; k++)
				{
					if(materialData[0,k]>0)
						usedMaterial++;
				}
				if(usedMaterial == 0)
					MainProcBase.procMgr.ShowMsgBox( null, DefString.defaultStr0469, null, null, null, 1);
				else
					callBackFuncOnClickDecide(MsgBoxBtnID.BTN3);
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			if(materialData[0,0]<=0)
			{
				MainProcBase.procMgr.ShowMsgBox( null, DefString.defaultStr0469, null, null, null, 1);
				return;
			}
			//------
			if(showData.level < showData.GetCardLevelLimit())
			{
				string[] msgArr = new string[1];
				msgArr[0]= DefString.Confirm;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.LevelNotEnough, msgArr, null, null, 0);

				return;
			}
			if((PlayerData.instance.gold-costMoney) < 0)
			{
				string[] msgArr = new string[1];
				msgArr[0]= DefString.Confirm;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.GoldNotEnough, msgArr, null, null, 0);
				return;
			}
			sendEvolvePkg();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			if((PlayerData.instance.gold -costMoney) < 0)
			{
				string[] msgArr = new string[1];
				msgArr[0]= DefString.Confirm;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.GoldNotEnough, msgArr, null, null, 0);
				return;
			}
			//------
			if(materialData[0,0]<=0)
			{
				MainProcBase.procMgr.ShowMsgBox( null, DefString.defaultStr0469, null, null, null, 1);
				return;
			}
			//------
			sendSkillLearnPkg();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			// Check Upgrade Cost
			if((PlayerData.instance.gold -costMoney) < 0)
			{
				string[] msgArr = new string[1];
				msgArr[0]= DefString.Confirm;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.GoldNotEnough, msgArr, null, null, 0);
				return;
			}
			
			// Check Materials Num 
			for(int k=0; k<6; k++)
			{
				if(materialData[0,k]>0)
					usedMaterial++;
			}
			if(usedMaterial==0)
			{
				MainProcBase.procMgr.ShowMsgBox( null, DefString.defaultStr0469, null, null, null, 1);
				return;
			}
			
			sendSkillUpgradePkg();
			break;
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}
	/// <summary>
	/// BTN1 switches to evolution and BTN2 cancels. BTN3 sends the upgrade only when gold covers
	/// costMoney: with gold 500 and cost 600 it shows the not-enough message instead. Any other
	/// button value falls through to sending without the gold check.
	/// </summary>
	private void callBackFuncOnClickDecide(MsgBoxBtnID i = MsgBoxBtnID.BTN3){
		switch(i){
		case MsgBoxBtnID.BTN1:
			onClickEvolve();
			return;
		case MsgBoxBtnID.BTN2:	// No
			return;
		case MsgBoxBtnID.BTN3:
			if((PlayerData.instance.gold -costMoney) < 0)
			{
				string[] msgArr = new string[1];
				msgArr[0]= DefString.Confirm;
				MainProcBase.procMgr.ShowMsgBox( null, DefString.GoldNotEnough, msgArr, null, null, 0);
				return;
			}
			break;
		}
		
		sendUpgradePkg();
	}

	/// <summary>
	/// Clears the selected materials and recomputes the bottom window's preview or page data for
	/// the current page.
	/// </summary>
	public void onClickCancel(){	// Reset
		_CardInfoCenterWnd.resetMaterialData();
		switch(_nowWnd){
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			RefreshCardUpgradeAndEvoluctionData();
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			RefreshCardUpgradeAndEvoluctionData();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			RefreshCardSkillLearnData();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			RefreshCardSkillUpgradeData();
			break;
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}

	/// <summary>
	/// Locks input and plays the windows' transition out. The top window's callback sets the page
	/// and runs switchWnd, whose transition in releases the lock in CB_finishTransformSceneIn; the
	/// other three page buttons follow the same pattern.
	/// </summary>
	public void onClickUpgrade(){		// switch to upgrade
		MainProcBase.procMgr.LockInput("CardInfo_Function");
		_CardInfoCenterWnd.transformSceneOut();
		_CardInfoTopWnd.transformSceneOut(switchCardUpgradeType);
		_CardInfoBottomWnd.transformSceneOut();
	}

	public void onClickEvolve(){	// switch to Evolution
		MainProcBase.procMgr.LockInput("CardInfo_Function");
		_CardInfoCenterWnd.transformSceneOut();
		_CardInfoTopWnd.transformSceneOut(switchCardEvoluctionType);
		_CardInfoBottomWnd.transformSceneOut();
	}
	
	public void onClickSkillLearn(){ // switch to SkillLearn
		MainProcBase.procMgr.LockInput("CardInfo_Function");
		_CardInfoCenterWnd.transformSceneOut();
		_CardInfoTopWnd.transformSceneOut(switchCardSkillLearnType);
		_CardInfoBottomWnd.transformSceneOut();
	}
	
	public void onClickSkillUpgrade(){ // switch to SkillUpgrade
		MainProcBase.procMgr.LockInput("CardInfo_Function");
		_CardInfoCenterWnd.transformSceneOut();
		_CardInfoTopWnd.transformSceneOut(switchCardSkillUpgradeType);
		_CardInfoBottomWnd.transformSceneOut();
	}

	private void switchCardInfoType(){
		_nowWnd = DefConst.CardInfoOpenWndType.CARDINFO;
		switchWnd();
	}
	
	/// <summary>
	/// Each page switch clears the selected materials, so a selection never carries from one page
	/// into another.
	/// </summary>
	private void switchCardUpgradeType(){
		_nowWnd = DefConst.CardInfoOpenWndType.CARDUPGRADE;
		_CardInfoCenterWnd.resetMaterialData();
		switchWnd();
	}

	private void switchCardEvoluctionType(){
		_nowWnd = DefConst.CardInfoOpenWndType.CARDEVOLUCTION;
		_CardInfoCenterWnd.resetMaterialData();
		switchWnd();
	}
	
	private void switchCardSkillLearnType(){
		_nowWnd = DefConst.CardInfoOpenWndType.CARDSKILLLEARN;
		_CardInfoCenterWnd.resetMaterialData();
		switchWnd();
	}
	
	private void switchCardSkillUpgradeType(){
		_nowWnd = DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE;
		_CardInfoCenterWnd.resetMaterialData();
		switchWnd();
	}

	/// <summary>
	/// Reapplies swipe permission, flushes lock changes, resets titles and visibility, fills the
	/// new page, then transitions the windows in. Only the top window reports the end of the
	/// transition, which frees input.
	/// </summary>
	private void switchWnd()
	{
		setDragEnable();
		CheckLockState();
		_CardInfoCenterWnd.setTitleText(false, false);
		_CardInfoCenterWnd.SetCenterObjVisible();
		_CardInfoBottomWnd.SetBottomObjVisible();
		_CardInfoBottomBtnWnd.SetBottomBtnObjVisible();
		switch(_nowWnd){
		case DefConst.CardInfoOpenWndType.CARDINFO:
			RefreshUIData();
			break;
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			UpdateUpgradeUI();
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			UpdateEvoluctionUI();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			UpdateSkillLearnUI();
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			UpdateSkillUpgradeUI();
			break;
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
		
		_CardInfoCenterWnd.transformSceneIn();
		_CardInfoTopWnd.transformSceneIn(CB_finishTransformSceneIn);
		_CardInfoBottomWnd.transformSceneIn();
	}
	
	/// <summary>
	/// Releases the CardInfo_Function lock taken by the onClick* page buttons, then lets the
	/// tutorial continue.
	/// </summary>
	void CB_finishTransformSceneIn()
	{
		MainProcBase.procMgr.UnLockInput("CardInfo_Function");
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}

	private void PopAndSwitchToProc( ArrayList arrayList = null){
		MainProcBase.procMgr.popAndSwitchToProc(arrayList, false);
	}
	
	/// <summary>
	/// Loads the selected materials into the center window, then has the bottom window compute the
	/// preview from them.
	/// </summary>
	public void UpdateUpgradeUI(){	// Upgrade page
		_CardInfoCenterWnd.updateMaterialData();
		RefreshCardUpgradeAndEvoluctionData();
	}
	public void UpdateEvoluctionUI(){	// Evoluction page
		_CardInfoCenterWnd.updateMaterialData();
		RefreshCardUpgradeAndEvoluctionData();
		_CardInfoTopWnd.setRibbonData(showData.name, _ShowData.nowRare, showData.isLock);
	}
	/// <summary>
	/// Skill pages set the slider from the exp needs of the current and next level. At the level
	/// limit, the next need equals the current one, so the bar has no range left to fill. Example:
	/// needs 900 and 1200 with exp 1000 give the range 900 to 1200.
	/// </summary>
	public void UpdateSkillLearnUI(){	// SkillLearn page
		_CardInfoCenterWnd.updateMaterialData();
		RefreshCardSkillLearnData();
		_CardInfoTopWnd.setRibbonData(showData.name, _ShowData.nowRare, showData.isLock);
		int levelUpCost = showData.getExpNeed(showData.level);
		int levelNextUpCost = showData.getExpNeed(showData.level+1);
		if(showData.level == showData.GetCardLevelLimit())
			levelNextUpCost = levelUpCost;
		_CardInfoBottomWnd.setSlider(levelUpCost,  showData.exp, levelNextUpCost, 0);
	}
	public void UpdateSkillUpgradeUI(){	// SkillUpgrade page
		_CardInfoCenterWnd.updateMaterialData();
		RefreshCardSkillUpgradeData();
		_CardInfoTopWnd.setRibbonData(showData.name, _ShowData.nowRare, showData.isLock);
		int levelUpCost = showData.getExpNeed(showData.level);
		int levelNextUpCost = showData.getExpNeed(showData.level+1);
		if(showData.level == showData.GetCardLevelLimit())
			levelNextUpCost = levelUpCost;
		_CardInfoBottomWnd.setSlider(levelUpCost,  showData.exp, levelNextUpCost, 0);
	}

	/// <summary>
	/// Fills the info view from showData; the two open types differ only in the first setTitleText
	/// flag. Equipment attack and HP are summed over weapon, armor and accessory. The second
	/// skill's bonus adds the value of every equipment skill entry whose ID equals skill02: a
	/// weapon entry of 5 and an accessory entry of 3 give 8.
	/// </summary>
	public void RefreshUIData(){
		if(openType == DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE) {
			_CardInfoCenterWnd.setTitleText(false, showData.isLock);
			_CardInfoTopWnd.setRibbonData(showData.name, showData.nowRare, showData.isLock);
			_CardInfoCenterWnd.setEquipData(showData.weaponSmallIconID, showData.weaponRarity,
			                                showData.armorSmallIconID, showData.armorRarity,
			                                showData.accessorySmallIconID, showData.accessoryRarity);
		}else{
			_CardInfoCenterWnd.setTitleText(true, showData.isLock);
			_CardInfoTopWnd.setRibbonData(showData.name, showData.nowRare, showData.isLock);
			_CardInfoCenterWnd.setEquipData(showData.weaponSmallIconID, showData.weaponRarity,
			                                showData.armorSmallIconID, showData.armorRarity,
			                                showData.accessorySmallIconID, showData.accessoryRarity);
		}
		_CardInfoCenterWnd.setCardIconData(showData.bigIconID, showData.nowRare);
		int totalAT = 0;
		int totalHP = 0;
		totalAT = showData.weaponAT + showData.armorAT + showData.accessoryAT;
		totalHP = showData.weaponHP + showData.armorHP + showData.accessoryHP;
		_CardInfoCenterWnd.setCardBaseData(showData.level, showData.hp, showData.extraHp, showData.attack, showData.extraAttack, totalHP, totalAT);
		_CardInfoBottomWnd.setNSkillData(showData.skillName01, showData.skillIcon01, showData.skillDescription01, showData.skillLevel01, 0);
		
		int tmpSkill02ExtraValue = 0;
		for(int i=0; i< showData.weaponSkillID.Count; i++)
		{
			if( showData.weaponSkillID[i] == showData.skill02)
			{
				tmpSkill02ExtraValue += showData.weaponSkillValue[i];
			}
		}
		for(int i=0; i< showData.armorSkillID.Count; i++)
		{
			if( showData.armorSkillID[i] == showData.skill02)
			{
				tmpSkill02ExtraValue += showData.armorSkillValue[i];
			}
		}
		for(int i=0; i< showData.accessorySkillID.Count; i++)
		{
			if( showData.accessorySkillID[i] == showData.skill02)
			{
				tmpSkill02ExtraValue += showData.accessorySkillValue[i];
			}
		}
		_CardInfoBottomWnd.setSSkillData(showData.skillName02, showData.skillIcon02, showData.skillDescription02, showData.skillLevel02, 0, tmpSkill02ExtraValue);
		
		// At the level limit, the next need is set equal to the current one, as on the skill
		// pages.
		int levelUpCost = showData.getExpNeed(showData.level);
		int levelNextUpCost = showData.getExpNeed(showData.level+1);
		if(showData.level == showData.GetCardLevelLimit())
			levelNextUpCost = levelUpCost;
		_CardInfoBottomWnd.setXpData(levelUpCost,  showData.exp, levelNextUpCost);
	}

	void RefreshCardUpgradeAndEvoluctionData(){
		_CardInfoBottomWnd.preCalculateUpdate();
	}
	
	void RefreshCardSkillLearnData(){
		_CardInfoBottomWnd.setSkillLearnData();
	}
	
	void RefreshCardSkillUpgradeData(){
		_CardInfoBottomWnd.setSkillUpgradeData();
	}
	
	/// <summary>
	/// Sends only when something was toggled and the final state differs from the recorded one,
	/// then records it so a second call sends nothing.
	/// </summary>
	public void CheckLockState(){
		if(lockCardList.Count+unlockCardList.Count>0){
			if(showData.isLock!=recordLockState){
				_CardInfoCenterWnd.sendLockRequest(lockCardList, unlockCardList);
				recordLockState = showData.isLock;
			}
		}
	}
	
	/// <summary>
	/// Takes the shown card's lock state as the baseline and drops pending changes; called whenever
	/// a different card is shown.
	/// </summary>
	private void InitLockInfo(){
		recordLockState = showData.isLock;
		lockCardList.Clear();
		unlockCardList.Clear();
	}

	/// <summary>
	/// Pushes the CheckList screen in the mode for the current page and passes this materialData
	/// array itself, so choices made there are visible here on return. Upgrade and skill upgrade
	/// pass the card UID; evolution and skill learn pass the card and the int 1.
	/// </summary>
	public void Open_SelectMaterial(){
		switch(_nowWnd){
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			DefConst.CheckListOpenType arg1 = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL;
			
			ArrayList arrayList1 = new ArrayList();
			arrayList1.Add( arg1 );
			arrayList1.Add( showData.UID );
			arrayList1.Add(materialData);
			ArrayList passArgs = arrayList1;
			
			MainProcBase.procMgr.pushAndSwitchToProc(eProcID.CheckList, passArgs);
			break;
		case DefConst.CardInfoOpenWndType.CARDEVOLUCTION:
			arg1 = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION;
			
			arrayList1 = new ArrayList();
			arrayList1.Add( arg1 );
			arrayList1.Add( showData );
			arrayList1.Add(materialData);
			arrayList1.Add(1);
			passArgs = arrayList1;

			MainProcBase.procMgr.pushAndSwitchToProc(eProcID.CheckList, passArgs);
			break;		
		case DefConst.CardInfoOpenWndType.CARDSKILLLEARN:
			arg1 = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN;
			
			arrayList1 = new ArrayList();
			arrayList1.Add( arg1 );
			arrayList1.Add( showData );
			arrayList1.Add(materialData);
			arrayList1.Add(1);
			passArgs = arrayList1;

			MainProcBase.procMgr.pushAndSwitchToProc(eProcID.CheckList, passArgs);
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			arg1 = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL;
			
			arrayList1 = new ArrayList();
			arrayList1.Add( arg1 );
			arrayList1.Add( showData.UID );
			arrayList1.Add(materialData);
			passArgs = arrayList1;

			MainProcBase.procMgr.pushAndSwitchToProc(eProcID.CheckList, passArgs);
			break;
		default:
			Debug.LogError("ProcCardInfo WndType Error");
			break;
		}
	}
	
	/// <summary>
	/// Opens the backpack's choice of pieces for one equipment slot of the player's own card, with
	/// the piece worn there offered to take off; the choice comes back as an EQUIPMENT parameter.
	/// </summary>
	public void Open_SelectEquipment(DefConst.EquipmentPositionType position, Equipment worn)
	{
		// Only the editable open type may change equipment.
		if(openType != DefConst.CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE)
			return;

		ArrayList passArgs = new ArrayList();
		passArgs.Add(ProcBackpack.WindowType.CHOOSE_EQUIPMENT);
		// A UID of 0 is passed when the slot is empty.
		passArgs.Add(worn == null ? 0 : (int)worn.UID);
		passArgs.Add(position);
		MainProcBase.procMgr.pushAndSwitchToProc(eProcID.Backpack, passArgs);
	}

	/// <summary>
	/// Shows the cost on the button window and stores it for the gold checks and the local
	/// deduction.
	/// </summary>
	public void ShowCostMoney(int cost){
		_CardInfoBottomBtnWnd.setCoinNum(cost);
		costMoney = cost;
	}

	/// <summary>
	/// Routes each tutorial button name to the window that owns it; unknown names are ignored.
	/// </summary>
	public override void SetEducationButton(string name)
	{
		switch(name)
		{
			case "btn01_LU":
			case "btn02_EV":
			case "ok_Upgrade":
			case "ok_Evolve":
				_CardInfoBottomBtnWnd.SetEducationButton(name);
				break;
			case "offering":
				_CardInfoCenterWnd.SetEducationButton(name);
				break;
			default:
				break;
		}
	}

	#region Perform
	/// <summary>
	/// Locks key input under its own key, shows the full-screen receiver over the bottom panel and
	/// plays the sound. It then attaches PlayCardEvolutionEffectOnFinished and the three panel
	/// resets to the last tween and plays every group-2 tween. EventDelegate.Set replaces the
	/// earlier onFinished handlers, so a previous effect's finish handler isn't run again.
	/// </summary>
	void PlayCardEvolutionEffect()
	{
		Debug.Log ("PlayCardUpgradeEffect");

		EldaTor.MainBaseBehaviour.procMgr.LockKeyInput("PlayCardEvolutionEffect");
		MainProcBase.procMgr.ShowFullScreenReceiver( _CardInfoBottomWnd.GetPanelGameObj() );
		EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1006");
		if(upgradeCardLastTween!=null)
		{
			EventDelegate.Set( upgradeCardLastTween.onFinished, PlayCardEvolutionEffectOnFinished );

			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoBottomWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoTopWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoCenterWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
		}

		foreach(UITweener tween_ in upgradeCard_tweens)
		{
			if(tween_.tweenGroup == 2)
			{
				tween_.Play(true);
			}
		}
	}
	
	/// <summary>
	/// Unlocks the key and applies the result. During education, fixed demo data is shown and the
	/// receiver is hidden later by FackEvolutionFinishProcess; otherwise the real card is reloaded
	/// and the receiver hidden here.
	/// </summary>
	void PlayCardEvolutionEffectOnFinished()
	{
		Debug.Log ("PlayCardEvolutionEffectOnFinished");

		EldaTor.MainBaseBehaviour.procMgr.UnLockKeyInput("PlayCardEvolutionEffect");

		if(PlayerData.instance.educationMgr.NowHasEducation)
		{
			UpdateFackEvoluctionData();
		}
		else
		{
			UpdateCardEvoluctionData();
			MainProcBase.procMgr.HideFullScreenReceiver( );
		}
		
		foreach(UITweener tween_ in upgradeCard_tweens)
		{
			if(tween_.tweenGroup == 2)
			{
				tween_.enabled = false; // reset evolution tween group
			}
		}
	}

	/// <summary>
	/// Shared by the card upgrade and skill upgrade replies; callback picks the finish handler. The
	/// receiver is not shown during education. On the upgrade page the exp bar performance also
	/// starts and runs alongside the tweens.
	/// </summary>
	void PlayCardUpgradeEffect(EventDelegate.Callback callback)
	{
		Debug.Log ("PlayCardUpgradeEffect");
		
		EldaTor.MainBaseBehaviour.procMgr.LockKeyInput("PlayCardUpgradeEffect");
		if(!PlayerData.instance.educationMgr.NowHasEducation)
		{
			MainProcBase.procMgr.ShowFullScreenReceiver( _CardInfoBottomWnd.GetPanelGameObj() );
		}		

		EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1007");

		if(upgradeCardLastTween!=null)
		{
			EventDelegate.Set( upgradeCardLastTween.onFinished, callback);

			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoBottomWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoTopWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
			EventDelegate.Add( upgradeCardLastTween.onFinished, _CardInfoCenterWnd.GetPanelGameObj().GetComponent<TweenResetAllChildInGroup>().ResetAll);
		}

		foreach(UITweener tween_ in upgradeCard_tweens)
		{
			if(tween_.tweenGroup == 2)
			{
				tween_.Play(true);
			}
		}

		if(DefConst.CardInfoOpenWndType.CARDUPGRADE == _nowWnd)
		{
			Main.Instance.StartCoroutine( CardUpgradeExpBarPerform() );
		}
	}
	
	/// <summary>
	/// Animates the exp slider from the old exp to newPC.exp across any levels gained, in about one
	/// second overall, because each segment's duration is its fill divided by totalReachAmount.
	/// Example with level needs 100, 200 and 400, old exp 150 (fill 0.5) and new exp 260: the first
	/// bar goes to 1 and addExp is 60. The first step is 0.5 wide. The loop adds one level with
	/// 60/200 = 0.3, so the total is 0.8, the first segment takes 0.625 s and the last takes 0.375
	/// s.
	/// </summary>
	IEnumerator CardUpgradeExpBarPerform()
	{
		levelCount = 0;
		skipLevelUp = false;
		
		int nowLevelNeed = showData.getExpNeed(showData.level);
		int nextLevelNeed = showData.getExpNeed(showData.level+1);
		
		// backup tmp Data
		upgradeTmpPC = new PC();
		// The snapshot keeps the level before the upgrade, which the loop and the skip callbacks
		// measure from.
		upgradeTmpPC.clone( showData );
		
		// setting
		nowExp = showData.exp;
		
		expStepFirstAmount = 0;
		expStepFinalAmount = 0;
		totalReachAmount = 0;
		float firstReachAmount = 0;
		float reachAmount = 0;
		
		// At the level limit the bar is simply full and the loop isn't entered unless addExp is
		// already positive.
		if(showData.level == showData.GetCardLevelLimit())
		{
			nextLevelNeed = nowLevelNeed;
			reachAmount = 1.0f;
		}
		else
		{
			int expBarlength = _CardInfoBottomWnd.newPC.exp;
			addExp = expBarlength - nowExp;
			// Fill of the current bar at the new exp; values above 1 mean the exp spills into
			// later levels, which the clamp cuts to one full bar.
			totalReachAmount = (float)(expBarlength - nowLevelNeed) / (float)(nextLevelNeed - nowLevelNeed);
			reachAmount = Mathf.Clamp(totalReachAmount, 0.0f, 1.0f);
			// Exp beyond the next level's need; zero or less means no level is crossed and only
			// the first segment plays.
			addExp = expBarlength - nextLevelNeed;
		}
		
		firstReachAmount = reachAmount;
		// Width of the first segment is measured from the slider's current fill, not from zero.
		expStepFirstAmount = reachAmount - _CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount;
		totalReachAmount = expStepFirstAmount;

		// Each pass takes one more level's range out of addExp. A full range adds one whole bar;
		// the last partial range adds its fraction and sets expStepFinalAmount, and that
		// subtraction ends the loop.
		while(addExp > 0)
		{
			levelCount++; // how many level change
			nowLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + levelCount);
			nextLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + levelCount + 1);
			reachAmount = 0;
			
			// Check if Max-Level
			if(upgradeTmpPC.level == upgradeTmpPC.GetCardLevelLimit())
			{
				nextLevelNeed = nowLevelNeed;
				reachAmount = 1.0f;
			}
			else
			{
				int currentExpRange = nextLevelNeed - nowLevelNeed;
				
				reachAmount = (float)addExp / (float)currentExpRange;
				reachAmount = Mathf.Clamp(reachAmount, 0.0f, 1.0f);
				
				if(addExp <= currentExpRange)
				{
					addExp -= currentExpRange;
					expStepFinalAmount = reachAmount;
					totalReachAmount += reachAmount;
				}
				else
				{
					addExp -= currentExpRange;
					totalReachAmount += 1.0f;
				}
			}
		}

		// At most 20 levels are animated; each dropped level removes one whole bar from the total.
		// For example, 25 levels with a total of 24.4 become 20 levels with 19.4.
		if(levelCount>20)
		{
			totalReachAmount = totalReachAmount - (levelCount - 20);
			levelCount = 20;
		}

		mySequence = new Sequence();
		// One full bar from 0 to 1, repeated levelCount - 1 times for the middle levels; its
		// completion runs HotTweenEndCallBackFunction for the last partial bar.
		mySequence.Append(HOTween.To( _CardInfoBottomWnd._upgradeSliderCurrentExp, 1 / totalReachAmount, new TweenParms().Prop("fillAmount", 1.0f).Ease(EaseType.Linear)));
		mySequence.loops = levelCount-1;
		mySequence.ApplyCallback(CallbackType.OnComplete, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(HotTweenEndCallBackFunction));
		// Waits 2.2 s before the first segment.
		yield return new WaitForSeconds(2.2f);

		// The first segment's completion decides what follows in HotTweenCallBackFunction.
		HOTween.To( _CardInfoBottomWnd._upgradeSliderCurrentExp, expStepFirstAmount / totalReachAmount,
		           new TweenParms().Prop("fillAmount", firstReachAmount).Ease(EaseType.Linear).OnComplete(HotTweenCallBackFunction));
	}
	
	void IK_ExpBarPerform(object args)
	{
		IK_Counter++;
		FinalExp = _CardInfoBottomWnd.newPC.exp;
		minExp = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + levelCount);
		nowExp = upgradeTmpPC.exp + expCount;
		if( nowExp >= FinalExp )
		{
			nowExp = FinalExp;
		}
		maxExp = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + levelCount + 1);
		addExp = FinalExp - nowExp;
		
		if(skipLevelUp)
		{
			nowExp = FinalExp;
		}
		
		float reachAmount = (float)(nowExp - minExp) / (float)(maxExp - minExp);
		Debug.Log("Exp Amount= "+_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount+" reachAmount = " + reachAmount);
		HOTween.To( _CardInfoBottomWnd._upgradeSliderCurrentExp, 0.05f,
		           new TweenParms().Prop("fillAmount", reachAmount).Ease(EaseType.Linear));
		
		if(!skipRedSlider)
			_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = (float)(nowExp + addExp - minExp) / (float)(maxExp - minExp);
		else
			_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0;
		
		if( nowExp >= FinalExp && !fuUnRegCbflag)
		{
			fuUnRegCbflag = true;
			Main.Instance.IkUnRegInvoke("CardInfoRegKey");
		}
		else
		{
			expCount = expCount + deltaExp;
				
			if(nowExp >= maxExp)
			{
				skipRedSlider = true;
				levelCount++;
			}
		}
	}

	/// <summary>
	/// After the first segment: on skip, both sliders jump to the final exp's fill, measured
	/// against the snapshot's level range, with a full bar and an empty add slider at the level
	/// limit. Otherwise more than one level plays the full-bar sequence from empty, exactly one
	/// goes straight to the last partial bar, and none stops here.
	/// </summary>
	void HotTweenCallBackFunction()
	{
		//----- sequence option
		if(skipLevelUp)
		{
			FinalExp = _CardInfoBottomWnd.newPC.exp;
			int nowLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level);
			int nextLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + 1);
			if (upgradeTmpPC.level == upgradeTmpPC.GetCardLevelLimit ()) {
				nextLevelNeed = nowLevelNeed;
				_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = 1.0f;
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0.0f;
			} else {
				float reachAmount = (float)(FinalExp - nowLevelNeed) / (float)(nextLevelNeed - nowLevelNeed);
				_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = reachAmount;
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = reachAmount;
			}
		}
		else
		{
			if(levelCount>1)
			{
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0;
				_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = 0;
				mySequence.Play();
			}
			else if(levelCount>0)
			{
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0;
				HotTweenEndCallBackFunction();
			}
		}
	}
	/// <summary>
	/// After the full bars: on skip it sets the final fill as HotTweenCallBackFunction does.
	/// Otherwise it empties the bar and fills it to expStepFinalAmount over that step's share of
	/// the time.
	/// </summary>
	void HotTweenEndCallBackFunction()
	{
		//----- sequence option
		if(skipLevelUp)
		{
			FinalExp = _CardInfoBottomWnd.newPC.exp;
			int nowLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level);
			int nextLevelNeed = upgradeTmpPC.getExpNeed(upgradeTmpPC.level + 1);
			if (upgradeTmpPC.level == upgradeTmpPC.GetCardLevelLimit ()) {
				nextLevelNeed = nowLevelNeed;
				_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = 1.0f;
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0.0f;
			} else {
				float reachAmount = (float)(FinalExp - nowLevelNeed) / (float)(nextLevelNeed - nowLevelNeed);
				_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = reachAmount;
				_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = reachAmount;
			}
		}
		else
		{
			_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = 0.0f;
			HOTween.To( _CardInfoBottomWnd._upgradeSliderCurrentExp, expStepFinalAmount / totalReachAmount,
			           new TweenParms().Prop("fillAmount", expStepFinalAmount).Ease(EaseType.Linear));
		}
		//-----
	}
	
	/// <summary>
	/// Applies the upgrade, continues the tutorial when one is active, hides the receiver, releases
	/// the key locked by PlayCardUpgradeEffect, and disables the group-2 tweens so they can be
	/// replayed.
	/// </summary>
	void PlayCardUpgradeEffectOnFinished()
	{
		UpdateCardUpgradeData();
		
		if(PlayerData.instance.educationMgr.NowHasEducation)
		{
			PlayerData.instance.educationMgr.CheckNeedEducation();
		}
		MainProcBase.procMgr.HideFullScreenReceiver( );
		EldaTor.MainBaseBehaviour.procMgr.UnLockKeyInput("PlayCardUpgradeEffect");
		
		foreach(UITweener tween_ in upgradeCard_tweens)
		{
			if(tween_.tweenGroup == 2)
			{
				tween_.enabled = false; // reset evolution tween group
			}
		}
	}

	/// <summary>
	/// Finish handler for the skill upgrade effect. It has the same cleanup as the card upgrade
	/// handler but applies the skill result.
	/// </summary>
	void PlaySkillUpgradeEffectOnFinished()
	{
		Debug.Log ("PlaySkillUpgradeEffectOnFinish");
		UpdateCardSkillUpgradeData();
		if(PlayerData.instance.educationMgr.NowHasEducation)
		{
			PlayerData.instance.educationMgr.CheckNeedEducation();
		}
		MainProcBase.procMgr.HideFullScreenReceiver( );
		// Same key as the "PlayCardUpgradeEffect" key locked by PlayCardUpgradeEffect,
		// which also starts this callback.
		EldaTor.MainBaseBehaviour.procMgr.UnLockKeyInput("PlayCardUpgradeEffect");
		
		foreach(UITweener tween_ in upgradeCard_tweens)
		{
			if(tween_.tweenGroup == 2)
			{
				tween_.enabled = false; // reset evolution tween group
			}
		}
	}
	

	/// <summary>
	/// Material flight performance, started here by Edu_PerformUpgrade. Empty slots are hidden one
	/// at a time, pausing materialDisappear for each; filled slots get a level-up effect. Filled
	/// icons then fly into the card while fading, and the card effect plays. On the upgrade page
	/// the stepwise bar update is then registered; on the skill upgrade page UpgradePerform2
	/// finishes. Without icons, the card sprite or an UpgradeParam, the result is applied at once.
	/// </summary>
	IEnumerator UpgradePerform()
	{
		// Init Object
		GameObject prefab = null;
		GameObject objEffect = null;
		
		// Init Center data
		cardSpriteCenterPoint = _CardInfoCenterWnd.sprite_Card.gameObject;
		upgradePararm = cardSpriteCenterPoint.GetComponent<UpgradeParam>();
		
		// Init Material data
		upgradeMaterialIcon = _CardInfoCenterWnd.GetUpgradeMaterialIcon();
		
		if(upgradeMaterialIcon.Length <= 0 ||
		   cardSpriteCenterPoint == null ||
		   upgradePararm == null)
		{
			if(_nowWnd == DefConst.CardInfoOpenWndType.CARDUPGRADE)
			{
				UpdateCardUpgradeData();
			}
			else if(_nowWnd == DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE)
			{
				UpdateCardSkillUpgradeData();
			}
			yield break;
		}
		
		if(!PlayerData.instance.educationMgr.NowHasEducation)
		{
			MainProcBase.procMgr.ShowFullScreenReceiver( _CardInfoBottomWnd.GetPanelGameObj());
		}

		
		upgradeMaterialPosition = new Vector3[6];
		// Assumes at least six icons, one per materialData column.
		for(int i=0;i<6;i++){
			// Get Material Init Position
			upgradeMaterialPosition[i] = new Vector3( upgradeMaterialIcon[i].transform.localPosition.x,
			                                         upgradeMaterialIcon[i].transform.localPosition.y,
			                                         0.0f);

			// Check Need to show
			if(materialData[0,i]<=0)
			{
				// Hide
				upgradeMaterialIcon[i].SetActive(false);
				yield return new WaitForSeconds(upgradePararm.materialDisappear);
			}
			else
			{
				// LvUpEffect Of Icons On Material
				prefab = WndBase.FindObjectDynamic("FX_CardLvUp_Icon", "fx");
				if(prefab != null)
				{
					objEffect = GameObject.Instantiate(prefab) as GameObject;

					objEffect.SetActive(false);
					objEffect.transform.SetParent(upgradeMaterialIcon[i].transform);
					objEffect.transform.localPosition = Vector3.zero;
					

					objEffect.SetActive(true);
					GameObject.Destroy(objEffect ,1.5f);
				}
			}
		}

		// Delay Before Material Move
		yield return new WaitForSeconds(upgradePararm.playMaterialIconMoveDelay);
		EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1007");
		// Material Move To Center
		TweenParms tweenCardMove = new TweenParms();
		// One TweenParms is shared by every icon: each flies to the card's world position and
		// shrinks to zero scale.
		tweenCardMove.Prop("position", cardSpriteCenterPoint.transform.position)
			.Prop("localScale", Vector3.zero);
		for(int i=0;i<6;i++){
			// Check Need to show
			if(materialData[0,i]>0)
			{
				HOTween.To ( upgradeMaterialIcon[i].transform, upgradePararm.materialIconMoveAndScaleDuration, tweenCardMove );
				
				// Alpha Tween
				TweenAlpha materialTweenAlpha = upgradeMaterialIcon[i].GetComponent<TweenAlpha>();
				if(materialTweenAlpha != null)
				{
					materialTweenAlpha.alpha = 1.0f;
					materialTweenAlpha.duration = upgradePararm.materialIconAlphaDuration;
					materialTweenAlpha.Play(false);
				}
			}
		}

		// Delay before Play Upgrade effect
		yield return new WaitForSeconds(upgradePararm.playMainCardEffectDelay);
		
		// UpgradeEffect Of Main Card
		prefab = WndBase.FindObjectDynamic("FX_CardLvUp_Complete", "fx");
		if(prefab != null)
		{
			objEffect = GameObject.Instantiate(prefab) as GameObject;
			objEffect.SetActive(false);
			objEffect.transform.parent = cardSpriteCenterPoint.transform.parent;
			objEffect.transform.localPosition = new Vector3( cardSpriteCenterPoint.transform.localPosition.x,
			                                                 cardSpriteCenterPoint.transform.localPosition.y,
			                                                 0.0f);

			objEffect.SetActive(true);
			GameObject.Destroy(objEffect, 2.0f);
		}

		// Delay Before Play Exp Perform
		yield return new WaitForSeconds(upgradePararm.playExpEffectDelay);
		

		if(DefConst.CardInfoOpenWndType.CARDUPGRADE == _nowWnd)
		{
			// CardInfoUpdate is registered under CardInfoRegKey and unregisters itself on reaching
			// FinalExp. The counters and flags reset below must be in place before its first call.
			Main.Instance.FuRegCb("CardInfoRegKey", CardInfoUpdate);
			levelCount = 0;
			expCount = 0;
			
			fuUnRegCbflag = false;
			skipLevelUp = false;
			skipRedSlider = false;
		}
		else if(DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE == _nowWnd)
		{
			yield return new WaitForSeconds(0.7f);
			UpgradePerform2();
		}

		if(PlayerData.instance.educationMgr.NowHasEducation)
		{
			yield return new WaitForSeconds(0.3f);
			PlayerData.instance.educationMgr.CheckNeedEducation();
		}
	}

	/// <summary>
	/// One step of the stepwise bar. It shows the snapshot exp plus expCount, capped at FinalExp,
	/// as a fill of the level levelCount above the card's level. Each step adds a tenth of that
	/// level's range plus 10, so a range of 200 adds 30. Reaching the next level's need advances
	/// levelCount and zeroes the add-exp slider; reaching FinalExp unregisters once.
	/// </summary>
	void CardInfoUpdate()
	{
		FinalExp = _CardInfoBottomWnd.newPC.exp;
		PC tmpData = new PC();
		tmpData.clone(showData);
		minExp = tmpData.getExpNeed(tmpData.level + levelCount);
		nowExp = tmpData.exp + expCount;
		if( nowExp >= FinalExp )
		{
			nowExp = FinalExp;
		}
		maxExp = tmpData.getExpNeed(tmpData.level + levelCount + 1);
		addExp = FinalExp - nowExp;
		
		if(skipLevelUp)
		{
			nowExp = FinalExp;
		}
		
		_CardInfoBottomWnd._upgradeSliderCurrentExp.fillAmount = (float)(nowExp - minExp) / (float)(maxExp - minExp);
		if(!skipRedSlider)
			_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = (float)(nowExp + addExp - minExp) / (float)(maxExp - minExp);
		else
			_CardInfoBottomWnd._upgradeSliderAddExp.fillAmount = 0;
		
		if( nowExp >= FinalExp && !fuUnRegCbflag)
		{
			fuUnRegCbflag = true;
			Main.Instance.FuUnRegCb("CardInfoRegKey");
		}
		else
		{
			int deltaExp = (maxExp - minExp) / 10;
			expCount += deltaExp + 10;
			//----
			if(nowExp >= maxExp)
			{
				skipRedSlider = true;
				levelCount++;
			}
			//----
		}

	}
	
	/// <summary>
	/// Ends UpgradePerform. On the upgrade page during education it only continues the tutorial;
	/// otherwise it applies the upgrade. In every case it hides the receiver.
	/// </summary>
	void UpgradePerform2()
	{
		Debug.Log ("UpgradePerform2");

		switch(_nowWnd)
		{
		case DefConst.CardInfoOpenWndType.CARDUPGRADE:
			if(PlayerData.instance.educationMgr.NowHasEducation)
			{
				PlayerData.instance.educationMgr.CheckNeedEducation();
			}
			else
			{
				UpdateCardUpgradeData();
			}
			break;
		case DefConst.CardInfoOpenWndType.CARDSKILLUPGRADE:
			UpdateCardSkillUpgradeData();
			break;
		default:
			Debug.LogError("no WndType" + _nowWnd);
			break;
		}
		
		MainProcBase.procMgr.HideFullScreenReceiver( );
	}

	/// <summary>
	/// Applies a finished upgrade. The bottom window moves its preview to the new card, the header
	/// is refreshed, materials are cleared, and showData is reloaded from PlayerData's record for
	/// the same UID.
	/// </summary>
	void UpdateCardUpgradeData()
	{
		Debug.Log ("UpdateCardUpgradeData() -----");
		
		// Update display data
		_CardInfoBottomWnd.setDataAfterUpgrade();	// Update nextPC to newPC
		
		MainProcBase.procMgr.RefreshUserInfo();
		_CardInfoCenterWnd.resetMaterialData();
		showData = PlayerData.instance.pcMgr.GetPC(showData.UID);	// Update showData

		RefreshCardUpgradeAndEvoluctionData();

		MainProcBase.procMgr.ShowAchievementComplete();
	}
	
	/// <summary>
	/// Only results 0 and 1 reach here. For 1, the stored card's second skill level goes up by one
	/// and showData is reloaded from it. For both results, costMoney is taken from gold locally and
	/// each selected material card is removed from PlayerData, before resetMaterialData runs.
	/// </summary>
	void UpdateCardSkillUpgradeData()
	{
		if(success==0)
		{
		}
		else if(success==1)
		{
			PC tmpData;
			tmpData = new PC();
			tmpData = PlayerData.instance.pcMgr.GetPC(showData.UID);
			tmpData.skillLevel02 ++;
			tmpData.clone(tmpData);
			showData = PlayerData.instance.pcMgr.GetPC(showData.UID);	// Update showData
		}

		// Update display data
		PlayerData.instance.gold -= costMoney;
		
		// Remove Material Cards
		for(int i=0;i<6;i++){
			if(materialData[0,i]>0)
				PlayerData.instance.pcMgr.RemovePC( (uint)materialData[0,i] );
		}
		
		MainProcBase.procMgr.RefreshUserInfo();
		_CardInfoCenterWnd.resetMaterialData();
		RefreshCardSkillUpgradeData();


		MainProcBase.procMgr.ShowAchievementComplete();
	}
	
	
	
	/// <summary>
	/// Flies the first material icon into the card with the evolution effects, then branches by
	/// page. The evolution page continues with the star animation in EvoluctionPerform2; skill
	/// learn waits 0.7 s and finishes in EvoluctionPerform3. Without icons or an EvoluctionParam,
	/// the result is applied at once and no key lock is taken.
	/// </summary>
	IEnumerator EvoluctionPerform()
	{
		// Init Object
		GameObject prefab = null;
		GameObject objEffect = null;
		
		// Init Center Data
		cardSpriteCenterPoint = _CardInfoCenterWnd.sprite_Card.gameObject;

		// Init Material data
		upgradeMaterialIcon = _CardInfoCenterWnd.GetUpgradeMaterialIcon();
		upgradeMaterialPosition = new Vector3[1];
		// Get Material Init Position
		upgradeMaterialPosition[0] = new Vector3(upgradeMaterialIcon[0].transform.localPosition.x, upgradeMaterialIcon[0].transform.localPosition.y, 0.0f);
		
		// Init Top star data
		evoluctionParam = cardSpriteCenterPoint.transform.GetComponent<EvoluctionParam>();
		
		
		if(upgradeMaterialIcon.Length <= 0 || upgradeMaterialPosition.Length <= 0 || evoluctionParam == null)
		{
			if(_nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION)
			{
				UpdateCardEvoluctionData();
			}
			else if(_nowWnd == DefConst.CardInfoOpenWndType.CARDSKILLLEARN)
			{
				UpdateCardSkillLearnData();
			}
			yield break;
		}
		
		// Avoid Touch
		MainProcBase.procMgr.LockKeyInput("EvoluctionPerform");
		
		MainProcBase.procMgr.ShowFullScreenReceiver( _CardInfoBottomWnd.GetPanelGameObj());
		
		
		// LvUpEffect Of Icons On Material
		prefab = WndBase.FindObjectDynamic("FX_CardLvUp_Icon", "fx");
		if(prefab != null)
		{
			objEffect = GameObject.Instantiate(prefab) as GameObject;
			objEffect.SetActive(false);
			objEffect.transform.SetParent(upgradeMaterialIcon[0].transform);
			objEffect.transform.localPosition = Vector3.zero;

			objEffect.SetActive(true);
			GameObject.Destroy(objEffect ,1.5f);
		}
		
		yield return new WaitForSeconds( evoluctionParam.playMaterialIconMoveDelay );
		
		
		// ---------Play Evolution Sound

		EldaTor.AudioMgr.Instance.Play2DSound("a2d_sn1006");
		
		// Material Move To Center
		TweenParms tweenMaterialMove = new TweenParms();
		tweenMaterialMove.Prop("position", cardSpriteCenterPoint.transform.position)
			.Prop("localScale", Vector3.zero);
		
		// Check Need to show
		if(materialData[0,0]>0)
		{
			HOTween.To ( upgradeMaterialIcon[0].transform, evoluctionParam.materialIconMoveAndScaleDuration, tweenMaterialMove );
			
			// Alpha Tween
			TweenAlpha materialTweenAlpha = upgradeMaterialIcon[0].GetComponent<TweenAlpha>();
			if(materialTweenAlpha != null)
			{
				materialTweenAlpha.alpha = 1.0f;
				materialTweenAlpha.duration = evoluctionParam.materialIconAlphaDuration;
				materialTweenAlpha.Play(false);
			}
		}
		
		
		// Delay before Play Upgrade effect
		yield return new WaitForSeconds(evoluctionParam.playMainCardEffectDelay);
		
		
		
		// UpgradeEffect Of Main Card
		prefab = WndBase.FindObjectDynamic("FX_CardEvolution", "fx");
		if(prefab != null)
		{
			objEffect = GameObject.Instantiate(prefab) as GameObject;
			objEffect.SetActive(false);
			objEffect.transform.parent = cardSpriteCenterPoint.transform.parent;
			objEffect.transform.localPosition = new Vector3( cardSpriteCenterPoint.transform.localPosition.x,
			                                                 cardSpriteCenterPoint.transform.localPosition.y - 30.0f,
			                                                 0.0f);

			objEffect.SetActive(true);
			GameObject.Destroy(objEffect, 2.5f);
		}
		
		// Delay Before Play Star Perform
		yield return new WaitForSeconds(evoluctionParam.playMainCardCompleteEffectDelay);
		
		// UpgradeCompleteEffect Of Main Card
		prefab = WndBase.FindObjectDynamic("FX_CardEvolution_Complete", "fx");
		if(prefab != null)
		{
			objEffect = GameObject.Instantiate(prefab) as GameObject;
			objEffect.SetActive(false);
			objEffect.transform.parent = cardSpriteCenterPoint.transform.parent;
			objEffect.transform.localPosition = new Vector3( cardSpriteCenterPoint.transform.localPosition.x,
			                                                 cardSpriteCenterPoint.transform.localPosition.y - 30.0f,
			                                                 0.0f);

			objEffect.SetActive(true);
			GameObject.Destroy(objEffect, 2.5f);
		}
		
		// Delay Before Play Star Perform
		yield return new WaitForSeconds(evoluctionParam.showStarEffectDelay);
		
		if(_nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION)
		{
			Main.Instance.StartCoroutine( EvoluctionPerform2() );
		}
		else if(DefConst.CardInfoOpenWndType.CARDSKILLLEARN == _nowWnd)
		{
			yield return new WaitForSeconds(0.7f);
			EvoluctionPerform3();
		}
	}
	
	/// <summary>
	/// Star animation. A star showing nowRare + 1 (showData still holds the card before it is
	/// reloaded in EvoluctionPerform3) starts at startStarScale, fades in, moves and scales onto
	/// the top window's star sprite, and fades out. The sprite is then set to the same value. A
	/// missing star object skips straight to EvoluctionPerform3.
	/// </summary>
	IEnumerator EvoluctionPerform2()
	{
		performStarObject = _CardInfoTopWnd._performStarObject;
		GameObject starObj = _CardInfoTopWnd.sprite_StarNum.gameObject;
		if(performStarObject == null || starObj == null)
		{
			EvoluctionPerform3();
			yield break;
		}
		
		performStarObjOriginalPos = new Vector3(performStarObject.transform.localPosition.x,
		                                        performStarObject.transform.localPosition.y,
		                                        0.0f);
		Vector3 starObjPos = new Vector3(starObj.transform.localPosition.x,
		                                 starObj.transform.localPosition.y,
		                                 0.0f);
		Vector3 originalScale = new Vector3(1.0f, 1.0f, 1.0f);
		UISprite starSprite = performStarObject.transform.FindChild("StarNum").GetComponent<UISprite>();
		starSprite.spriteName = (showData.nowRare+1).ToString();
		performStarObject.transform.localScale = new Vector3( evoluctionParam.startStarScale, evoluctionParam.startStarScale, evoluctionParam.startStarScale);
		performStarObject.SetActive(true);
		TweenAlpha tweenStarAlpha = performStarObject.GetComponent<TweenAlpha>();
		if( tweenStarAlpha != null)
		{
			tweenStarAlpha.alpha = 0.0f;
			tweenStarAlpha.duration = evoluctionParam.starFadeInDuration;
			tweenStarAlpha.Play(true);
		}
		yield return new WaitForSeconds(evoluctionParam.playStarEffectDelay);
		
		TweenParms tweenStarMove = new TweenParms();
		tweenStarMove.Prop("localPosition", starObjPos).Prop("localScale", originalScale);
		HOTween.To ( performStarObject.transform, evoluctionParam.starMoveAndScaleDuration, tweenStarMove );
		yield return new WaitForSeconds(evoluctionParam.playStarFadeOutDelay);
		
		tweenStarAlpha = performStarObject.GetComponent<TweenAlpha>();
		if(tweenStarAlpha != null)
		{
			tweenStarAlpha.alpha = 1.0f;
			tweenStarAlpha.duration = evoluctionParam.starFadeOutDuration;
			tweenStarAlpha.Play(false);
		}
		
		// after tweenStarAlpha->perform,  reset data
		_CardInfoTopWnd.sprite_StarNum.spriteName = (showData.nowRare+1).ToString();
		yield return new WaitForSeconds(evoluctionParam.materialIconAndStarResetDelay);
		
		EvoluctionPerform3();
	}
	
	/// <summary>
	/// Applies the result: the education demo data or the reloaded card on the evolution page, the
	/// learned skill on the skill learn page. It resets the star object, then puts the first
	/// material icon back at its stored position, full scale and opaque, hides the receiver and
	/// releases the EvoluctionPerform key.
	/// </summary>
	void EvoluctionPerform3()
	{
		//CheckData
		if(_nowWnd == DefConst.CardInfoOpenWndType.CARDEVOLUCTION)
		{
			// Edu
			if(PlayerData.instance.educationMgr.NowHasEducation)
			{
				UpdateFackEvoluctionData();
			}
			else
			{
				UpdateCardEvoluctionData();
			}

			if(performStarObject != null)
			{
				performStarObject.SetActive(false);
				performStarObject.transform.localPosition = performStarObjOriginalPos;
				performStarObject.transform.localScale = new Vector3( evoluctionParam.startStarScale, evoluctionParam.startStarScale, evoluctionParam.startStarScale);
			}
		}
		else if(DefConst.CardInfoOpenWndType.CARDSKILLLEARN == _nowWnd)
		{
			UpdateCardSkillLearnData();
		}
		
		// ReSet
		upgradeMaterialIcon[0].transform.localPosition = upgradeMaterialPosition[0];
		upgradeMaterialIcon[0].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		TweenAlpha temTween = upgradeMaterialIcon[0].GetComponent<TweenAlpha>();
		if(temTween != null)
		{
			temTween.duration = 0.0f;
			temTween.Play(true);
		}
		upgradeMaterialIcon[0].SetActive(true);
		TweenAlpha materialTweenAlpha = upgradeMaterialIcon[0].GetComponent<TweenAlpha>();
		materialTweenAlpha.alpha = 1.0f;
		
		MainProcBase.procMgr.HideFullScreenReceiver();
		EldaTor.MainBaseBehaviour.procMgr.UnLockKeyInput("EvoluctionPerform");
	}

	/// <summary>
	/// Keeps the demo result on screen for 1.5 s before hiding the receiver and continuing the
	/// tutorial.
	/// </summary>
	IEnumerator FackEvolutionFinishProcess()
	{
		yield return new WaitForSeconds( 1.5f );
		MainProcBase.procMgr.HideFullScreenReceiver( );
		PlayerData.instance.educationMgr.CheckNeedEducation();
	}
	/// <summary>
	/// Tutorial-only result. Instead of reloading showData, it takes PlayerData's card for 1,
	/// applies the fixed arguments 21 and 2, and shows it with fixed star sprite names. The
	/// receiver is hidden by FackEvolutionFinishProcess.
	/// </summary>
	void UpdateFackEvoluctionData()
	{
		// Update display data
		_CardInfoBottomWnd.setDataAfterUpgrade();	// Update nextPC to newPC
		_CardInfoCenterWnd.resetMaterialData();
		
		PC tmpArr = PlayerData.instance.pcMgr.GetPC( 1 );
		tmpArr.UpdateAttrbuiteByLevelAndRare( 21, 2 );
		_CardInfoBottomWnd.setCardEvoluctionData(tmpArr, tmpArr);
		_CardInfoCenterWnd.setCardIconData(tmpArr.bigIconID ,2);
		
		// Set Top star
		performStarObject = _CardInfoTopWnd._performStarAnimationObject;
		UISprite temSprite = performStarObject.transform.FindChild("StarNum").GetComponent<UISprite>();
		temSprite.spriteName = "small_red_num2";
		performStarObject.SetActive(true);
		_CardInfoTopWnd.sprite_StarNum.spriteName = "small_red_num2";
		
		Main.Instance.StartCoroutine( FackEvolutionFinishProcess() );
	}
	
	/// <summary>
	/// Reloads showData after evolution. The icon and both star sprites are then set from the new
	/// nowRare, each sprite name being a fixed prefix plus nowRare's digits.
	/// </summary>
	void UpdateCardEvoluctionData()
	{
		// Update display data
		_CardInfoBottomWnd.setDataAfterUpgrade();	// Update nextPC to newPC
		
		MainProcBase.procMgr.RefreshUserInfo();
		_CardInfoCenterWnd.resetMaterialData();
		showData = PlayerData.instance.pcMgr.GetPC(showData.UID);	// Update showData

		RefreshCardUpgradeAndEvoluctionData();
		_CardInfoCenterWnd.setCardIconData(showData.bigIconID ,showData.nowRare);
		
		// Set Top star
		performStarObject = _CardInfoTopWnd._performStarAnimationObject;
		UISprite temSprite = performStarObject.transform.FindChild("StarNum").GetComponent<UISprite>();
		temSprite.spriteName = "small_red_num" + showData.nowRare.ToString();
		performStarObject.SetActive(true);
		_CardInfoTopWnd.sprite_StarNum.spriteName = "small_red_num" + showData.nowRare.ToString();
		MainProcBase.procMgr.ShowAchievementComplete();
	}
	
	/// <summary>
	/// Applies a learned skill: the bottom window moves to the new card, showData is reloaded and
	/// the skill learn page is redrawn.
	/// </summary>
	void UpdateCardSkillLearnData()
	{
		// Update display data
		_CardInfoBottomWnd.setDataAfterUpgrade();	// Update nextPC to newPC
		
		MainProcBase.procMgr.RefreshUserInfo();
		_CardInfoCenterWnd.resetMaterialData();
		showData = PlayerData.instance.pcMgr.GetPC(showData.UID);	// Update showData
		
		RefreshCardSkillLearnData();
		MainProcBase.procMgr.ShowAchievementComplete();
	}

	/// <summary>
	/// Builds new Equipment objects holding only UID, equipment ID and wearer, so later changes to
	/// the live pieces don't alter this record. A duplicate UID in the list would throw in
	/// Dictionary.Add.
	/// </summary>
	void CopyEquipmentList()
	{
		dicOriEquipment.Clear();
		
		List<Equipment> tmpAllEquipment = new List<Equipment>();
		tmpAllEquipment = PlayerData.instance.equipmentMgr.GetEquipmentList();
		for(int i=0;i<tmpAllEquipment.Count;i++)
		{
			Equipment tmpEquipment = new Equipment();
			tmpEquipment.UID = tmpAllEquipment[i].UID;
			tmpEquipment.EquipmentID = tmpAllEquipment[i].EquipmentID;
			tmpEquipment.WearingCardUid = tmpAllEquipment[i].WearingCardUid;
			dicOriEquipment.Add(tmpEquipment.UID, tmpEquipment);
		}
	}
	#endregion 
}
