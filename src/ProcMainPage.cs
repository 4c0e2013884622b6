using System;
using System.Collections;
using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// Home screen, reached after login and from the first bottom tab: the banners, the entry buttons
/// with the mail, achievement and invitation badges, and the daily draw while it is open. While
/// shown it asks the server again for the mail, achievements, invitations, draw table and daily
/// record once the time the last reply set has come.
/// </summary>
public class ProcMainPage : ProcBase
{
	#region 視窗

	MainPageBottomWnd _bottomWnd;
	MainPageBannerWnd _bannerWnd;
	DrawLotsWnd _drawLotsWnd;

	#endregion

	#region 變數

	/// <summary>
	/// Minutes after the last mail or invitation load before they are loaded again. A reply that
	/// sets the last mail time 11 minutes back makes the next tick load the mail.
	/// </summary>
	private const int MAIL_RELOAD_MINUTES = 10;
	private const int INVITATION_RELOAD_MINUTES = 10;
	/// <summary>
	/// Seconds before a time-driven request is tried again when its reply has not moved the time.
	/// </summary>
	private const int REQUEST_RETRY_SECONDS = 60;

	/// <summary>
	/// Suffix for the tick key; raised after each unregister so the next Show registers under a new
	/// name.
	/// </summary>
	int tickCount = 0;

	#endregion

	#region 基本覆寫

	public ProcMainPage()
	{
	}

	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;

		_bannerWnd = new MainPageBannerWnd(this);
		AddWnd(ScreenName.MainPageBannerScreenName, _bannerWnd);

		_bottomWnd = new MainPageBottomWnd(this);
		AddWnd(ScreenName.MainPageBottomScreenName, _bottomWnd);

		_drawLotsWnd = new DrawLotsWnd(this);
		AddWnd(ScreenName.ScreenName_DrawLots, _drawLotsWnd);

