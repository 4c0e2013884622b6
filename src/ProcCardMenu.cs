/*
 * Builds the card hub menu. It fills a table of eight entries keyed by WindowType's int value,
 * shows them in one window, and on a click pushes the matching process with a parameter list. Most
 * entries open the CheckList process in view mode, with a CardInfoOpenWndType naming the card
 * screen that follows. Sell and lock open it in their selection modes, and team deploy pushes
 * DevTeamDeploy with a helper, the decks and position 0. SwitchToTeam, SwitchToLVUP and
 * SwitchToEvolve repeat the team, level-up and evolution branches outside the click handler.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using EldaTor;

using static DefConst;

public class ProcCardMenu : ProcBase
{
	/// <summary>
	/// The int values 0 to 7 serve as dictionary keys and as the keyValue that OnClickGmaeObject
	/// casts back.
	/// </summary>
	public enum WindowType
	{
		CARD_LIST,
		TEAM_DEPLOY,

		CARD_UPGRADE,
		CARD_EVOLUCTION,

		SKILL_LEARN,
		SKILL_UPGRADE,

		SELL_CARD,
		LOCK_CARD,
	}

	/// <summary>
	/// Pairs a menu key with its display text.
	/// </summary>
	public struct CardMenu
	{
		public int id;
		public string name;
	}

	WndCardMenu _cardMenuWnd		= null;
	/// <summary>
	/// Rebuilt from scratch in every InitSetting; Dictionary.Add throws on a repeated key, so each
	/// WindowType may be added only once.
	/// </summary>
	public Dictionary<int, CardMenu> _cardMenuList	= null;

	protected override void V_Proc_Create ()
	{
		bEnableAddWnd = true;

		_cardMenuWnd	= new WndCardMenu( this );
		AddWnd( "CardMenuWnd", _cardMenuWnd );

		bEnableAddWnd = false;
	}

	protected override void V_Create_End ()
	{
	}

	public override void ReadParamater( ArrayList tmpParList )
	{
	}

	public override void InitSetting ()
	{
		_cardMenuList = new Dictionary<int, CardMenu>();

		// One struct variable is reused, but Add stores a copy, so changing its fields afterwards
		// leaves the earlier entries unchanged.
		CardMenu cardMenu;

		cardMenu.id = (int)WindowType.CARD_LIST;
		cardMenu.name = DefString.ViewCardDetail;
		_cardMenuList.Add( cardMenu.id, cardMenu );

		cardMenu.id = (int)WindowType.TEAM_DEPLOY;
		cardMenu.name = DefString.Team;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.CARD_UPGRADE;
		cardMenu.name = DefString.CardLevelUp;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.CARD_EVOLUCTION;
		cardMenu.name = DefString.CardEvolution;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.SKILL_LEARN;
		cardMenu.name = DefString.SkillLearn;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.SKILL_UPGRADE;
		cardMenu.name = DefString.SkillLevelUp;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.SELL_CARD;
		cardMenu.name = DefString.SellCard;
		_cardMenuList.Add( cardMenu.id, cardMenu );
		
		cardMenu.id = (int)WindowType.LOCK_CARD;
		cardMenu.name = DefString.defaultStr0457;
		_cardMenuList.Add( cardMenu.id, cardMenu );

		Main.Instance.backgroundMgr.ShowByProcID();

		_cardMenuWnd.setConfigScrollView();

		// Return button on the left, none on the right; a left click goes to OnClickLeftBtn.
		MainBaseBehaviour.procMgr.ShowMainTitleBarByType( 
									DefConst.DefString.Cards,
									DefConst.TitleBtnType.RETURN,
									DefConst.TitleBtnType.NONE, OnClickLeftBtn ); 
	}
	public override void Show ()
	{
		_cardMenuWnd.visible = true;

		// Refreshes the page on every Show, not only at setup.
		_cardMenuWnd.setPage();
	}
	public override void Hide ()
	{
		_cardMenuWnd.visible = false;

	}

	protected override void V_Proc_Destroy ()
	{
	}

	protected override void V_OnNguiEvent(aNguiEvent e)
	{
	}

	protected override void V_onNetReplySubjectNotify( UjSubject suject, eSubjectKind notifyKind, ArrayList args )
	{
	}

	public void OnClickGmaeObject( int keyValue )
	{
		ArrayList parList;
		switch( (WindowType)keyValue )
		{
		case WindowType.CARD_LIST:
			// Pushes the check list only when CardList is not the current process, and adds no
			// window type, unlike the upgrade branches.
			if( MainBaseBehaviour.procMgr.curProcID != eProcID.CardList )
			{
				parList = new ArrayList();
				parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
				MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			}

			break;
		case WindowType.TEAM_DEPLOY:
			// DevTeamDeploy reads: open type, helper PC looked up from the deck manager's helper
			// UID, the deck array, and starting position 0.
			TeamDeployOpenType type = TeamDeployOpenType.TEAMDEPLOY_MAINPANEL;
			uint helperUID = PlayerData.instance.deckMgr.GetHelperUID();
			PC helperPC = PlayerData.instance.pcMgr.GetPC( helperUID );
			int[,] teams = PlayerData.instance.deckMgr.GetDecks();
			int position = 0;
			parList = new ArrayList();
			parList.Add( type );
			parList.Add( helperPC );
			parList.Add( teams );
			parList.Add( position );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.DevTeamDeploy, parList );
			break;

		case WindowType.CARD_UPGRADE:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
			// The second element tells the check list which card screen to lead into.
			parList.Add( CardInfoOpenWndType.CARDUPGRADE );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;

		case WindowType.CARD_EVOLUCTION:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
			parList.Add( CardInfoOpenWndType.CARDEVOLUCTION );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;

		case WindowType.SKILL_LEARN:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
			parList.Add( CardInfoOpenWndType.CARDSKILLLEARN );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;
		
		case WindowType.SKILL_UPGRADE:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
			parList.Add( CardInfoOpenWndType.CARDSKILLUPGRADE );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;

		case WindowType.SELL_CARD:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;

		case WindowType.LOCK_CARD:
			parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK );
			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
			break;

		default:
			// An unmapped key is logged and nothing is pushed.
			Debug.LogError( "Get CardMenu Type Error" );
			break;
		}
	}

	public void OnClickLeftBtn()
	{
		// Switches to the main page, replacing the stack rather than pushing, unless the main page
		// is already current.
		if( MainBaseBehaviour.procMgr.curProcID != eProcID.MainPage )
		{
			ArrayList parList = new ArrayList();
			MainBaseBehaviour.procMgr.switchToProc( eProcID.MainPage, parList );
		}
	}

	protected override void V_TransformSceneOut()
	{
		// A single animation, so the callback reports completion directly, with no counter.
		_cardMenuWnd.transformSceneOut( finishTransformSceneOut );
	}

	//transform out animation done!
	void finishTransformSceneOut()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}

	//transform in proc!!
	protected override void V_TransformSceneIn()
	{
		_cardMenuWnd.transformSceneIn( finishTransformSceneIn );
	}
	
	void finishTransformSceneIn()
	{
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}

	protected override void V_LockInput()
	{
		_cardMenuWnd.LockInput();
	}
	
	protected override void V_UnlockInput()
	{
		_cardMenuWnd.UnlockInput();
	}

	public override void SetEducationButton( string name )
	{
		// Only these three button names are forwarded to the window; any other name is ignored.
		switch( name )
		{
		case "Btn_Team":
			_cardMenuWnd.SetEducationButton( name );
			break;
		case "Btn_LVUP":
			_cardMenuWnd.SetEducationButton( name );
			break;
		case "Btn_Evolve":
			_cardMenuWnd.SetEducationButton( name );
			break;
		default:
			break;
		}
	}

	public void SwitchToTeam()
	{
		// Turns on the message box black mask before the switch.
		MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask( true, -1f );

		TeamDeployOpenType type = TeamDeployOpenType.TEAMDEPLOY_MAINPANEL;
		// Looks up the helper by the fixed UID 1u rather than by the deck manager's helper UID
		// used in OnClickGmaeObject.
		PC helperPC				= PlayerData.instance.pcMgr.GetPC( 1u );
		int[,] teams = PlayerData.instance.deckMgr.GetDecks();
		int position	= 0;
		parList = new ArrayList();
		parList.Add( type );
		parList.Add( helperPC );
		parList.Add( teams );
		parList.Add( position );
		MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.DevTeamDeploy, parList );
	}

	public void SwitchToLVUP()
	{
		// Same parameters as the CARD_UPGRADE branch of OnClickGmaeObject.
		parList = new ArrayList();
		parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
		parList.Add( CardInfoOpenWndType.CARDUPGRADE );
		MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
	}

	public void SwitchToEvolve()
	{
		// Same parameters as the CARD_EVOLUCTION branch of OnClickGmaeObject.
		parList = new ArrayList();
		parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_VIEW_CARD );
		parList.Add( CardInfoOpenWndType.CARDEVOLUCTION );
		MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
	}
}
