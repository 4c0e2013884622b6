/*
 * Runs the achievement screen as a ProcBase process. It creates the achievement list window and a
 * reward-performance window, tracks which list is shown in _now_WindowType, and handles the back
 * button, list choice and reward-claim selections. A claim first builds the reward item from the
 * design table and checks inventory space on the client; only on SUCCESS does it show a loading
 * circle and send the request. The reply comes in through the observers attached in Show and
 * reaches V_onNetReplySubjectNotify, which redraws page 1, keeps the scroll position and plays the
 * gift performance. Switching lists locks input, animates out, changes state in the callback,
 * animates back in, then unlocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;


public class ProcAchievement : ProcBase {

	/// <summary>
	/// Values are cast to int and compared with AchievementData.got. A common claim needs NOT_YET,
	/// and the common-reward reply sets the entry to ALREADY.
	/// </summary>
	public enum AchievementGOT {
		NOT_YET		= 0 ,
		ALREADY 	= 1
	}

    public enum WindowType
    {
        CHOOSELIST = 0 ,
        COMMONLIST = 1 ,
        SPECIALLIST = 2
    }
    /// <summary>
    /// Only the ReallySwitchTo* callbacks change this, and destroy resets it. Its default value of
    /// 0 is CHOOSELIST, so a new proc starts on the chooser.
    /// </summary>
    public WindowType _now_WindowType; 

    /// <summary>
    /// One window is reused for the chooser and both lists; each switch and each reward reply calls
    /// setPage(1) on it.
    /// </summary>
    WndAchievement _AchievementWnd;
    WndAchievementGiftPerformance _AchievementPerformanceWnd;
        
    public List<AchievementData> _achievementList;

    protected override void V_Proc_Create()
    {
        // The AddWnd calls sit between setting bEnableAddWnd to true and back to false, and the
        // string keys name each window.
        bEnableAddWnd = true;
        _AchievementWnd = new WndAchievement(this);
        AddWnd("AchievementWnd", _AchievementWnd);

        _AchievementPerformanceWnd = new WndAchievementGiftPerformance(this);
        AddWnd("AchievementPerformanceWnd", _AchievementPerformanceWnd);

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

        // The scroll view is set up before page 1 is set, and that page is the first content
        // shown.
        _AchievementWnd.setAchievementScrollView();
        _AchievementWnd.setPage(1);
        
    }

    public override void Show(){
        _AchievementWnd.visible = true;
		// Existing observer links are cleared before the two reward-reply subjects are attached,
		// and Hide clears them again. This ties reply handling to the time the screen is shown.
		ObserverLinker_Destroy();
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_GET_ACHIEVEMENT_COMMON_REWARD_REPLY).observer);
		attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY).observer);
    }

    public override void Hide(){
        _AchievementWnd.visible = false;
		ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
        // Resetting to CHOOSELIST makes the next Show of this proc open on the chooser, not on the
        // last list.
        _now_WindowType = WindowType.CHOOSELIST;
    }

    protected override void V_OnNguiEvent( aNguiEvent e )
    {
        
    }

    protected override void V_onNetReplySubjectNotify( UjSubject suject , eSubjectKind notifyKind , ArrayList args )
    {
        // 종료시에 리프레쉬 쳐줌으로 위치 저장해뒀다가 복구
        float currScrollViewYPos = _AchievementWnd._scrollViewCamera.transform.localPosition.y;

        // The y position is taken before setPage(1) because the refresh moves the scroll camera.
        // Only y is put back; x and z keep the values the refresh left.
        if (eSubjectKind.ON_GET_ACHIEVEMENT_COMMON_REWARD_REPLY == notifyKind)
        {
            // Only the common reply marks the targeted entry as claimed before the redraw. The
            // special reply redraws without changing got.
            _AchievementWnd.targetAchievementCommonObj.got = (int)ProcAchievement.AchievementGOT.ALREADY;
            _AchievementWnd.setPage(1);

            _AchievementWnd._scrollViewCamera.transform.localPosition = new Vector3(_AchievementWnd._scrollViewCamera.transform.localPosition.x, currScrollViewYPos, _AchievementWnd._scrollViewCamera.transform.localPosition.z);
        }
		else if (eSubjectKind.ON_GET_ACHIEVEMENT_SPECIAL_REWARD_REPLY == notifyKind) {
			_AchievementWnd.setPage(1);
				
			_AchievementWnd._scrollViewCamera.transform.localPosition = new Vector3(_AchievementWnd._scrollViewCamera.transform.localPosition.x, currScrollViewYPos, _AchievementWnd._scrollViewCamera.transform.localPosition.z);
		}
		
		// This runs for either reply kind. A non-null item builds its line from name and amount;
		// for example, name "Potion" with amount 3 gives "Potion X 3" under the congratulations
		// text. A null item skips the performance and calls AfterGetAchievementReward, which has
		// an empty body.
		Item rewardItem = (Item)args[0];

        if (null != rewardItem)
        {
            string strCon = DefConst.DefString.CongratulationsGetItem;
            string strItem = rewardItem.name + " X " + rewardItem.amount;

            _AchievementPerformanceWnd.SettingPerformanceData(strCon, strItem);
            _AchievementPerformanceWnd.ShowPerformance();
        }
        else
        {
            AfterGetAchievementReward(DefConst.MsgBoxBtnID.BTN1);
        }

    }

    private void AfterGetAchievementReward(DefConst.MsgBoxBtnID index)
    {
    }


    public void OnSelectBackBtn()
    {
        // From the chooser this goes to MainPage with an empty parameter list. From the common or
        // special list it animates back to the chooser.
        switch (_now_WindowType )
        {
            case WindowType.CHOOSELIST:

                if ((int)_now_WindowType == (int)WindowType.CHOOSELIST)
                {
                    ArrayList tmpList = new ArrayList();
                    MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, tmpList);
                }
                else
                {
                    this.PopAndSwitchToProc();
                }
                break;

            case WindowType.COMMONLIST:
                this.SwitchToChooseListWindow();
                break;
            case WindowType.SPECIALLIST:
                this.SwitchToChooseListWindow();
                break;
            default:
                Debug.LogError("ProcAchievement SelectBackBtn Type Error");
                break;
        }
    }

    public void OnSelectFilterBtn()
    {
        
    }

    public void OnSelectChooseObject(uint chooseID)
    {
        // An id of 1 opens the common list and 2 opens the special list; any other id is ignored.
        switch (chooseID)
        {
            case 1:
                this.SwitchToCommonListWindow();
                break;

            case 2:
                this.SwitchToSpecialListWindow();
                break;

            default:
                break;
        }
    }

    
    public void OnSelectCommonObject()
    {
        // The array holds the single Confirm button label that every full-inventory message box
        // below uses.
        string[] a = new string[1];
        a = new string[1];
        a[0] = DefConst.DefString.Confirm;

        AchievementData achievementData = _AchievementWnd.targetAchievementCommonObj;

        // A claim goes ahead only when the progress has reached its target and the reward is
        // unclaimed. For example, 10 of 10 with got at NOT_YET passes, while 9 of 10, or 10 of 10
        // already claimed, does nothing with no message.
        if (achievementData.currCount >= achievementData.terminalCurrCount && achievementData.got == (int)ProcAchievement.AchievementGOT.NOT_YET)
        {
            AchievementCommonRow achievementRow = DesignTableMgr.Instance.GetAchievementCommonData( (uint)achievementData.ID);

            uint itemId = (uint)achievementRow.itemId;
            uint itemAmount = (uint)achievementRow.itemAmount;
            uint itemParam1 = (uint)achievementRow.itemParam1;
            uint itemParam2 = (uint)achievementRow.itemParam2;

            // The reward is built from the design-table row only to test inventory space on the
            // client. The server request sends just the achievement ID.
            Item item = ItemManager.CreateItem(itemId, itemAmount, itemParam1, itemParam2);
            DefConst.ItemCheckUse checkAddSpace = item.CheckAddItemSpace();

            switch (checkAddSpace)
            {
                case DefConst.ItemCheckUse.SUCCESS:
                    {
				        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
			            NetRequest.instance.requestGetAchievementCommonReward((uint)achievementData.ID);
                    }
                    break;

                case DefConst.ItemCheckUse.FAIL_CARD_FULL:
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardFull, string.Empty, a, null, null, 0);
                    break;

                case DefConst.ItemCheckUse.FAIL_EQUIPMENT_FULL:
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.EquipmentFull, string.Empty, a, null, null, 0);
                    break;

                case DefConst.ItemCheckUse.FAIL_CARD_AND_EQUIPMENT_FULL:
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardOrEquipmentFull, string.Empty, a, null, null, 0);
                    break;

                default:
                    Debug.LogError("CheckAddSpace Type Error");
                    break;
            }
        }
    }

    public void OnSelectSpecialObject()
    {
        string[] a = new string[1];
        a = new string[1];
        a[0] = DefConst.DefString.Confirm;
        
        // The special path reads the same targetAchievementCommonObj and checks only progress, not
        // got. It looks up the table row by ID but sends specialID in the request.
        AchievementData achievementData = _AchievementWnd.targetAchievementCommonObj;

        if (achievementData.currCount >= achievementData.terminalCurrCount )
        {
            AchievementSpecialRow achievementRow = DesignTableMgr.Instance.GetAchievementSpecialData((uint)achievementData.ID);
            
            uint itemId = (uint)achievementRow.itemId;
            uint itemAmount = (uint)achievementRow.itemAmount;
            uint itemParam1 = (uint)achievementRow.itemParam1;
            uint itemParam2 = (uint)achievementRow.itemParam2;
            
            Item item = ItemManager.CreateItem(itemId, itemAmount, itemParam1, itemParam2);
            DefConst.ItemCheckUse checkAddSpace = item.CheckAddItemSpace();
            
            switch (checkAddSpace)
            {
                case DefConst.ItemCheckUse.SUCCESS:
                    {
				        MainBaseBehaviour.procMgr.ShowLoadingCircle(DefConst.DefString.NowLoading, false);
                        NetRequest.instance.requestGetAchievementSpecialReward(achievementData.specialID);
                    }
                    break;
                    
                case DefConst.ItemCheckUse.FAIL_CARD_FULL:
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardFull, string.Empty, a, null, null, 0);
                    break;
                    
                case DefConst.ItemCheckUse.FAIL_EQUIPMENT_FULL:
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.EquipmentFull, string.Empty, a, null, null, 0);
                    break;
                    
                case DefConst.ItemCheckUse.FAIL_CARD_AND_EQUIPMENT_FULL:
                    // On a full card and equipment inventory, this path shows
                    // CardAndEquipmentFull; the common path shows CardOrEquipmentFull for the same
                    // result.
                    MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CardAndEquipmentFull, string.Empty, a, null, null, 0);
                    break;
                    
                default:
                    Debug.LogError("CheckAddItemSpace Type Error");
                    break;
            }

        }

    }

    #region SwitchToChooseListWindow

    private void SwitchToChooseListWindow()
    {
        // Every list switch follows one sequence. It locks input on both the proc manager
        // ("defaultKey") and the window, then plays the out animation to the right with the title
        // animation on. The matching ReallySwitchTo* callback then runs, and
        // AfterTransformSceneUnlockInput releases both locks.
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _AchievementWnd.LockInput();
        
        _AchievementWnd._changePageOffsetDirection = "Right";
        _AchievementWnd.bTitleTransformAnimation = true;
        _AchievementWnd.transformSceneOut(ReallySwitchToChooseListWindow);
    }

    private void SwitchToCommonListWindow()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _AchievementWnd.LockInput();

        _AchievementWnd._changePageOffsetDirection = "Right";
        _AchievementWnd.bTitleTransformAnimation = true;
        _AchievementWnd.transformSceneOut(ReallySwitchToCommonListWindow);
    }

    private void SwitchToSpecialListWindow()
    {
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _AchievementWnd.LockInput();

        _AchievementWnd._changePageOffsetDirection = "Right";
        _AchievementWnd.bTitleTransformAnimation = true;
        _AchievementWnd.transformSceneOut(ReallySwitchToSpecialListWindow);
    }
    
    
    private void ReallySwitchToChooseListWindow()
    {
        // The state changes only after the out animation has finished. setPage(1) then builds the
        // chosen list before it slides in from the left.
        _now_WindowType = WindowType.CHOOSELIST;
        _AchievementWnd.setPage(1);
        _AchievementWnd._changePageOffsetDirection = "Left";
        _AchievementWnd.transformSceneIn(AfterTransformSceneUnlockInput);
    }

    private void ReallySwitchToCommonListWindow()
    {   
        _now_WindowType = WindowType.COMMONLIST;
        _AchievementWnd.setPage(1);
        _AchievementWnd._changePageOffsetDirection = "Left";
        _AchievementWnd.transformSceneIn(AfterTransformSceneUnlockInput);
    }

    private void ReallySwitchToSpecialListWindow()
    {
        _now_WindowType = WindowType.SPECIALLIST;
        _AchievementWnd.setPage(1);
        _AchievementWnd._changePageOffsetDirection = "Left";
        _AchievementWnd.transformSceneIn(AfterTransformSceneUnlockInput);
    }

    private void AfterTransformSceneUnlockInput()
    {
        // This releases both locks taken in SwitchTo*; if it is not reached, the screen stays
        // locked.
        MainBaseBehaviour.procMgr.UnLockInput();
        _AchievementWnd.UnlockInput();
    }
    
    #endregion

    #region PopAndSwitchToProc

    private void PopAndSwitchToProc()
    {
        MainBaseBehaviour.procMgr.popAndSwitchToProc();
    }
    #endregion

    #region TransformSceneOut

    /// <summary>
    /// This is the proc-level exit transition, which slides the window out to the right. The
    /// callback reports completion to procMgr, which lets the proc manager go on with its switch.
    /// </summary>
    protected override void V_TransformSceneOut()
    {
        _AchievementWnd._changePageOffsetDirection = "Right";
        _AchievementWnd.transformSceneOut(finishTransformSceneOut);
    }
    
    private void finishTransformSceneOut()
    {
        // The title animation flag is set again after each transition, so the next transition
        // animates the title too.
        _AchievementWnd.bTitleTransformAnimation = true;
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    #endregion

    #region TransformSceneIn

    /// <summary>
    /// This is the proc-level entry transition, which slides in from the left and reports to
    /// procMgr through finishTransformSceneIn.
    /// </summary>
    protected override void V_TransformSceneIn()
    {
        _AchievementWnd._changePageOffsetDirection = "Left";
        _AchievementWnd.transformSceneIn(finishTransformSceneIn);
    }

    private void finishTransformSceneIn()
    {
        _AchievementWnd.bTitleTransformAnimation = true;
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }
    #endregion
    
    
    protected override void V_LockInput()
    {
        // Proc-level input locking is passed straight to the achievement window.
        _AchievementWnd.LockInput();
    }
    
    protected override void V_UnlockInput()
    {
        _AchievementWnd.UnlockInput();
    }

}
