/*
 * Shows information for one zone and returns to the zone screens beneath it on the proc stack.
 * ReadParamater takes the info type and zone ID, and InitSetting has the window fill itself.
 * Clicks on the back, close or go-to buttons pop this proc with a parameter that tells the
 * previous proc whether to show its zone list or sub-zone list. Scene transitions wait on the
 * window and then report straight to the proc manager.
 */
using System.Collections;
using EldaTor;
using UnityEngine;

public class ProcZoneInfo : ProcBase
{
    ZoneInfoWnd _ZoneInfoWnd;
    public DefConst.ZoneInfoType wndType;
	public int zoneID;
	
	
    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;
        _ZoneInfoWnd = new ZoneInfoWnd(this);
        AddWnd("aZoneInfoWnd", _ZoneInfoWnd);
        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }

    /// <summary>
    /// Expects [0] a boxed int holding the info type value and [1] a boxed int zone ID; any other
    /// boxed type throws on unboxing.
    /// </summary>
    public override void ReadParamater(ArrayList tmpParList)
    {
		int index = (int)tmpParList[0];
		this.wndType = (DefConst.ZoneInfoType)index;
		zoneID = (int)tmpParList[1];
    }

    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        _ZoneInfoWnd.SetZoneInfo();
     
    }

    public override void Show()
    {
        _ZoneInfoWnd.visible = true;
    }

    public override void Hide()
    {
        _ZoneInfoWnd.visible = false;
    }

    protected override void V_Proc_Destroy()
    {
    }

    public void SetPage( )
    {
    }


    protected override void V_OnNguiEvent(aNguiEvent e)
    {
        if (e.eventType == NguiEventType.onPress)
        {
            if (true == (bool)e.value)
            {
			}
            else
            {
			}
            if (e.eventType == NguiEventType.onPress && e.fromGameObj)
            {
            }
        }
        else if (e.eventType == NguiEventType.onClick)
        {          
            if (e.fromGameObj.name == "BackBtn" || e.fromGameObj.name == "Close_Btn")
            {
				OnClickBackOrClose();
				return;
            }
			
			// Both go-to buttons pop back asking for the sub-zone list, whatever wndType is.
			if (e.fromGameObj.name == "GoTo_Btn_Top" || e.fromGameObj.name == "GoTo_Btn_Bottom")
            {				
				ArrayList tmpParList;
				EventRow eventMainData = Main.Instance.activityDataMgr.GetActivityMainData(zoneID);
				EventInfoRow eventInfoData = Main.Instance.activityDataMgr.GetActivityInfoData(eventMainData.eventInfoId);
				
				ArrayList openParameterList = new ArrayList();
				openParameterList.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST);
				tmpParList = openParameterList;
				MainBaseBehaviour.procMgr.popAndSwitchToProc(tmpParList);
            }
        }
    }
	
	/// <summary>
	/// Pops with no parameters, unlike the back and close buttons.
	/// </summary>
	public void onClickBack()
	{
		MainBaseBehaviour.procMgr.popAndSwitchToProc();
	}

	/// <summary>
	/// Adventure sub-zone info returns to the sub-zone list; every other info type returns to the
	/// zone list.
	/// </summary>
	public void OnClickBackOrClose()
	{
		DefConst.ZoneOpenType tmpOpenType = DefConst.ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST;
		if(wndType == DefConst.ZoneInfoType.SUBZONE_INFO_TYPE_ADVENTRUE)
		{
			tmpOpenType = DefConst.ZoneOpenType.ZONE_OPEN_TYPE_SUBZONE_LIST;
		}
		
		ArrayList tmpParList = new ArrayList();
		tmpParList.Add(tmpOpenType);
		MainBaseBehaviour.procMgr.popAndSwitchToProc(tmpParList);
	}
	
    protected override void V_TransformSceneOut()
    {
        // Completion is reported only when the window invokes the callback.
        _ZoneInfoWnd.transformSceneOut(finishTransformSceneOut);
    }

    private void finishTransformSceneOut()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    protected override void V_TransformSceneIn()
    {
        _ZoneInfoWnd.transformSceneIn(finishTransformSceneIn);
    }

    private void finishTransformSceneIn()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }


}
