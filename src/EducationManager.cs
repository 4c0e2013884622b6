using UnityEngine;
using System.Collections;
using EldaTor;

/// <summary>
/// Drives the tutorial. Screens call CheckNeedEducation whenever they have settled; the manager
/// then runs the next step if the current screen is the one that step belongs to, and otherwise
/// waits. A step either moves to another screen, or points at one button (NeedToTouch): a copy of
/// the button is shown over a mask, and a tap on the copy runs the step's callback.
///
/// Phases, as OrderStep and the server's beginner guide status count them:
/// 0 opening: the story and the choice of a cat (Education screen);
/// 1 guided play: a team and the tutorial fight, a level-up, a card draw in the shop, an evolution,
///   then the team name (Education screen);
/// 2 named: the tutorial is reported finished and ends on a congratulation.
/// Each phase reached is reported with requestBeginnerGuildStatus; the reply calls
/// CheckNeedEducation again, and the tutorial goes on from there.
/// </summary>
public class EducationManager
{
	public delegate void FuncPtr();

	// OrderStep values.
	private const int ORDER_OPENING = 0;
	private const int ORDER_GUIDE = 1;
	private const int ORDER_NAMED = 2;

	// The three cats the player picks from, in the order the choice screen shows them.
	private static readonly string[] NekoBigIcon = { "c001a", "c013a", "c025a" };

	// Tutorial fight (FightWaveTable id) and the congratulation text (StrEducationTable id).
	private const int EDUCATION_FIGHT_WAVE = 1;
	private const int EDUCATION_FINISH_SAY = 4001;

	// ProcCongratulation's end action that hands back to the tutorial.
	private const int CONGRATULATION_END_EDUCATION = 1;

	/// <summary>
	/// Steps of the tutorial, in order. Each runs on one screen.
	/// </summary>
	private enum Step
	{
		OPENING,            // Education: story, then the cat choice
		TEAM_MENU,          // Education: open the card menu
		TEAM_BTN,           // CardMenu: "Btn_Team"
		TEAM_SELECT,        // DevTeamDeploy: "selectTeamMember"
		TEAM_MEMBER,        // CheckList: "SelectMember"
		TEAM_OK,            // CheckList: "btnOK"
		TEAM_FIGHT_BTN,     // DevTeamDeploy: "fightBtn"
		FIGHT,              // DevTeamDeploy: the tutorial fight
		LVUP_MENU,          // None (the fight was left): open the card menu
		LVUP_BTN,           // CardMenu: "Btn_LVUP"
		LVUP_MAIN,          // CheckList: "MainCardLV"
		LVUP_OFFER,         // CardInfo: "offering"
		LVUP_MATERIAL,      // CheckList: "AddExp"
		LVUP_OK,            // CheckList: "btnOK"
		LVUP_DECIDE,        // CardInfo: "ok_Upgrade"
		SHOP_BTN,           // CardInfo: back to the main page, the shop button
		SHOP_OPEN,          // MainPage: open the shop
		SHOP_DRAW,          // Shop: "btnCaChya"
		EVOLVE_MENU,        // Shop: open the card menu
		EVOLVE_BTN,         // CardMenu: "Btn_Evolve"
		EVOLVE_MAIN,        // CheckList: "MainCardEV"
		EVOLVE_OFFER,       // CardInfo: "offering"
		EVOLVE_MATERIAL,    // CheckList: "Evolve"
		EVOLVE_OK,          // CheckList: "btnOK"
		EVOLVE_DECIDE,      // CardInfo: "ok_Evolve"
		NAME,               // CardInfo: the team name screen
		NAME_DONE,          // Education: report the name
		CONGRATULATION,     // Education: the closing congratulation
		FINISH,             // Congratulation: leave the tutorial
	}

	// Screen each step runs on.
	private static readonly eProcID[] StepProc =
	{
		eProcID.Education,
		eProcID.Education,
		eProcID.CardMenu,
		eProcID.DevTeamDeploy,
		eProcID.CheckList,
		eProcID.CheckList,
		eProcID.DevTeamDeploy,
		eProcID.DevTeamDeploy,
		eProcID.None,
		eProcID.CardMenu,
		eProcID.CheckList,
		eProcID.CardInfo,
		eProcID.CheckList,
		eProcID.CheckList,
		eProcID.CardInfo,
		eProcID.CardInfo,
		eProcID.MainPage,
		eProcID.Shop,
		eProcID.Shop,
		eProcID.CardMenu,
		eProcID.CheckList,
		eProcID.CardInfo,
		eProcID.CheckList,
		eProcID.CheckList,
		eProcID.CardInfo,
		eProcID.CardInfo,
		eProcID.Education,
		eProcID.Education,
		eProcID.Congratulation,
	};

