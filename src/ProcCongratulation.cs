/*
 * Shows a congratulation screen between a top and a bottom background window. ReadParamater
 * chooses the message and what leaving does, and InitSetting hides the shared main UI.
 * TouchToLeave then either pops back to the previous proc or hands control to the education
 * manager.
 */
using UnityEngine;
using System.Collections;
using EldaTor;

public class ProcCongratulation : ProcBase
{

    #region 宣告區

    /// <summary>
    /// Chosen by the first parameter. NONE pops this proc on leaving, while EDUCATION (1) continues
    /// the tutorial instead.
    /// </summary>
    private enum CB_Type
    {
        NONE = 0,
        EDUCATION
    }
    #endregion

    #region 欄位區

	private WndCongratulation _congratulationWnd;
    private CongratulationBottomBGWnd _bottomBGWnd;
    private CongratulationTopBGWnd _topBGWnd;
    private CB_Type wndEndTyp = CB_Type.NONE;

    public float delayTime = 0.0f;
    public bool noContext = false;
    #endregion

    #region 方法區
	
	protected override void V_Proc_Create()
	{
		bEnableAddWnd = true;
		_congratulationWnd = new WndCongratulation(this);
		AddWnd("aCongratulationWnd", _congratulationWnd);

        _bottomBGWnd = new CongratulationBottomBGWnd(this);
        AddWnd("aCongratulationWndBottomBG", _bottomBGWnd);

        _topBGWnd = new CongratulationTopBGWnd(this);
        AddWnd("aCongratulationWndTopBG", _topBGWnd);

        bEnableAddWnd = false;
	}

    protected override void V_Create_End()
    {

    }

	/// <summary>
	/// With a list, [0] is the CB_Type as an int and [1] the context id passed to the window. With
	/// null, only noContext is set and the end type keeps its previous value. initSetting runs in
	/// both cases.
	/// </summary>
	public override void ReadParamater(ArrayList tmpParList)
	{
        if (tmpParList != null)
        {
            noContext = false;
            wndEndTyp = (CB_Type)(int)tmpParList[0];
            _congratulationWnd.SetContext((int)tmpParList[1]);
        }
        else
        {
            noContext = true;
        }
        _congratulationWnd.initSetting();
	}

	public override void InitSetting()
	{
		Main.Instance.backgroundMgr.ShowByProcID();
        MainBaseBehaviour.procMgr.HideUserInfo();
        MainBaseBehaviour.procMgr.HideMainTitleBar();
        MainBaseBehaviour.procMgr.HideMainButton();
	}

	/// <summary>
	/// Shows both backgrounds along with the window. Hide only hides the main window, so the
	/// backgrounds are hidden through HideBG.
	/// </summary>
	public override void Show()
	{
        _congratulationWnd.visible = true;

        ShowBG();

		ObserverLinker_Destroy();
	}

	public override void Hide()
	{
		_congratulationWnd.visible = false;
		ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy() 
	{
		
	}
	
	protected override void V_OnNguiEvent(aNguiEvent e)
    {

    }

    protected override void V_onNetReplySubjectNotify(EldaTor.UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
        
	}

    public void ShowBG()
    {
        _bottomBGWnd.Show();
        _topBGWnd.Show();
    }

    public void HideBG()
    {
        _bottomBGWnd.Hide();
        _topBGWnd.Hide();
    }

    /// <summary>
    /// EDUCATION does not pop this proc; leaving is left to the education manager.
    /// </summary>
    public void TouchToLeave()
    {
        switch (wndEndTyp)
        {
            case CB_Type.NONE:
                MainBaseBehaviour.procMgr.popAndSwitchToProc();
                break;

            case CB_Type.EDUCATION:
                PlayerData.instance.educationMgr.CheckNeedEducation();
                break;

            default:
                break;
        }
    }

    #region panel被呼叫的callback

	int transformSceneCounter = 0;
	
	/// <summary>
	/// One window animates, so the counter starts at 1 and its single finish callback reports to
	/// the proc manager.
	/// </summary>
	protected override void V_TransformSceneOut()
	{
		transformSceneCounter = 1; // 共用panel使用裡面數量
		_congratulationWnd.transformSceneOut(finishTransformSceneOut);
	}
	
	private void finishTransformSceneOut()
	{
		transformSceneCounter--;
		if(transformSceneCounter != 0)
			return;
	    
		MainBaseBehaviour.procMgr.finishTransformSceneOut();
	}
	
	protected override void V_TransformSceneIn()
	{
		transformSceneCounter = 1; // 共用panel使用裡面數量
		_congratulationWnd.transformSceneIn(finishTransformSceneIn);
	}
	
	private void finishTransformSceneIn()
	{
		transformSceneCounter--;
		if(transformSceneCounter != 0)
			return;
	    
		MainBaseBehaviour.procMgr.finishTransformSceneIn();
		afterTransformSceneIn();
	}
	
	private void afterTransformSceneIn() 
	{

	}
	
	protected override void V_LockInput()
	{
		_congratulationWnd.LockInput();
	}
	
	protected override void V_UnlockInput()
	{
		_congratulationWnd.UnlockInput();
	}
	#endregion
    #endregion
}
