/*
 * Hosts dialog and tutorial-button windows, which are created on first use rather than in
 * V_Proc_Create. WndType picks how clicks are handled: 1 steps through dialog rows from the design
 * table, 2 forwards the tutorial button click to the education manager, and any other value
 * ignores events. ShowDialog sets the type to 1 and stores an optional callback that runs when the
 * last row is dismissed.
 */
using UnityEngine;
using System.Collections;
using EldaTor;

public class ProcDialog : ProcBase
{
    #region 宣告區
    /// <summary>
    /// Called once a dialog chain ends with a row whose next is 0.
    /// </summary>
    public delegate void CB_Dialog();

    /// <summary>
    /// These match the literal values checked in V_OnNguiEvent.
    /// </summary>
    public const int TYPE_NONE = 0;
    public const int TYPE_DIALOG = 1;
    public const int TYPE_EDUCATION = 2;
    #endregion
    #region 欄位區
    private CB_Dialog _callBackFunc;
    
    private DialogWnd _dialogWnd;
    public DialogReceiveEventPanelWnd _2dGUIDialogWnd;

    private int wndType = 0;
    #endregion
    #region 屬性區

    public int WndType
    {
        get { return wndType; }
        set { wndType = value; }
    }

    #endregion
    #region 方法區

    /// <summary>
    /// Registers no windows here; CreateDialogWnd, ShowBtnFunc and ShowDialog add them lazily.
    /// </summary>
    protected override void V_Proc_Create()
	{
        bEnableAddWnd = true;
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
        
	}

	public override void Show()
	{
        
	}

	public override void Hide()
	{
		
        
    }

    protected override void V_Proc_Destroy() 
	{
		
	}

    protected override void V_postVisible(bool bVisible)
    {

    }

    protected override void V_onNetReplySubjectNotify(EldaTor.UjSubject suject, eSubjectKind notifyKind, ArrayList args)
	{
        
	}
	
	protected override void V_OnNguiEvent(aNguiEvent e)
    {
        switch (wndType)
        {
            case 1: // Dialog
                if (e.eventType == NguiEventType.onClick)
                {
                    // 請求播放音效時間 (會因為ugui事件觸發時間與input lock判斷時間造成時間差造成誤判, 所以把音效播放改用gui event最先接觸的地方播放)
                    if (!_dialogWnd.CanTouch)
                        return;

                    // 播放音效
                    AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

                    // Only the full-screen receiver advances the dialog. CanTouch is cleared
                    // first, so further clicks are ignored until the window allows touch again. A
                    // row with next 5 shows dialog 5; a row with next 0 hides the dialog and calls
                    // the callback.
                    if (e.fromGameObj.name.Equals("FullScreenReceiver"))
                    {
                        _dialogWnd.CanTouch = false;
                        DialogRow temp = DesignTableMgr.Instance.GetDialogData((uint)_dialogWnd._dialogID);
                        if (temp.next != 0)
                        {
                            ShowDialog(temp.next);
                        }
                        else
                        {
                            HideDialog();
                            if (_callBackFunc != null)
                                _callBackFunc();
                        }
                    }
                }
                break;
            // Education
            case 2: 
                if (e.eventType == NguiEventType.onClick)
                {
                    if (e.fromGameObj.name == "EducationBtn")
                    {
                        AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                        _dialogWnd.HideEduButton();
                        PlayerData.instance.educationMgr.OnClickTheBtn();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The null check makes window creation run only once; ShowBtnFunc and ShowDialog repeat the
    /// same block.
    /// </summary>
    public void CreateDialogWnd()
    {
        if (_dialogWnd == null)
        {
            bEnableAddWnd = true;

            _dialogWnd = new DialogWnd(this);
            AddWnd("DialogWnd", _dialogWnd);

            _2dGUIDialogWnd = new DialogReceiveEventPanelWnd(this);
            AddWnd("a2dGUIDialogWnd", _2dGUIDialogWnd);

            bEnableAddWnd = false;
        }
    }

    /// <summary>
    /// Requires the window to exist already, as do DestroyBtn and HideDialog.
    /// </summary>
    public void SetWaitTima(float time)
    {
        _dialogWnd.WaitTime = time;
    }

    public void ShowBtnFunc(GameObject button, float aspect = 1f, CB_Dialog funcPtr = null)
    {
        if (_dialogWnd == null)
        {
            bEnableAddWnd = true;

            _dialogWnd = new DialogWnd(this);
            AddWnd("DialogWnd", _dialogWnd);

            _2dGUIDialogWnd = new DialogReceiveEventPanelWnd(this);
            AddWnd("a2dGUIDialogWnd", _2dGUIDialogWnd);

            bEnableAddWnd = false;
        }
        // A null argument keeps the earlier callback, so a callback set for one dialog can fire
        // for a later one shown without its own.
        if (funcPtr != null)
            _callBackFunc = funcPtr;

        _dialogWnd.ShowBtnFunc(button, aspect);
    }

    public void DestroyBtn()
    {
        _dialogWnd.DestroyBtn();
    }

    public void ShowDialog(int dialogID, CB_Dialog funcPtr = null)
    {
        if (_dialogWnd == null)
        {
            bEnableAddWnd = true;

            _dialogWnd = new DialogWnd(this);
            AddWnd("DialogWnd", _dialogWnd);

            _2dGUIDialogWnd = new DialogReceiveEventPanelWnd(this);
            AddWnd("a2dGUIDialogWnd", _2dGUIDialogWnd);

            bEnableAddWnd = false;
        }
        if(funcPtr != null)
            _callBackFunc = funcPtr;

        // 用WndType判斷，show起來才能發出gui event
        wndType = 1;
        _dialogWnd.ShowDialog(dialogID);
    }

    public void HideDialog()
    {
        _dialogWnd.HideDialog();
    }

    #endregion
}
