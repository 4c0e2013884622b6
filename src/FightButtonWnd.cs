/*
 * Shows the single fight button at the bottom of the team deploy screen and passes its clicks to
 * the owning ProcTeamDeploy. V_Create finds the button and sets its label. The event handler
 * ignores input while the proc manager locks it. SetEducationButton marks the same button for the
 * tutorial.
 */
using UnityEngine;
using EldaTor;

// -----------------------------------------------------------
// file : FightButtonWnd.cs
// desc : 進軍按鈕
// -----------------------------------------------------------
internal class FightButtonWnd : WndBase
{
	#region Constant Number
	
	#endregion
	
#region Member Variable

    private ProcTeamDeploy      _parentProc;

    private GameObject          _btnFight;
    private UILabel             _btnFightLabel;

#endregion

	#region Main Methods

	/** 構造 */
    public FightButtonWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "TeamDeploy_Bottom_FightBtn";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;
        // The cast uses as, so a proc of another type leaves _parentProc null, and a later fight
        // click would throw.
        _parentProc = _proc as ProcTeamDeploy;
    }

	/** 成员变数初始化状态(继承基类) */
    protected override void V_Create()
    {
        _btnFight      = _panelGameObj.transform.Find("Btn_Fight").gameObject;
        _btnFightLabel = _btnFight.transform.Find("Label").GetComponent<UILabel>();
        _btnFightLabel.text = DefConst.DefString.ToAttack;
    }

    /// <summary>
    /// OnNGUIEvent
    /// </summary>    
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        // ---------------------------------
        // OnClick事件
        if (e.eventType == NguiEventType.onClick)
        {
            // The click sound plays for every click this window receives, before the sender is
            // checked.
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            if(_btnFight != null && e.fromGameObj.Equals(_btnFight))
            {
                _parentProc.OnClickFightBtn();
            }
        }
        // Any event that gets past the lock, clicked or not, is reported as handled.
        return true;
    }

#endregion

	// ---------------------------------------
	// 共有 : NGUIE用
	// ---------------------------------------
#region NGUIEducation

    public void SetEducationButton(string name)
    {
        EducationManager mng = PlayerData.instance.educationMgr;
        // Relies on V_Create having set _btnFight; the name argument plays no part.
        mng.NeedToTouch(_btnFight);
    }

#endregion

}
