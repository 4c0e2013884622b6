/*
 * Drives the adventure zone screen through one WndZone window, which shows either a zone list by
 * type or the subzone list of one zone. View switches lock input, run the window's transform-out,
 * load data in that callback and unlock input after the transform-in. Zone and subzone picks go
 * through zoneDataController. A successful subzone pick pushes the Friend proc for a normal fight,
 * and failures open message boxes with button callbacks. The proc-level scene transitions report
 * their completion to procMgr through transformSceneCounter.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// 檢視地圖流程類別_DCat
/// </summary>
public sealed class ProcSelectZone_DCat : ProcBase
{
    /// <summary>
    /// 選擇的列表類型.
    /// </summary>
    public ZoneOpenType openListType;
    
    /// <summary>
    /// zone視窗.
    /// </summary>
    public WndZone _zone;
    
    /// <summary>
    /// Passed from switchToSubZone to setZoneData. ReadParamater sets it to 1000 while an education
    /// step is active.
    /// </summary>
    public int tmpZoneID = 0;
    private int tmpZoneTypeID_ = 0;
    
    /// <summary>
    /// Count of window transitions still running. It starts at 1 because one window animates.
    /// </summary>
    private int transformSceneCounter;

    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        
        _zone = new WndZone(this);
        
        AddWnd("SelectZoneWnd", _zone);
        
        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }
    
    /// <summary>
    /// The first element must be a ZoneOpenType. With education active, tmpZoneID becomes 1000, so
    /// a subzone view opens zone 1000.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
        openListType = (ZoneOpenType)tmpParList[0];
        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            tmpZoneID = 1000;
        }
    }
    
    /// <summary>
    /// Only the subzone type loads tmpZoneID. Every other open type loads zone type 1.
    /// </summary>
    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        
        _zone.setZoneScrollView();
        
        if( openListType == ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST )
            _zone.setZoneData( tmpZoneID );
        else
            _zone.setTypeID( 1 );

        RefreshUIData();
    }
    
    public override void Show()
    {
        _zone.visible = true;
    }
    
    public override void Hide()
    {
        _zone.visible = false;
    }

    protected override void V_Proc_Destroy()
    {
    }
    
    protected override void V_OnNguiEvent(aNguiEvent e)
    {
    }

    public WndZone.ListType getListType()
    {   
        WndZone.ListType result = _zone.nowListType;
        return result;
    }
    
    /// <summary>
    /// Unlike the activity screen, this callback leaves openListType unchanged.
    /// </summary>
    public void setZoneData()
    {
        _zone.setZoneData( tmpZoneID );
        
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    
    public void setTypeID()
    {
        _zone.setTypeID(tmpZoneTypeID_);
        
        _zone.transformSceneIn(innerCB_finishTransSceneIn);
    }
    
    private void innerCB_finishTransSceneIn()
    {
        MainBaseBehaviour.procMgr.UnLockInput();
    }
    
    /// <summary>
    /// tmpZoneID is stored before the transform-out, because setZoneData reads it from the field.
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
    /// Only success is handled: it records enterZoneID and opens the subzone view. Any other result
    /// is only logged.
    /// </summary>
    public void onSelectZoneItem( int iZoneID_ )
    {
        ZoneDataController.SELECT_ZONE_RESULT result = Main.Instance.zoneDataController.onSelectZone( (uint)iZoneID_ );

        switch( result )
        {
            case ZoneDataController.SELECT_ZONE_RESULT.RESULT_OK:
            {
                GlobalData.instance.enterZoneID = iZoneID_;
                switchToSubZone(iZoneID_);              
                }
                break;
            default:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                break;
        }
    }
    
    /// <summary>
    /// Stores tmpZoneID only, not GlobalData.enterZoneID, then pushes ZoneInfo with the adventure
    /// type.
    /// </summary>
    public void onSelectZoneInfo( int iZoneID_ )
    {
        tmpZoneID = iZoneID_;
        
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(
            eProcID.ZoneInfo,
            new ArrayList{
                ZoneInfoType.ZONE_INFO_TYPE_ADVENTRUE,
                iZoneID_
            });
    }
    

    /// <summary>
    /// The controller receives only the subzone ID. On success enterSubzoneType is 1, and Friend is
    /// pushed with the normal deploy type. The challenge-limit box has one Confirm button and no
    /// callback.
    /// </summary>
    public void onSelectSubZoneItem( int iSubZoneID )
    {
        ZoneDataController.SELECT_ZONE_RESULT result = Main.Instance.zoneDataController.onSelectSubZone( (uint)iSubZoneID );

        switch( result )
        {
            case ZoneDataController.SELECT_ZONE_RESULT.RESULT_OK:
                GlobalData.instance.enterSubzoneID = iSubZoneID;
                GlobalData.instance.enterSubzoneType = 1;
                ArrayList tmpReq = new ArrayList();
                tmpReq.Add(FriendOpentype.FRIEND_OPEN_TYPE_GO_FIGHT);
                tmpReq.Add(TeamDeployFriendListGoFightType.TEAMDEPLOY_NORMAL);
                
                MainBaseBehaviour.procMgr.pushAndSwitchToProc(eProcID.Friend, tmpReq);
                
                break;
            case ZoneDataController.SELECT_ZONE_RESULT.RESULT_FAIL_NO_BAG_SPACE:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.BagOverflow,
                    new string[]{DefString.AddLimit,DefString.Sell,DefString.Close},
                    CB_NoBagSpace);
                break;
            case ZoneDataController.SELECT_ZONE_RESULT.RESULT_FAIL_NO_ACT_POINT:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.Msg_APNotEnough,
                    new string[]{DefString.Use, DefString.Buy, DefString.Close},
                    CB_NoActPoint);
                break;
            case ZoneDataController.SELECT_ZONE_RESULT.RESULT_FAIL_NO_CHALLENGE_COUNT:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                MainBaseBehaviour.procMgr.ShowMsgBox(
                    null,
                    DefString.ReachEnterZoneLimit,
                    new string[]{DefString.Confirm});                
                break;
            default:
                Debug.LogWarning( "ProcSelectZone.onSelectZoneItem() error : type = " + result );
                break;
        }
    }

    /// <summary>
    /// Pushes ZoneInfo with the subzone adventure type and the ID as given.
    /// </summary>
    public void onSelectSubZoneInfo( int iZoneID_ )
    {
        MainBaseBehaviour.procMgr.pushAndSwitchToProc(
            eProcID.ZoneInfo,
            new ArrayList{
                ZoneInfoType.SUBZONE_INFO_TYPE_ADVENTRUE,
                iZoneID_
            });
    }
    
    /// <summary>
    /// BTN1 requests store info, BTN2 pushes CheckList in sell mode through the inherited parList,
    /// and BTN3 does nothing.
    /// </summary>
    void CB_NoBagSpace( MsgBoxBtnID ID = 0 ) {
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
    
    public void RefreshUIData() {
    }
    
    /// <summary>
    /// The counter is set before the transition starts, so the callback finds it at 1, decrements
    /// it to 0 and reports. Adding another animated window would need a start value of 2.
    /// </summary>
    protected override void V_TransformSceneOut()
    {        
        // 名稱.
        transformSceneCounter = 1;
        _zone.transformSceneOut( finishTransformSceneOut );
    }
    
    /// <summary>
    /// procMgr hears of the end only when the last pending transition decrements the counter to 0.
    /// </summary>
    private void finishTransformSceneOut()
    {
        transformSceneCounter--;
        if( transformSceneCounter != 0 )    return;
        
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }
    
    /// <summary>
    /// Same counting as the scene-out path, reported through finishTransformSceneIn.
    /// </summary>
    protected override void V_TransformSceneIn()
    {
        // 名稱.
        transformSceneCounter= 1;
        _zone.transformSceneIn( finishTransformSceneIn );
    }
    
    private void finishTransformSceneIn()
    {
        transformSceneCounter--;
        if( transformSceneCounter != 0 )    return;
        
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }
    
    protected override void V_LockInput()
    {
        _zone.LockInput();
    }
    
    protected override void V_UnlockInput()
    {
        _zone.UnlockInput();
    }
    
    public override void SetEducationButton(string name)
    {
        _zone.SetEducationButton(name);
    }
}