		bEnableAddWnd = false;
	}

	protected override void V_Create_End()
	{
	}

	public override void ReadParamater(ArrayList tmpParList)
	{
	}

	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();
		MainBaseBehaviour.procMgr.HideMainTitleBar();

		_bannerWnd.setBannerData();
		RefreshBadge();

		if (PlayerData.instance.bShowDrawLosts)
		{
			_drawLotsWnd.ShowDrawLots();
		}

		MainBaseBehaviour.procMgr.ShowObtainBeanCount();
	}

	public override void Show()
	{
		_bannerWnd.visible = true;
		_bottomWnd.visible = true;

		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_MAIL_LIST_UPGRADE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_DRAWLOTS_PRETABLE_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_DRAWLOTS_GET_REWARD_REPLY).observer);

		// The server is asked again only with the network on; the ticks run once a second.
		if (GlobalData.instance.USE_NETWORK && !Main.Instance.IkContain("ProcMainPage" + tickCount.ToString()))
		{
			Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("ProcMainPage" + tickCount.ToString(), 1, Tick_MainPage));
		}
	}

	public override void Hide()
	{
		_bannerWnd.visible = false;
		_bottomWnd.visible = false;
		_drawLotsWnd.HideDrawLots();

		ObserverLinker_Destroy();

		if (Main.Instance.IkContain("ProcMainPage" + tickCount.ToString()))
		{
			Main.Instance.IkUnRegInvoke("ProcMainPage" + tickCount.ToString());
			tickCount++;
		}
	}

	protected override void V_Proc_Destroy()
	{
	}

	protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
		switch (notifyKind)
		{
			case eSubjectKind.ON_MAIL_SYS_UPDATE:
				RefreshBadge();
				break;
			case eSubjectKind.ON_LOAD_DRAWLOTS_PRETABLE_REPLY:
				if (PlayerData.instance.bShowDrawLosts)
				{
					_drawLotsWnd.ShowDrawLots();
				}
				break;
			case eSubjectKind.ON_LOAD_DRAWLOTS_GET_REWARD_REPLY:
				OnGetLotsReward(args);
				break;
			default:
				break;
		}
	}

	#endregion

	#region Tick

	private void Tick_MainPage(object args)
	{
		CheckRequestTime();
		RefreshBadge();
	}

	/// <summary>
	/// Sends each load whose time has come. The times of the draw table, daily record and
	/// achievements are put a little later before asking, so a slow reply is not asked for again
	/// every tick; the reply sets the real time.
	/// </summary>
	private void CheckRequestTime()
	{
		DateTime now = DateTime.Now;

		if ((now - PlayerData.instance.LastMailSystemRequestTime).TotalMinutes >= MAIL_RELOAD_MINUTES)
		{
			PlayerData.instance.LastMailSystemRequestTime = now;
			NetRequest.instance.requestMailSysUpgrade();
		}

		if ((now - PlayerData.instance.LastFriendInvitationRequestTime).TotalMinutes >= INVITATION_RELOAD_MINUTES)
		{
			PlayerData.instance.LastFriendInvitationRequestTime = now;
			NetRequest.instance.requestLoadInvitationInfo();
		}

		if (now >= GlobalData.instance.AchievementNextRequestTime)
		{
			GlobalData.instance.AchievementNextRequestTime = now.AddSeconds(REQUEST_RETRY_SECONDS);
			NetRequest.instance.requestLoadAchievementSpecialInfo();
		}

		if (now >= PlayerData.instance.nextDrawLostsSystemRequestTime)
		{
			PlayerData.instance.nextDrawLostsSystemRequestTime = now.AddSeconds(REQUEST_RETRY_SECONDS);
			NetRequest.instance.requestGetDrawLots();
		}

		if (now >= PlayerData.instance.nextUpdateDailyRecordRequestTime)
		{
			PlayerData.instance.nextUpdateDailyRecordRequestTime = now.AddSeconds(REQUEST_RETRY_SECONDS);
			NetRequest.instance.requestUpdateDailyRecord();
		}
	}

	/// <summary>
	/// Unread mails, achievement rewards waiting, and friend invitations.
	/// </summary>
	private void RefreshBadge()
	{
		int unreadMail = 0;
		MailDataManager mailMgr = PlayerData.instance.MailDatalMgr;
		for (int i = 0; i < mailMgr.GetMailListCount(); i++)
		{
			MailData mail = mailMgr.GetMail((uint)mailMgr.GetKeyByIndex(i));
			if (mail != null && !mail.IsRead)
			{
				unreadMail++;
			}
		}

		int invitation = PlayerData.instance.invitationMgr.getInvitationListByOrder(InvitationManager.InvitationListOrderType.ORDER_BY_EXPIRATION_TIME_DESC).Count;

		_bottomWnd.RefreshBadge(unreadMail, PlayerData.instance.achievementMgr.GetAchievementAvailableAmount(), invitation);
	}

	#endregion

	#region 抽籤

	public void OnSelectLots(int slot)
	{
		NetRequest.instance.requestGetLotsReward(slot);
	}

	/// <summary>
	/// args: the item, whether it was sent by mail (systemSend 1) and whether it is the big reward.
	/// An item not sent by mail is added here. The draw is done for today.
	/// </summary>
	private void OnGetLotsReward(ArrayList args)
	{
		Item item = (Item)args[0];
		int systemSend = (int)args[1];
		int isBigReward = (int)args[2];

		PlayerData.instance.bShowDrawLosts = false;

		string msg;
		if (systemSend == 0)
		{
			ItemManager.AddItem(item);
			msg = DefString.GetReward;
		}
		else
		{
			msg = DefString.HasMovedToMail;
		}

		_drawLotsWnd.ShowReward(item, isBigReward == 1);
		MainBaseBehaviour.procMgr.RefreshUserInfo();

		MainBaseBehaviour.procMgr.ShowMsgBox(DefString.CongratulationsGetItem, item.name + " * " + item.amount + "\n" + msg,
		                                     new string[] { DefString.Confirm });
	}

	#endregion

	#region 按鈕

	public void OpenFriendList()
	{
		ArrayList parList = new ArrayList();
		parList.Add(FriendOpentype.FRIEND_OPEN_TYPE_NOT_GO_FIGHT);
		MainBaseBehaviour.procMgr.switchToProc(eProcID.Friend, parList);
	}

	public void OpenBackpack()
	{
		ArrayList parList = new ArrayList();
		parList.Add(ProcBackpack.WindowType.CHOOSELIST);
		MainBaseBehaviour.procMgr.switchToProc(eProcID.Backpack, parList);
	}

	/// <summary>
	/// Opens the card collection book as the settings menu does; its back returns here.
	/// </summary>
	public void OpenCollectionBook()
	{
		MainBaseBehaviour.procMgr.ShowLoadingCircle(DefString.NowLoading);
		MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CollectionBook, new ArrayList { CollectionBookBackType.COLLECTION_BOOK_BACKFROM_TYPE_REPLY, (int)CollectionBookType.BUBBLE });
	}

	/// <summary>
	/// A number links to a screen (BannerLinkProcID); anything else is a web address opened in the
	/// browser after the player agrees.
	/// </summary>
	public void OnClickBannerLink(string link)
	{
		int linkID;
		if (!int.TryParse(link, out linkID))
		{
			bannerUrl = link;
			MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.OpenBrowser,
			                                     new string[] { DefString.Confirm, DefString.Cancel },
			                                     CB_OpenBrowser);
			return;
		}

		ArrayList parList = new ArrayList();
		switch ((BannerLinkProcID)linkID)
		{
			case BannerLinkProcID.MAIN_PAGE:
				break;
			case BannerLinkProcID.ACTIVITY:
				// Stale activity data is loaded first; the reply opens the activity screen.
				if (Main.Instance.activityDataMgr.CheckRelad())
				{
					NetRequest.instance.requestUpdateActivity();
				}
				else
				{
					parList.Add(1);
					MainBaseBehaviour.procMgr.switchToProc(eProcID.Activity, parList);
				}
				break;
			case BannerLinkProcID.ADVENTURE:
				parList.Add(ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST);
				MainBaseBehaviour.procMgr.switchToProc(eProcID.Map, parList);
				break;
			case BannerLinkProcID.SHOP:
				NetRequest.instance.requestLoadStoreInfo();
				break;
			case BannerLinkProcID.OTHER:
				MainBaseBehaviour.procMgr.switchToProc(eProcID.Config, parList);
				break;
			case BannerLinkProcID.CARD_LIST:
				MainBaseBehaviour.procMgr.switchToProc(eProcID.CardMenu, parList);
				break;
			case BannerLinkProcID.TEAM_DEPLOY:
				parList.Add(TeamDeployOpenType.TEAMDEPLOY_MAINPANEL);
				parList.Add(PlayerData.instance.pcMgr.GetPC(PlayerData.instance.deckMgr.GetHelperUID()));
				parList.Add(PlayerData.instance.deckMgr.GetDecks());
				parList.Add(0);
				MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.DevTeamDeploy, parList);
				break;
			case BannerLinkProcID.BAG:
				OpenBackpack();
				break;
			case BannerLinkProcID.MAIL:
				MainBaseBehaviour.procMgr.switchToProc(eProcID.MailSys, parList);
				break;
			case BannerLinkProcID.FRIEND:
				OpenFriendList();
				break;
			default:
				// No screen for this link yet (the guild).
				MainBaseBehaviour.procMgr.ShowMsgBox(null, DefString.UnderConstruction, new string[] { DefString.Confirm });
				break;
		}
	}

	private string bannerUrl = string.Empty;

	private void CB_OpenBrowser(MsgBoxBtnID btnId)
	{
		if (btnId == MsgBoxBtnID.BTN1)
		{
			Application.OpenURL(bannerUrl);
		}
	}

	#endregion
}
