/*
 * Edits a 3-by-6 grid of team slots plus a helper, in either friend-list or main-panel mode, and
 * writes changes back to the player's deck data. ReadParamater copies the caller's grid and mode.
 * Show arranges the four windows for that mode and starts watching for sub-zone entry replies. The
 * fight button commits the deck and then requests entry to a battle or an activity sub-zone.
 * RestoreData is the only code here that writes deckMgr; it runs on destroy and before the fight,
 * the helper picker or a pop, and sends an update only when the helper or a slot differs.
 */
using System.Collections;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;

public class ProcTeamDeploy : ProcBase
{
    TeamDeployWnd _TeamDeployWnd;
    HelperWnd _HelperWnd;
    TeamDeployPreviewWnd _TeamDeployPreviewWnd;
    FightButtonWnd _FightButtonWnd;
	
	public int nowPage;
    /// <summary>
    /// Local copy of the deck grid, rows 0..2 by columns 0..5; edits reach deckMgr only through
    /// RestoreData.
    /// </summary>
    public int[,] teamData = new int[3, 6];
	
	public UIAtlas teamDeployAtlas;
	public UIAtlas textPicAtlas;
	public DefConst.TeamDeployOpenType openType;
	public DefConst.TeamDeployFriendListGoFightType goFightType;
	public PC helperPC;
	
