/*
 * Drives the activity screen through one WndActivity window, which shows four views: the activity
 * zone list, the subzone list, the hit-parade list and the ranking list. Each view switch follows
 * the same steps. Input is locked, the window plays its transform-out, and that callback loads the
 * new view's data. The callback then plays the transform-in, and innerCB_finishTransSceneIn
 * unlocks input at the end. Show registers a periodic "ActivityTick" invoke and attaches three
 * net-reply observers, and Hide removes both. Replies, zone and subzone picks, and message-box
 * buttons all lead back into these switch methods or push other procs.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// 檢視地圖流程類別_DCat
/// </summary>
public sealed class ProcSelectActivity_DCat : ProcBase
{
    /// <summary>
    /// 選擇的列表類型.
    /// </summary>
    public ZoneOpenType openListType;
    /// <summary>
    /// Set by switchToRanking to the view that was showing when the ranking switch began, either a
    /// list view or the hit-parade view.
    /// </summary>
    public ZoneOpenType prevListType;

    /// <summary>
    /// zone視窗.
    /// </summary>
    public WndActivity _zone;
    
    /// <summary>
    /// Zone ID handed from switchToSubZone to setZoneData, because the transform-out callback takes
    /// no arguments. InitSetting and onSelectSubZoneItem also read it as the current parent zone.
    /// </summary>
    public int tmpZoneID = 0;
    /// <summary>
    /// Zone type ID handed from switchToZone to setTypeID across the argumentless transform-out
    /// callback.
    /// </summary>
    private int tmpZoneTypeID_ = 0;
    
    /// <summary>
    /// Suffix of the activity tick's invoke key. Hide bumps it after unregistering, so the key goes
    /// from "ActivityTick0" to "ActivityTick1" for the next Show.
    /// </summary>
    private int tickCount = 0;

    /// <summary>
    /// The window is added only while bEnableAddWnd is raised, and the flag is lowered right after.
    /// </summary>
    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        
        _zone = new WndActivity(this);
        
        AddWnd("ActivityViewWnd", _zone);
        
        bEnableAddWnd = false;
    }

    /// <summary>
    /// Whole-second Time.time stamp. onClickChampionship moves it forward only when more than 30
    /// seconds have passed since the last stamp.
    /// </summary>
    int reHitParadeTime = 0;
    int reRankingTime = -30;
    /// <summary>
    /// Resets both stamps each time creation ends. A ranking stamp of -30 sits 30 seconds before
    /// time zero.
    /// </summary>
    protected override void V_Create_End()
    {
        reHitParadeTime = 0;
        reRankingTime = -30;
    }
    
    /// <summary>
    /// The first list element must be a ZoneOpenType. An empty list or a different type throws
    /// here.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
        openListType = (ZoneOpenType)tmpParList[0];
    }
    
    /// <summary>
    /// The scroll view is built before any data is filled. The subzone view loads tmpZoneID, which
    /// is 0 until a zone has been entered, and the zone view loads type 1. The hit-parade and
    /// ranking views load nothing at this point.
    /// </summary>
    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        
        _zone.setZoneScrollView();
        
        switch(openListType)
        {
            case ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST:
                _zone.setZoneData(tmpZoneID);
                break;
            case ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST:
                _zone.setTypeID(1);
                break;
            case ZoneOpenType.ZONE_OPEN_TYPE_HITPARADE_LIST:
                break;
            case ZoneOpenType.ZONE_OPEN_TYPE_RANKING_LIST:
                break;
        }
    }
    
    public override void Show()
    {
        _zone.visible = true;

        // The tick is registered only when its current key is absent, so repeated Show calls add
        // no second invoke. It calls _zone.Activity_Tick with interval argument 5.
        if(!Main.Instance.IkContain("ActivityTick" + tickCount.ToString()))
        {
            Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("ActivityTick" + tickCount.ToString(), 5, _zone.Activity_Tick));
        }
        // These observers stay attached until Hide calls ObserverLinker_Destroy, so board,
        // bonus and event list replies are only handled while the screen is shown.
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_EVENT_RANK_RANKING_BOARD_REPLY).observer);//網路回傳處理之後繼續操作
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_LOAD_EVENT_RANK_BONUS_REPLY).observer);
        attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_UPDATE_ACTIVITY_INFO_LIST_REPLY).observer);
    }
    
    public override void Hide()
    {
        _zone.visible = false;
        // 移除時間組件.
        if(Main.Instance.IkContain("ActivityTick" + tickCount.ToString()))
        {
            // tickCount advances only when a tick was actually removed. The next Show then
            // registers under a new key.
            Main.Instance.IkUnRegInvoke("ActivityTick" + tickCount.ToString());
            tickCount++;
        }
        // Removes the bonus countdown that SetBonusTick may have registered while the screen was
        // shown.
        KillBonusTick();
        ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
    }

    protected override void V_OnNguiEvent(aNguiEvent e)
    {
    }

    /// <summary>
    /// A zone-info update moves the view only while the subzone list is showing, and then sends it
    /// back to zone type 1. A collected bonus re-enters the subzone view of GlobalData.enterZoneID.
    /// A loaded ranking board opens the ranking view.
    /// </summary>
    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        switch(notifyKind)
        {
            case eSubjectKind.ON_UPDATE_ACITVITY_ZONE_INFO_REPLY:
                if(openListType == ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST)
                {
                    // Set before switchToZone starts, and setTypeID sets the same value again once
                    // the transform-out finishes.
                    openListType = ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST;
                    this.switchToZone(1);
                }
                break;
            case eSubjectKind.ON_LOAD_EVENT_RANK_BONUS://領取完獎勵
                this.switchToSubZone(GlobalData.instance.enterZoneID);
                break;
            case eSubjectKind.ON_LOAD_EVENT_RANK_RANKING_BOARD:
                this.switchToRanking();
                break;
        }
    }
    
    public WndActivity.ListType getListType()
    {   
        WndActivity.ListType result = _zone.nowListType;
        return result;
    }
    
    /// <summary>
    /// Runs as the transform-out callback of switchToSubZone. It marks the subzone view, loads
    /// tmpZoneID and plays the transform-in, whose end unlocks input.
    /// </summary>
    public void setZoneData()
    {
        openListType = ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST;
        _zone.setZoneData( tmpZoneID );
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    
    /// <summary>
    /// Transform-out callback of switchToZone. It loads the stored zone type and then unlocks input
    /// through the transform-in callback.
    /// </summary>
    public void setTypeID()
    {
        openListType = ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST;
        _zone.setTypeID(tmpZoneTypeID_);
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    
    /// <summary>
    /// Releases the lock taken by switchToSubZone, switchToZone, switchToChampionship or
    /// switchToRanking.
    /// </summary>
    private void innerCB_finishTransSceneIn()
    {
        MainBaseBehaviour.procMgr.UnLockInput();
    }
    
    /// <summary>
    /// The ID must be stored before the transform-out starts, because setZoneData reads the field
    /// rather than a parameter. Input stays locked for the whole transition.
    /// </summary>
    public void switchToSubZone(int iZoneID)
    {
        tmpZoneID = iZoneID;
        MainBaseBehaviour.procMgr.LockInput();
        _zone.transformSceneOut(setZoneData);
    }
    
    public void switchToZone(int zoneTypeID_)
    {
        tmpZoneTypeID_ = zoneTypeID_;
        MainBaseBehaviour.procMgr.LockInput();
        _zone.transformSceneOut(setTypeID);
    }
    
    /// <summary>
    /// On success the global enterZoneID is recorded before the subzone view opens. A time error
    /// shows a single Confirm box whose callback returns to zone type 1. Every other result is only
    /// logged.
    /// </summary>
    public void onSelectZoneItem( int iZoneID_ )
    {
        ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT result = Main.Instance.activityDataController.onSelectActivityZone(
            (uint)iZoneID_ );
        
        switch( result )
        {
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK:
            {
                    GlobalData.instance.enterZoneID = iZoneID_;
                    
                    EventRow tmpActivityMainData = Main.Instance.activityDataMgr.GetActivityMainData(iZoneID_);
                    EventInfoRow tmpActivityInfoData = Main.Instance.activityDataMgr.GetActivityInfoData(tmpActivityMainData.eventInfoId);

                    switchToSubZone(iZoneID_);
                }
                break;
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME:
                {
                    string[] strs = { DefString.Confirm };
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefString.ActivityTimeOut, string.Empty, strs, AfterSelectZoneTimeOut);
                }
                break;
            default:
                Debug.LogWarning("ProcSelectZone.onSelectZoneItem() error : type = " + result);
                break;
        }
    }
    
    /// <summary>
    /// Records the zone in both tmpZoneID and GlobalData, then pushes the ZoneInfo proc with the
    /// activity info type and the zone ID.
    /// </summary>
    public void onSelectZoneInfo( int iZoneID_ )
    {
        tmpZoneID = iZoneID_;
        GlobalData.instance.enterZoneID = iZoneID_;
        
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(
            eProcID.ZoneInfo,
            new ArrayList{
                ZoneInfoType.ZONE_INFO_TYPE_ACTIVITY,
                iZoneID_
            });
    }

    /// <summary>
    /// Any button returns to the zone list of type 1.
    /// </summary>
    private void AfterSelectZoneTimeOut(DefConst.MsgBoxBtnID index)
    {
        openListType = ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST;
        this.switchToZone(1);
    }
    

    /// <summary>
    /// The parent zone comes from tmpZoneID, set by the last subzone switch. On success
    /// enterSubzoneType is 2, whereas the normal zone screen uses 1, and the Friend proc is pushed
    /// with the go-fight and activity deploy types.
    /// </summary>
    public void onSelectSubZoneItem( int iSubZoneID )
    {
        ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT result = Main.Instance.activityDataController.onSelectActivitySubZone( 
            (uint)tmpZoneID, (uint)iSubZoneID );
        
        switch( result )
        {
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_OK:
                GlobalData.instance.enterSubzoneID = iSubZoneID;
                GlobalData.instance.enterSubzoneType = 2;
                ArrayList tmpReq = new ArrayList();
                tmpReq.Add(FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT);
                tmpReq.Add(TeamDeployFriendListGoFightType.TEAMDEPLOY_ACTIVITY);
                MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.Friend, tmpReq);
                break;
            // Failures show message boxes. Only the action-point and bag-space boxes carry a
            // button callback.
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_PRE_ZONE_NOT_PASS:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.defaultStr0625,
                    new string[]{DefString.Close});
                break;
            // CB_NoActPoint receives BTN1 to BTN3 from this three-button box.
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_ACT_POINT:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.Msg_APNotEnough,
                    new string[]{DefString.Use, DefString.Buy, DefString.Close},
                    CB_NoActPoint);
                break;
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_CHALLENGE_COUNT:
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.ReachEnterZoneLimit,
                    new string[]{DefString.Close});                
                break;
            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_NO_BAG_SPACE:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.BagOverflow,
                    new string[]{DefString.AddLimit,DefString.Sell,DefString.Close},
                    CB_NoBagSpace);
                break;

            case ActivityZoneDataController.ACTIVITY_SELECT_ZONE_RESULT.RESULT_FAIL_ERROR_TIME:
                {
                    string[] strs = { DefString.Confirm };
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefString.ActivityTimeOut, string.Empty, strs, AfterSelectZoneTimeOut);
                }
                break;
            default:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                break;
        }
    }
    //跳轉到打臉王
    public void onClickChampionship()
    {
        // Example: with a stamp of 0, a click at 45 s gives 45 > 30 and moves the stamp to 45. A
        // click at 60 s then gives 15 and keeps the stamp. The switch happens in both cases.
        int nowTime = (int)Time.time;
        int delayTime = nowTime - reHitParadeTime;
        if (delayTime > 30) {
            reHitParadeTime = (int)Time.time;
        }
        switchToChampionship();
    }
    
    public void switchToChampionship()
    {
        // Same lock, transform-out and load cycle, with afterSwitchChampionship as the callback.
        MainBaseBehaviour.procMgr.LockInput();
        _zone.transformSceneOut(afterSwitchChampionship);
    }
    
    //切換至打臉王
    public void afterSwitchChampionship()
    {
        // Marks the hit-parade view, loads its data and unlocks input after the transform-in.
        openListType = ZoneOpenType.ZONE_OPEN_TYPE_HITPARADE_LIST;
        _zone.SetHitParadeData();
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    //跳轉到打臉排行看板
    public void onClickToRanking() {
        // The row is looked up by GlobalData.enterRankID, and a missing row ends the click with no
        // switch. An inactive row switches at once. An active row whose serverCode is "1" sends a
        // request instead of switching, and any other code switches at once.
        HitParadeRow hpr = DesignTableMgr.Instance.GetHitParadeDataByEventID(GlobalData.instance.enterRankID);
        if (hpr == null)
        {
            return;
        }

        if (hpr.active == 0)
        {
            //沒有資料的話，直接呼叫切換至排行榜
            switchToRanking();
        }
        else
        {
            switch (hpr.serverCode)
            {
                case "1":
                    // No switch here; the view changes only when the ranking-board notification
                    // reaches V_onNetReplySubjectNotify.
                    NetRequest.instance.requestGetRankingBoardResponse();
                    break;
                default:
                    switchToRanking();
                    break;
            }
        }
    }

    //切換至排行榜
    public void switchToRanking()
    {
        //記住按下按鈕前的類別(有可能為列表類或打臉王類)
        prevListType = openListType;
        // prevListType has to be captured here, because afterSwitchRanking overwrites
        // openListType.
        MainBaseBehaviour.procMgr.LockInput();
        _zone.transformSceneOut(afterSwitchRanking);
    }
    
    //切換至排行榜
    public void afterSwitchRanking()
    {
        // Marks the ranking view, loads ranking data and unlocks input after the transform-in.
        openListType = ZoneOpenType.ZONE_OPEN_TYPE_RANKING_LIST;
        _zone.SetRankingData();
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    
    // 背包檢查.
    void CB_NoBagSpace( MsgBoxBtnID ID = 0 ) {
        // BTN1 requests store info. BTN2 fills the inherited parList with the sell mode and pushes
        // CheckList. BTN3, like any other value, does nothing.
        switch( ID ) {
            case MsgBoxBtnID.BTN1:  // 加背包空間.
                NetRequest.instance.requestLoadStoreInfo();
                break;
            case MsgBoxBtnID.BTN2:  // 出售.
                parList = new ArrayList();
                parList.Add(DefConst.CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL);
                MainBaseBehaviour.procMgr.pushAndSwitchToProc( eProcID.CheckList, parList );
            break;
            case MsgBoxBtnID.BTN3:  // 關閉.
                break;
        }
    }
    
    // 行動點檢查.
    void CB_NoActPoint( MsgBoxBtnID ID = 0 ) {
        // BTN1 switches to Backpack with no parameters instead of pushing it, and BTN2 requests
        // store info.
        switch( ID ) {
            case MsgBoxBtnID.BTN1:  // 回背包.
                MainBaseBehaviour.procMgr.switchToProc( eProcID.Backpack, null );
                break;
            case MsgBoxBtnID.BTN2:  // 前往商店.
                NetRequest.instance.requestLoadStoreInfo();
                break;
            case MsgBoxBtnID.BTN3:  // 關閉.
                break;
        }
    }

    /// <summary>
    /// The bonus tick has its own key, "ActivityTick" plus BONUSTIME_TICK, and is registered at
    /// most once. It is registered only while the bonus time minus the bonus tick is positive. For
    /// example, 60 and 45 leave 15 and register the tick with interval argument 1, while 60 and 60
    /// leave 0 and register nothing.
    /// </summary>
    public void SetBonusTick()
    {
		if(Main.Instance.IkContain("ActivityTick" + BONUSTIME_TICK))
		{
			return;
		}

        float time = PlayerData.instance.HitParadeMgr.GetBonusTick();
        float delayTime = PlayerData.instance.HitParadeMgr.GetBonusTime();
        delayTime -= time;

        if (delayTime > 0) 
        {
            Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData("ActivityTick" + BONUSTIME_TICK, 1, _zone.Bonus_Tick));
        }
    }
    /// <summary>
    /// Safe to call when no bonus tick exists, because it checks for the key first.
    /// </summary>
    public void KillBonusTick() 
    {
        if (Main.Instance.IkContain("ActivityTick" + BONUSTIME_TICK)) {
            Main.Instance.IkUnRegInvoke("ActivityTick" + BONUSTIME_TICK);
        }
    }

	/// <summary>
	/// Key suffix that keeps the bonus tick separate from the numbered activity tick keys.
	/// </summary>
	private static string BONUSTIME_TICK 		= "_BTT";

    /// <summary>
    /// Plays the window's transition with a null callback, so completion is not reported from here.
    /// ProcSelectZone_DCat passes a callback for this.
    /// </summary>
    protected override void V_TransformSceneOut()
    {
        _zone.transformSceneOut(null);
    }
    
    protected override void V_TransformSceneIn()
    {
        _zone.transformSceneIn(null);
    }
    
    protected override void V_LockInput()
    {
        _zone.LockInput();
    }
    
    protected override void V_UnlockInput()
    {
        _zone.UnlockInput();
    }
}