	// Button each pointing step names to its screen's SetEducationButton; null for other steps.
	private static readonly string[] StepButton =
	{
		null,
		null,
		"Btn_Team",
		"selectTeamMember",
		"SelectMember",
		"btnOK",
		"fightBtn",
		null,
		null,
		"Btn_LVUP",
		"MainCardLV",
		"offering",
		"AddExp",
		"btnOK",
		"ok_Upgrade",
		null,
		null,
		"btnCaChya",
		null,
		"Btn_Evolve",
		"MainCardEV",
		"offering",
		"Evolve",
		"btnOK",
		"ok_Evolve",
		null,
		null,
		null,
		null,
	};

	private bool _nowHasEducation = false;
	private Step _step = Step.OPENING;

	// Waiting for a tap on the pointed button, or for the server to take a reported phase.
	private bool _waitTouch = false;
	private bool _waitReply = false;

	private FuncPtr _callBackFunc = null;

	/// <summary>
	/// Arguments the pointed button's callback reads (the item it points at).
	/// </summary>
	public ArrayList CB_param = null;

	/// <summary>
	/// The cat chosen on the choice screen (0 to 2); -1 before the choice.
	/// </summary>
	public int countFlag = -1;

	/// <summary>
	/// Tutorial phase: 0 opening, 1 guided play, 2 named.
	/// </summary>
	public int OrderStep = ORDER_OPENING;

	/// <summary>
	/// The team name the player typed on the name screen.
	/// </summary>
	public string TeamName = string.Empty;

	public EducationManager()
	{
	}

	/// <summary>
	/// True while the tutorial runs.
	/// </summary>
	public bool NowHasEducation
	{
		get { return _nowHasEducation; }
	}

	/// <summary>
	/// Picks up the tutorial where the server says the player left it: from the start, or, once the
	/// cat was chosen, from the start of the guided play. A named player has no tutorial.
	/// </summary>
	public void initEducation()
	{
		OrderStep = PlayerData.instance.beginnerGuideStatus;
		_nowHasEducation = (OrderStep < ORDER_NAMED);
		_waitTouch = false;
		_waitReply = false;
		_callBackFunc = null;
		CB_param = null;

		if (OrderStep == ORDER_OPENING)
		{
			countFlag = -1;
			_step = Step.OPENING;
		}
		else
		{
			countFlag = PlayerData.instance.characterOption;
			_step = Step.TEAM_MENU;
		}
	}