	/// <summary>
	/// Blocks repeated fight clicks. It is set on the first click and cleared by InitSetting and by
	/// any enter-sub-zone reply.
	/// </summary>
	private bool _onceClickFlag = false;
	
    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        _TeamDeployWnd = new TeamDeployWnd(this);
        AddWnd("aTeamDeployIconTeam", _TeamDeployWnd);
        _TeamDeployPreviewWnd = new TeamDeployPreviewWnd(this);
        AddWnd("aTeamDeployCardTeam", _TeamDeployPreviewWnd);
        _HelperWnd = new HelperWnd(this);
        AddWnd("aTeamDeployHelper", _HelperWnd);
        _FightButtonWnd = new FightButtonWnd(this);
        AddWnd("aTeamDeployFightBtn", _FightButtonWnd);

        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }

    /// <summary>
    /// Expects [0] the open type, [1] the helper PC, [2] an int[3,6] grid, [3] the page index, and
    /// [4] the go-fight type in friend-list mode only. A grid smaller than 3 by 6 throws. Cells are
    /// copied one by one, so later edits here leave the caller's array unchanged.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
		openType = (DefConst.TeamDeployOpenType)tmpParList[0];
		helperPC = (PC)tmpParList[1];
		int[,] tmpTeamData = (int[,])tmpParList[2];	
		nowPage = (int)tmpParList[3];	
		for(int y = 0; y < 3; y++)
		{
			for(int x = 0; x < 6; x++)
			{
				teamData[y, x] = tmpTeamData[y, x];
			}
		}
		
		// In main-panel mode, goFightType keeps whatever value it held before.
		if(openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST)
			goFightType = (DefConst.TeamDeployFriendListGoFightType)tmpParList[4];	
    }

    public override void InitSetting()
    {
        _TeamDeployWnd.OnOpenCardInfo = false;
		
		SetBackground(DefConst.DefaultTeamDeployBackgroundSpriteName);
		OnceClickFlag = false;
    }
	
    public override void Show()
    {
        _TeamDeployWnd.visible = true;
        _HelperWnd.visible = true;
        _TeamDeployPreviewWnd.visible = true;
        _FightButtonWnd.visible = true;
		
		SetBackground(DefConst.DefaultTeamDeployBackgroundSpriteName);
		
		
		if(openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST)
		{	
			MainBaseBehaviour.procMgr.HideMainButton();
		}
        RefreshUIData();

        ObserverLinker_Destroy();
		// The event enter reply notifies under the normal reply's kind, so both are handled below.
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_ENTER_SUB_ZONE_REPLY).observer);
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_ENTER_EVENT_SUB_ZONE_REPLY).observer);
		
		CheckPreloadingProc();
    }
	

	
	private void CheckPreloadingProc()
	{
		// Cleared here and set again by CheckPreloadingFinish once the atlas download queue is
		// empty.
		bBackgroundSettingFinish = false;
		Main.Instance.StartCoroutine(CheckPreloadingFinish());
	}
	
	/// <summary>
	/// Yields once per frame until DownloadListSize is zero or below; no handle is kept, so nothing
	/// here stops it early.
	/// </summary>
	private IEnumerator CheckPreloadingFinish()
	{
		while(true)
		{
			if(AtlasFetcherMgr.Instance.DownloadListSize <= 0)
			{
				break;
			}				
			yield return 0;
		}
		bBackgroundSettingFinish = true;
	}

    public override void Hide()
    {
        _TeamDeployWnd.visible = false;
        _HelperWnd.visible = false;
        _TeamDeployPreviewWnd.visible = false;
        _FightButtonWnd.visible = false;
		MainBaseBehaviour.procMgr.MainTitleInitTransformSceneIn();
		
		if(openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST)
		{
			MainBaseBehaviour.procMgr.ShowMainButton();
			
		}
        ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
		//最後一次的選隊修正
		
		RestoreData();
		Main.Instance.backgroundMgr.ShowByProcID();
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        switch (notifyKind)
        {
            case eSubjectKind.ON_ENTER_SUB_ZONE_REPLY:
				// Only a reply whose first argument is the string "335003" removes the active zone
				// found through enterZoneID and shows the same box as the fight button's time
				// error. Any reply of this kind clears OnceClickFlag, so the fight button works
				// again.
				if((args.Count > 0) && (args[0] as string) == "335003")
				{			
					PlayerData.instance.activityZoneMgr.RemoveActiveZone(PlayerData.instance.activityZoneMgr.GetActiveZoneByMainID(GlobalData.instance.enterZoneID).ID);
					
					string[] btnTitle = {DefConst.DefString.Confirm };
					MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.ActivityTimeOut, string.Empty, btnTitle, AfterSelectZoneTimeOut);
				}
				OnceClickFlag = false;
                break;
        }
    }
	
	
	
	/// <summary>
	/// A null name falls back to the proc's default background; InitSetting and Show both pass the
	/// team-deploy sprite.
	/// </summary>
	private void SetBackground(string spriteName = null)
	{
		if(spriteName == null)
		{
			Main.Instance.backgroundMgr.ShowByProcID();
		}
		else
		{
            Main.Instance.backgroundMgr.Show(spriteName, "a2d_ms0002", false);
		}
		
	}

    public void updatePreviewUI(PC friendPC,int cardUID,int iconPos)
    {
        _TeamDeployPreviewWnd.updatePreviewUI(friendPC,cardUID,iconPos);
    }

    /// <summary>
    /// Friend-list mode hides the helper window and keeps the fight button. Main-panel mode hides
    /// the fight button and loads helperPC into the helper window. Other open types leave all four
    /// windows as Show made them.
    /// </summary>
    private void RefreshUIData()
    {
        switch (openType)
        {
            case DefConst.TeamDeployOpenType.TEAMDEPLOY_FRIENDLIST:
                _HelperWnd.visible = false;
                _FightButtonWnd.visible = true;
                _TeamDeployWnd.setTitleUIData(DefConst.DefString.ReadyFight, true);
                _TeamDeployWnd.updateUI();
                break;
            case DefConst.TeamDeployOpenType.TEAMDEPLOY_MAINPANEL:
                _FightButtonWnd.visible = false;
                _TeamDeployWnd.setTitleUIData(DefConst.DefString.Team, false);
                _HelperWnd.setHelperData(helperPC);
                _TeamDeployWnd.updateUI();
                break;
            default:
                break;
        }
    }
	
	/// <summary>
	/// Commits local edits. For example, in main-panel mode with helperPC null the current UID is
	/// 0, so if deckMgr holds helper 57 the update runs without comparing slots; otherwise any
	/// single differing cell triggers it. The helper is written only in main-panel mode, followed
	/// by the whole grid, a reset of card-in-use marks and one update request. useDeckID is set on
	/// every call, even when nothing else changes.
	/// </summary>
	private void RestoreData()
	{
		GlobalData.instance.useDeckID = nowPage;
		
		bool needToUpdate = false;
		uint curHelperuid = helperPC == null? 0:helperPC.UID;
		
		if(openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_MAINPANEL)
		{
			if(curHelperuid != PlayerData.instance.deckMgr.GetHelperUID())
			{
				needToUpdate = true;
			}
		}
		
		if(needToUpdate == false)
		{
			int[,] tmpCurData = PlayerData.instance.deckMgr.GetDecks();
			for(int y = 0; y < 3; y++)
			{
				for(int x = 0; x < 6; x++)
				{
					if(teamData[y, x] != tmpCurData[y, x])
					{
						needToUpdate = true;
						break;
					}
				}
			}
		}
		
		
		if(needToUpdate)
		{
			if(openType == DefConst.TeamDeployOpenType.TEAMDEPLOY_MAINPANEL)
			{
				PlayerData.instance.deckMgr.SetHelper(curHelperuid);
			}
			
			PlayerData.instance.deckMgr.SetDecks(teamData);
        	PlayerData.instance.pcMgr.resetCardInUse();
       	
			NetRequest.instance.requestUpdateDeck();
		}
	}
	
	
	
	public bool OnceClickFlag
	{
		
		get
		{
			return _onceClickFlag;
		}
		set
		{
			_onceClickFlag = value;
		}	
	}
	
	
