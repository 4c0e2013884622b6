/*
 * Shows the player's cards, ordered by rarity, in one of several modes that the first parameter
 * picks: plain viewing, choosing a helper, choosing an upgrade card, or choosing an evolution or
 * skill-learn material. ReadParamater stores the mode and its inputs. InitSetting then prepares
 * the list and filter windows. A click on a card either opens the card info process or hands the
 * chosen card back to the caller and pops back. The isFromCardInfo flag keeps the mode and inputs
 * intact when the player returns from card info. The scene transitions finish through a callback
 * counter.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using EldaTor;

using static DefConst;


public class ProcCardList : ProcBase
{
	/// <summary>
	/// Refilled in rarity order on each fresh open, and passed whole to card info along with the
	/// selected card.
	/// </summary>
	public List<PC>	cardList_ = null;
	public CardListOpenType	openType	= CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD;
	public PC	param_HelperPC;

	public int[,]	param_TeamData = null;
	public int		param__TeamPosition;

	public PC	param_EvoluctionMainCard = null;
	/// <summary>
	/// Belongs to the caller; a selection comes back by writing into it, because the pop passes no
	/// result.
	/// </summary>
	public int[,]	param_EvoluctionMaterial = null;

	public PC	param_SkillLearnMainCard = null;
	public int[,]	param_SkillLearnMaterial = null;

	CardListWnd		_cardListWnd		= null;
	CardFilterWnd	_cardFilterWnd		= null;

	/// <summary>
	/// Set just before card info is pushed, so the next ReadParamater keeps the current mode
	/// instead of reading a new parameter list.
	/// </summary>
	public bool	isFromCardInfo	= false;

	/// <summary>
	/// UpdateCardList returns to this page after a refresh; the helper, evolution and skill-learn
	/// modes overwrite it from their parameters.
	/// </summary>
	public int	recordCardListNowPage	= 1;
	public int	param_NowPage			= -1;

	protected override void V_Proc_Create()
	{
		// Windows are registered only while bEnableAddWnd is true, and the flag is cleared
		// afterwards.
		bEnableAddWnd = true;

		_cardListWnd	= new CardListWnd( this );
		AddWnd( "aLoadingCardListWnd", _cardListWnd );

		_cardFilterWnd	= new CardFilterWnd( this );
		AddWnd( "aCardFilterWnd", _cardFilterWnd );

		bEnableAddWnd = false;
	}

	protected override void V_Create_End()
	{
		// Starts hidden; the right button shows it through OpenCardFilter.
		_cardFilterWnd.HideCardFilter();
	}

	public override void ReadParamater( ArrayList tmpParList )
	{
		if ( isFromCardInfo )
		{
			isFromCardInfo = false;
			return;
		}

		// Index 0 is always the mode, and the rest depend on it; evolution, for example, expects
		// [mode, main PC, int[,] materials, page].
		openType = (CardListOpenType)tmpParList[ 0 ];

		cardList_ = PlayerData.instance.pcMgr.getCardListByOrder( PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_RARE );

		switch( openType )
		{
		case CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD:
			break;

		case CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			param_HelperPC = (PC)tmpParList[ 1 ];
			recordCardListNowPage = (int)tmpParList[ 2 ];
			break;

		case CardListOpenType.CARD_LIST_OPEN_TYPE_UPGRADE_SELECT_UPGRADE_CARD:
			param_HelperPC = (PC)tmpParList[ 1 ];
			break;

		case CardListOpenType.CARD_LIST_OPEN_TYPE_EVOLUCTION:
			param_EvoluctionMainCard = (PC)tmpParList[ 1 ];
			param_EvoluctionMaterial = (int[,])tmpParList[ 2 ];
			recordCardListNowPage = (int)tmpParList[ 3 ];
			break;

		case CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN:
			param_SkillLearnMainCard = (PC)tmpParList[ 1 ];
			param_SkillLearnMaterial = (int[,])tmpParList[ 2 ];
			recordCardListNowPage = (int)tmpParList[ 3 ];
			break;

		// An unknown mode is only logged, and openType keeps the cast value.
		default:
			Debug.LogError( "CardList ReadParamater Type Error" );
			break;
		}
	}

	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();

		_cardListWnd.setScrollView();

		// The filter window is set up with the mode before its sortType is read for the first
		// sort.
		_cardFilterWnd.initSetting( openType );

		_cardListWnd.ExecSort( _cardFilterWnd.sortType );

		_cardListWnd.initSetting();
	}
	public override void Show()
	{
		_cardListWnd.visible = true;
		// Clears any earlier observers before attaching, so the card-update reply has one link
		// while shown; Hide removes it.
		ObserverLinker_Destroy();
		attachNetReplyObserver( NetReplyCollect.GetReplySubject( eNetCmd.NC_UPDATE_CARD_REPLY ).observer );
	}
	public override void Hide()
	{
		_cardListWnd.visible = false;
		ObserverLinker_Destroy();
	}

	protected override void V_Proc_Destroy()
	{
	}

	protected override void V_onNetReplySubjectNotify( UjSubject suject, eSubjectKind notifyKind, ArrayList args )
	{
		if ( notifyKind == eSubjectKind.ON_UPDATE_CARD_INFO_REPLY )
		{
			UpdateCardList();
		}
	}

	public void UpdateCardList()
	{
		_cardListWnd.updateCardList();
		// Returns to the recorded page rather than page 1.
		_cardListWnd.setPageData( recordCardListNowPage );
	}

	public void OnClickCardIcon( PC showData )
	{
		// Only view mode opens card info with its buttons enabled; every selection mode opens a
		// no-button variant.
		switch( openType )
		{
		case CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD:
			OpenCardInfo( showData, CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardList_ViewCardInfo, CardInfoOpenWndType.CARDINFO );
			break;
		default:
			OpenCardInfo( showData, CardInfoOpenType.CARD_INFO_OPEN_TYPE_DISABLE, eProcID.CardList_CardInfoNoBtn, CardInfoOpenWndType.CARDINFO );
			break;
		}
	}

	public void OnClickCardItem(uint cardUID)
	{
		switch(openType)
		{
		case CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
			onClickSelectHelperMember( cardUID );
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_UPGRADE_SELECT_UPGRADE_CARD:
			onClickSelectUpgradeCard( cardUID );
			break;

		case CardListOpenType.CARD_LIST_OPEN_TYPE_EVOLUCTION:
			onClickSelectEvoluctionCard( cardUID );
			break;
		case CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN:
			onClickSelectSkillLearnCard( cardUID );
			break;

		default:
			onClickCardItem_ViewCard( cardUID );
			break;
		}
	}

	void onClickCardItem_ViewCard( uint cardUID )
	{
		PC showData = PlayerData.instance.pcMgr.GetPC( cardUID );

		if( showData == null )
		{
			MainBaseBehaviour.procMgr.ShowMsgBox( DefConst.DefString.Error, DefConst.DefString.NoThisCard + cardUID, new string[]{ DefConst.DefString.Confirm } );
		}

		OpenCardInfo( showData, CardInfoOpenType.CARD_INFO_OPEN_TYPE_ENABLE, eProcID.CardList_ViewCardInfo, CardInfoOpenWndType.CARDINFO );
	}

	void onClickSelectHelperMember( uint cardUID )
	{
		PC selectedHelperCard = PlayerData.instance.pcMgr.GetPC( cardUID );

		// Gives the chosen card directly to the parent team-deploy process before popping back to
		// it.
		ProcTeamDeploy parent = _parentProc as ProcTeamDeploy;
		parent.helperPC = selectedHelperCard;

		MainBaseBehaviour.procMgr.popAndSwitchToProc( null, false );
	}

	void onClickSelectUpgradeCard( uint cardUID )
	{
	}

	void onClickSelectEvoluctionCard( uint cardUID )
	{
		// The UID is cast to int and stored at [0,0] of the caller's array.
		param_EvoluctionMaterial[ 0, 0 ] = (int)cardUID;

		MainBaseBehaviour.procMgr.popAndSwitchToProc( null, false );
	}

	void onClickSelectSkillLearnCard( uint cardUID )
	{
		param_SkillLearnMaterial[ 0, 0 ] = (int)cardUID;

		MainBaseBehaviour.procMgr.popAndSwitchToProc( null, false );
	}

	public void OnClickLeftBtn()
	{
		// In view mode the left button pushes the check list in lock mode; in any other mode it
		// pops back without a selection.
		if( openType == CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD )
		{
			ArrayList parList = new ArrayList();
			parList.Add( CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK );

			MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
		}
		else
		{
			MainBaseBehaviour.procMgr.popAndSwitchToProc( null, false );
		}
	}

	public void OnClickRightBtn()
	{
		OpenCardFilter();
	}

	void OpenCardInfo( PC showData, CardInfoOpenType cardInfoOpenType, eProcID procID_, CardInfoOpenWndType cardInfoWndType )
	{
		isFromCardInfo = true;

		// Card info reads these in order: source tag, card, full list, open type, window type.
		ArrayList parList = new ArrayList();
		parList.Add( CardInfoParamType.CARDLIST );
		parList.Add( showData );
		parList.Add( cardList_ );
		parList.Add( cardInfoOpenType );
		parList.Add( cardInfoWndType );
		
		MainBaseBehaviour.procMgr.pushAndSwitchToProc( procID_, parList );
	}

	void OpenCardFilter()
	{
		_cardFilterWnd.ShowCardFilter();
	}

	public void SetCardFilter()
	{
		_cardListWnd.ExecFilter( _cardFilterWnd.sortType, _cardFilterWnd.filtCardListNowChecked );
		_cardListWnd.updateCardList();
		// Goes back to page 1 because the filtered list may have fewer pages than the current page
		// number.
		_cardListWnd.setPageData( 1 );
	}

	/// <summary>
	/// Set to 1 before each transition starts; the finish callback decrements it and notifies the
	/// process manager only at 0.
	/// </summary>
	int transformSceneCounter = 0;
	protected override void V_TransformSceneOut()
	{
		transformSceneCounter = 1;
		_cardListWnd.bTitleTransformAnimation = true;
		// The out transition shifts pages to the right, and the in transition to the left.
		_cardListWnd._ChangePageOffsetDirection = "Right";
		_cardListWnd.transformSceneOut( finishTransformSceneOut );
	}

	void finishTransformSceneOut()
	{
		transformSceneCounter--;
		if ( transformSceneCounter != 0 )
		{
			return;
		}
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}

	protected override void V_TransformSceneIn()
	{
		transformSceneCounter = 1;
		_cardListWnd.bTitleTransformAnimation = true;
		_cardListWnd._ChangePageOffsetDirection = "Left";
		_cardListWnd.transformSceneIn( finishTransformSceneIn );
	}

	void finishTransformSceneIn()
	{
		transformSceneCounter--;
		if ( transformSceneCounter != 0 )
		{
			return;
		}
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
	}

	protected override void V_LockInput()
	{
		_cardListWnd.LockInput();
	}

	protected override void V_UnlockInput()
	{
		_cardListWnd.UnlockInput();
	}
}