	/// <summary>
	/// Runs the next tutorial step if it belongs to the current screen.
	/// </summary>
	public void CheckNeedEducation()
	{
		if (!_nowHasEducation)
			return;
		if (_waitTouch)
			return;

		// The only call while a phase is being reported is the server's reply. The opening and the
		// start of the guided play (where a resumed tutorial begins) run from any screen.
		if (_waitReply)
		{
			_waitReply = false;
		}
		else if (_step > Step.TEAM_MENU && MainBaseBehaviour.procMgr.curProcID != StepProc[(int)_step])
		{
			return;
		}

		Step step = _step;

		string button = StepButton[(int)step];
		if (button != null)
		{
			// The shop hands the end of its slide-in to the tutorial (WndShop.transformSceneIn).
			if (step == Step.SHOP_DRAW)
				MainBaseBehaviour.procMgr.finishTransformSceneIn();
			_step = step + 1;
			MainBaseBehaviour.procMgr.curProc.SetEducationButton(button);
			return;
		}

		switch (step)
		{
			case Step.OPENING:
				if (countFlag < 0)
				{
					// Until a cat is chosen the story screen stays.
					if (MainBaseBehaviour.procMgr.curProcID != eProcID.Education)
					{
						SwitchToEducation(ProcEducation.WndType.TYPE_STORY);
					}
					return;
				}
				OrderStep = ORDER_GUIDE;
				_step = Step.TEAM_MENU;
				ReportStep(countFlag.ToString());
				break;

			case Step.TEAM_MENU:
			case Step.LVUP_MENU:
			case Step.EVOLVE_MENU:
				// The tutorial fight and the draw locked input when they began
				// (FightManager.InitFightEducation, the key dropped on the box in WndShopPerformance).
				if (step != Step.TEAM_MENU)
					MainBaseBehaviour.procMgr.UnLockInput("defaultKey");
				_step = step + 1;
				MainBaseBehaviour.procMgr.mainWnd.Show();
				MainBaseBehaviour.procMgr.switchToProc(eProcID.CardMenu, new ArrayList());
				break;

			case Step.FIGHT:
				_step = step + 1;
				Main.Instance.fightMgr.InitFightEducation(EDUCATION_FIGHT_WAVE);
				Main.Instance.fightMgr.StartEducationFight();
				break;

			case Step.SHOP_BTN:
				// The level-up locked input when it began (ProcCardInfo.Edu_PerformUpgrade).
				MainBaseBehaviour.procMgr.UnLockInput("defaultKey");
				_step = step + 1;
				MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, new ArrayList());
				MainBaseBehaviour.procMgr.mainWnd.Show();
				MainBaseBehaviour.procMgr.mainWnd.SetEducationButton("_btn_14Main_Shop_Item");
				break;

			case Step.SHOP_OPEN:
				// The shop opens as its tab opens it: with the store's answer.
				_step = step + 1;
				NetRequest.instance.requestLoadStoreInfo();
				break;

			case Step.NAME:
				// The evolution locked input when it began (ProcCardInfo.Edu_PerformEvolve).
				MainBaseBehaviour.procMgr.UnLockInput("defaultKey");
				_step = step + 1;
				SwitchToEducation(ProcEducation.WndType.TYPE_NAME);
				break;

			case Step.NAME_DONE:
				// The name screen sets OrderStep once a name is confirmed.
				if (OrderStep != ORDER_NAMED)
					return;
				_step = step + 1;
				PlayerData.instance.nickName = TeamName;
				ReportStep(TeamName);
				break;

			case Step.CONGRATULATION:
				{
					_step = step + 1;
					ArrayList param = new ArrayList();
					param.Add(CONGRATULATION_END_EDUCATION);
					param.Add(EDUCATION_FINISH_SAY);
					MainBaseBehaviour.procMgr.switchToProc(eProcID.Congratulation, param);
				}
				break;

			case Step.FINISH:
				_nowHasEducation = false;
				MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, new ArrayList());
				MainBaseBehaviour.procMgr.mainWnd.Show();
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Points at a button: a copy of target is shown over a mask, with the arrow below it when
	/// aspect is negative. A tap on the copy runs cbFunc (cbParam holds its arguments); without a
	/// callback the tutorial simply goes on.
	/// </summary>
	public void NeedToTouch(GameObject target, FuncPtr cbFunc = null, ArrayList cbParam = null, float aspect = 1f)
	{
		_callBackFunc = cbFunc;
		CB_param = cbParam;
		_waitTouch = true;

		MainBaseBehaviour.procMgr.ShowBtnFunc(target, aspect);
	}

	/// <summary>
	/// The pointed button's copy was tapped: the mask goes and the step's callback runs.
	/// </summary>
	public void OnClickTheBtn()
	{
		_waitTouch = false;

		MainBaseBehaviour.procMgr.HideFullScreenReceiver();
		MainBaseBehaviour.procMgr.SetBlackMask(false);

		FuncPtr cb = _callBackFunc;
		_callBackFunc = null;

		if (cb != null)
		{
			cb();
		}
		else
		{
			CheckNeedEducation();
		}
	}

	/// <summary>
	/// Big card icon of the chosen cat.
	/// </summary>
	public string GetNekoBigIcon()
	{
		return NekoBigIcon[countFlag];
	}

	/// <summary>
	/// Gives the player a new card made on the client for the tutorial: level 1 at the card's own
	/// rarity, with its values from the card tables. pc is filled in and added to the player's cards.
	/// </summary>
	public void CreatNewCard(uint uid, uint cardID, ref PC pc)
	{
		CardRow cardRow = DesignTableMgr.Instance.GetCardData(cardID);

		pc.UID = uid;
		pc.CardID = cardID;
		pc.originalRare = cardRow.rank;
		pc.exp = 0;
		pc.skill02 = cardRow.skill2;
		pc.skillLevel02 = 1;
		pc.UpdateAttrbuiteByLevelAndRare(1, cardRow.rank);

		PlayerData.instance.pcMgr.AddPC(pc);
	}

	private void SwitchToEducation(ProcEducation.WndType wndType)
	{
		ArrayList param = new ArrayList();
		param.Add((int)wndType);
		MainBaseBehaviour.procMgr.switchToProc(eProcID.Education, param);
	}

	/// <summary>
	/// Tells the server the phase reached, with the value chosen in it. Without a network nothing
	/// answers, so the tutorial goes on at once.
	/// </summary>
	private void ReportStep(string data)
	{
		PlayerData.instance.beginnerGuideStatus = OrderStep;

		_waitReply = true;
		NetRequest.instance.requestBeginnerGuildStatus(OrderStep.ToString(), data);

		if (!GlobalData.instance.USE_NETWORK)
		{
			CheckNeedEducation();
		}
	}
}