/// <summary>
/// Commits the deck first, then chooses the entry request by goFightType. The flag stays set until
/// a reply or InitSetting clears it.
/// </summary>
public void OnClickFightBtn()
    {
		if(_onceClickFlag == true) return;
		OnceClickFlag = true;

		RestoreData();
		
        switch(goFightType)
		{
			case DefConst.TeamDeployFriendListGoFightType.TEAMDEPLOY_BATTLE:
			{
				NetRequest.instance.requestEnterSubZone(GlobalData.instance.enterSubzoneID, GlobalData.instance.battleHelperUID);
			}
			break;
			case DefConst.TeamDeployFriendListGoFightType.TEAMDEPLOY_ACTIVITY:
			{
				// The activity path checks the zone locally first. RESULT_OK sends the event entry
				// request, a time error shows the time-out box, and any other result only logs.
				ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT selectResult = Main.Instance.activityDataController.onSelectActivitySubZone((uint)GlobalData.instance.enterZoneID, (uint)GlobalData.instance.enterSubzoneID);
				switch(selectResult)
				{
					case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK:
					{
						NetRequest.instance.requestEnterEventSubZone(GlobalData.instance.enterZoneID, GlobalData.instance.enterSubzoneID, GlobalData.instance.battleHelperUID, GlobalData.instance.enterSubzoneType);
					}
					break;
					case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME:
					{
						string[] btnTitle = {DefConst.DefString.Confirm };
						MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.ActivityTimeOut, string.Empty, btnTitle, AfterSelectZoneTimeOut);
					}
					break;
					default:
						Debug.LogError("ProcTeamDeploy - Enter Activity SubZone Check Error");
						break;
				}
			}
			break;
		}

   }
	
	
	/// <summary>
	/// If the activity data needs reloading, requests an update. Otherwise it heads back to the
	/// activity zone list: from another proc it switches to Activity with parameter 1, and an
	/// activity proc showing sub-zones moves to zone 1. One already on the zone list is left as is.
	/// </summary>
	private void AfterSelectZoneTimeOut(DefConst.MsgBoxBtnID index)
	{
		if(Main.Instance.activityDataMgr.CheckRelad() == true)
		{
			NetRequest.instance.requestUpdateActivity();
		}		
		else
		{			
			if (MainBaseBehaviour.procMgr.curProc.procID != eProcID.Activity)
			{
				ArrayList arrayData = new ArrayList();
				arrayData.Add(1);
				MainBaseBehaviour.procMgr.switchToProc(eProcID.Activity, arrayData); 
			}
			else
			{
				// Reached only when the current proc's ID is Activity.
				ProcSelectActivity_DCat proc = (ProcSelectActivity_DCat)MainBaseBehaviour.procMgr.getCurProc();
				if(proc.getListType() == WndActivity.ListType.ZONE) 
				{
					;
				}
				else if(proc.getListType() == WndActivity.ListType.SUBZONE) 
				{
					proc.switchToZone(1);
				}
			}
		}
		
	}
	
    public void OpenCheckList_SelectTeamMember()
    {
        OpenCheckList_SelectTeamMember(0);
    }
	
    /// <summary>
    /// Passes the open type, the teamData array itself rather than a copy, and the page. Unlike the
    /// helper picker, this path does not run RestoreData first.
    /// </summary>
    public void OpenCheckList_SelectTeamMember(int nowIndex)
    {
        DefConst.CheckListOpenType openType = DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER;
        // open checkList
        ArrayList tmpParList = new ArrayList();
        tmpParList.Add(openType);
		//傳目前的對

        tmpParList.Add(this.teamData);
        tmpParList.Add(this.nowPage);
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CheckList, tmpParList);
    }

    /// <summary>
    /// Commits first, then pushes the picker with the select-helper type, the current helper and
    /// the value 1.
    /// </summary>
    public void OpenCardList_SelectHelper()
    {
		RestoreData();
        ArrayList tmpParList = new ArrayList();
        tmpParList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER);
        tmpParList.Add(this.helperPC);
		tmpParList.Add(1);
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.CheckList, tmpParList);
    }

    public void popAndSwitcToProc()
    {
		RestoreData();
        MainBaseBehaviour.procMgr.popAndSwitchToProc();
    }

    /// <summary>
    /// Reports completion at once, without a window transition, before unregistering the card-info
    /// invoke.
    /// </summary>
    protected override void V_TransformSceneOut()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
		
        if (Main.Instance.IkContain("OpenCardInfo"))
            Main.Instance.IkUnRegInvoke("OpenCardInfo");
    }

    protected override void V_TransformSceneIn()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneIn();

        // 編輯隊伍的教育訓練
        PlayerData.instance.educationMgr.CheckNeedEducation();
    }

    protected override void V_LockInput()
    {
    }

    protected override void V_UnlockInput()
    {
    }

	/// <summary>
	/// Maps a tutorial step name to the window that owns its button and passes that window an empty
	/// name; unknown names are ignored.
	/// </summary>
	public override void SetEducationButton(string name)
    {
		switch(name)
		{
		case "selectTeamMember":
			_TeamDeployWnd.SetEducationButton(string.Empty);
			break;
		case "fightBtn":
			_FightButtonWnd.SetEducationButton(string.Empty);
			break;
		default:
			break;
		}
    }	
}
