using UnityEngine;
using EldaTor;
using Holoville.HOTween;

/// <summary>
/// Code entry page: one input field and a submit button, for a redeem code or a referral code
/// (the referrer's player id). A click on "Submit_Btn" is passed on to ProcCodeInput.
/// </summary>
public class CodeInputWnd : WndBase
{
    public delegate void FuncPtr();

    private ProcCodeInput _parentProc;
    private FuncPtr _callBackFunc = null;

    private UIInput _input;
    private UILabel _hintLabel;
    private UILabel _infoLabel;
    private GameObject _submitBtn;

    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _endPosition = Vector3.zero;
    private TweenParms tweenCodeInput = null;

    public CodeInputWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CodeInput_Top";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcCodeInput;
    }

    /// <summary>
    /// The text in the input field, as typed.
    /// </summary>
    public string StrInputCode
    {
        get { return _input.value; }
        set { _input.value = value; }
    }

    protected override void V_Create()
    {
        _input = _panelGameObj.transform.Find("Input").GetComponent<UIInput>();
        _hintLabel = _panelGameObj.transform.Find("Label_Hint/Text").GetComponent<UILabel>();
        _infoLabel = _panelGameObj.transform.Find("Label_Info/Text").GetComponent<UILabel>();
        _submitBtn = _panelGameObj.transform.Find("Submit_Btn").gameObject;
        _submitBtn.transform.Find("Label").GetComponent<UILabel>().text = DefConst.DefString.Confirm;

        tweenCodeInput = new TweenParms();
        _startPosition = _panelGameObj.transform.localPosition;
        // The hidden position is 1000 units to the right of the prefab's position.
        _endPosition = new Vector3(_startPosition.x + 1000f, _startPosition.y, _startPosition.z);
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    /// <summary>
    /// Clicks go on to the proc, which handles the submit button; while input is locked they are
    /// kept here.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return true;

        if (e.eventType == NguiEventType.onClick)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
        }
        return false;
    }

    public void SetPage_DrawReward()
    {
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DesignTableMgr.Instance.GetOthersStrData(243).stringName,
                                                         DefConst.TitleBtnType.RETURN,
                                                         DefConst.TitleBtnType.NONE,
                                                         _parentProc.onClickBack);
        _hintLabel.text = DesignTableMgr.Instance.GetOthersStrData(254).stringName;
        _infoLabel.text = string.Empty;
        StrInputCode = string.Empty;
    }

    /// <summary>
    /// The referral page also shows the player's own id, the code a friend enters.
    /// </summary>
    public void SetPage_Invite()
    {
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DesignTableMgr.Instance.GetOthersStrData(128).stringName,
                                                         DefConst.TitleBtnType.RETURN,
                                                         DefConst.TitleBtnType.NONE,
                                                         _parentProc.onClickBack);
        _hintLabel.text = DefConst.DefString.InputInvitationFriendUID;
        _infoLabel.text = DefConst.DefString.YourUID + " " + PlayerData.instance.UID;
        StrInputCode = string.Empty;
    }

    /// <summary>
    /// The title bar slides out with the panel; the callback runs when the 0.5 second slide ends.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        MainBaseBehaviour.procMgr.MainTitleTransformOut();
        _callBackFunc = cbFunc;

        _panelGameObj.transform.localPosition = _startPosition;
        tweenCodeInput.Prop("localPosition", _endPosition).OnComplete(finishTransformSceneOut);
        HOTween.To(_panelGameObj.transform, 0.5f, tweenCodeInput);
    }

    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        MainBaseBehaviour.procMgr.MainTitleTransformIn();
        _callBackFunc = cbFunc;

        _panelGameObj.transform.localPosition = _endPosition;
        tweenCodeInput.Prop("localPosition", _startPosition).OnComplete(finishTransformSceneIn);
        HOTween.To(_panelGameObj.transform, 0.5f, tweenCodeInput);
    }

    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            FuncPtr func = _callBackFunc;
            _callBackFunc = null;
            func();
        }
    }

    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            FuncPtr func = _callBackFunc;
            _callBackFunc = null;
            func();
        }
    }
}
