/*
 * Runs the congratulation popup. initSetting loads an icon, locks input and starts a timed reveal
 * that hides the parent proc's backgrounds and ends by allowing one click. That click starts a
 * leave sequence that triggers the Animator's Ending flag and hands control back through
 * TouchToLeave. The two transform methods scale the background between 0.7 and 1 and fire a
 * one-shot callback when the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class WndCongratulation : EldaTor.WndBase
{
    public delegate void FuncPtr();
    FuncPtr _callBackFunc = null;
    
    ProcCongratulation _parentProc;

    /// <summary>
    /// Lets a single click through: it is set at the end of the reveal and cleared as soon as a
    /// click arrives.
    /// </summary>
    bool _canTouch;
    GameObject _backgound;
    UISprite[] _backImage;
    GameObject[] _decoration;
    GameObject _infoBoard;
    GameObject _niceWork;
    GameObject _bgStar;
    GameObject _context;
    GameObject _neko;
    UILabel _nekoSay;
    GameObject _action2;
    GameObject _congrats;
    UISprite _nekoImg;
    GameObject _btnFunc;
    Vector3 StartScal;
    Vector3 EndScal;
    /// <summary>
    /// One TweenParms object, created in V_Create only when the background exists, is reused by
    /// both transform methods; they log an error if it is null.
    /// </summary>
    TweenParms tweenOffset;
    public WndCongratulation(EldaTor.ProcBase proc) : base(proc)
    {
        _anchor = UIAnchor.Side.Center;
        _prefabName = "Congratulation_PopUp";
        _parentProc = _proc as ProcCongratulation;
    }
    protected override void V_Create()
    {
        _backgound = _panelGameObj.transform.FindChild("Background").gameObject;
        _backgound.SetActive(false);
        _backImage = new UISprite[4];
        _backImage[0] = _backgound.transform.FindChild("Sprite_LB").GetComponent<UISprite>(); ;
        _backImage[1] = _backgound.transform.FindChild("Sprite_LT").GetComponent<UISprite>(); ;
        _backImage[2] = _backgound.transform.FindChild("Sprite_RB").GetComponent<UISprite>(); ;
        _backImage[3] = _backgound.transform.FindChild("Sprite_RT").GetComponent<UISprite>(); ;

        for (int i = 0; i < 4; i++)
        {
            _backImage[i].alpha = 0;
        }



        _infoBoard = _panelGameObj.transform.FindChild("InfoBoard").gameObject;
        _niceWork = _infoBoard.transform.FindChild("NiceWork").gameObject;
        _niceWork.SetActive(false);
        _bgStar = _infoBoard.transform.FindChild("bg_star").gameObject;
        _context = _infoBoard.transform.FindChild("Context").gameObject;
        _action2 = _infoBoard.transform.FindChild("action2").gameObject;
        _congrats = _action2.transform.FindChild("congrats").gameObject;
        _nekoImg = _action2.transform.FindChild("Sprite_Card").GetComponent<UISprite>();
        _nekoSay = _context.transform.FindChild("info").GetComponent<UILabel>();
        _btnFunc = _infoBoard.transform.FindChild("BtnFunc1").gameObject;


        if (_backgound)
        {
            tweenOffset = new TweenParms();
            StartScal = new Vector3(0.7f, 0.7f, 1.0f);
            EndScal = Vector3.one;
        }
    }
    protected override void V_Destroy() { }
    protected override void V_postVisible(bool bVisible)
    {
        // Starts the looping music on every visibility change, whether shown or hidden, since
        // bVisible is not checked.
        EldaTor.AudioMgr.Instance.PlayMusic("a2d_ms0002", true);
    }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (!_canTouch)
            return false;
        if (e.eventType == NguiEventType.onClick)
        {
            _canTouch = false;
            EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
            Main.Instance.StartCoroutine(LeaveProcess());
        }
        return false;
    }
    /// <summary>
    /// Sets the background to its small starting scale, so transformSceneIn has a scale to grow
    /// from.
    /// </summary>
    protected override void V_Create_End()
    {
        _backgound.transform.localScale = StartScal;
        EldaTor.MainBaseBehaviour.procMgr.HideMainTitleBar();
        EldaTor.MainBaseBehaviour.procMgr.HideMainButton();
    }

    /// <summary>
    /// Input stays locked from here until CongratulationProcess finishes.
    /// </summary>
    public void initSetting()
    {
        string szNekoID = PlayerData.instance.educationMgr.GetNekoBigIcon();
        EldaTor.WndBase.AssignUISpriteAtlas(szNekoID, "Card", _nekoImg);

        EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _canTouch = false;
        _action2.SetActive(false);
        _niceWork.SetActive(true);
        Main.Instance.StartCoroutine(CongratulationProcess());
    }
    /// <summary>
    /// An unknown ID leaves the previous text in place.
    /// </summary>
    public void SetContext(int sayID)
    {
        StrEducationRow row = DesignTableMgr.Instance.GetEducationStrData((uint)sayID);
        if (row != null)
        {
            _nekoSay.text = row.info;
        }
    }
    /// <summary>
    /// The steps take 1.5 + 0.1 + 0.2 + 0.1 + 2 = 3.9 s before the button and touch appear. The
    /// banner's y is (ManualHeight - 309.76) / 2 - 50; for example, a height of 640 gives 115.12.
    /// </summary>
    public IEnumerator CongratulationProcess()
    {
        _congrats.transform.localPosition = new Vector3(0, (GameProcMgr.ManualHeight - 309.76f) / 2 - 50);
        yield return new WaitForSeconds(1.5f);
        EldaTor.AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_LevelUP);
        _action2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        _niceWork.SetActive(false);
        _parentProc.HideBG();
        yield return new WaitForSeconds(0.2f);
        _bgStar.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        HOTween.To(_nekoImg.gameObject.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f)));
        _context.SetActive(true);
        yield return new WaitForSeconds(2f);
        _btnFunc.SetActive(true);
        _canTouch = true;
        EldaTor.MainBaseBehaviour.procMgr.UnLockInput();
        yield break;
    }
    /// <summary>
    /// Input is locked while the Ending animation starts. After 0.1 s the parent proc is told to
    /// leave.
    /// </summary>
    public IEnumerator LeaveProcess()
    {
        EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
        _context.SetActive(false);
        _action2.GetComponent<Animator>().SetBool("Ending", true);
        yield return new WaitForSeconds(0.1f);
        _parentProc.TouchToLeave();
        EldaTor.MainBaseBehaviour.procMgr.UnLockInput();
        yield break;
    }
    
    /// <summary>
    /// Snaps the background to full scale, then shrinks it to 0.7 over 0.1 s with a back ease
    /// before running the callback.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        if (_panelGameObj != null && tweenOffset != null)
        {
            _backgound.transform.localScale = EndScal;
            tweenOffset.Prop("localScale", StartScal).Ease(EaseType.EaseInBack).OnComplete(finishTransformScene);
            HOTween.To(_backgound.transform, 0.1f, tweenOffset);
        }
        else
        {
            Debug.LogError("ProcConfig TransformSceneOut Error");
        }
    }
    /// <summary>
    /// Fades all four corner images to opaque while the background grows from 0.7 to full scale.
    /// </summary>
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        if (_panelGameObj != null && tweenOffset != null)
        {
            for (int i = 0; i < 4; i++)
            {
                HOTween.To(_backImage[i], 0.1f, new TweenParms().Prop("alpha", 1));
            }
            _backgound.transform.localScale = StartScal;
            tweenOffset.Prop("localScale", EndScal).Ease(EaseType.EaseOutBack).OnComplete(finishTransformScene);
            HOTween.To(_backgound.transform, 0.1f, tweenOffset);
        }
        else
        {
            Debug.LogError("ProcConfig TransformSceneIn Error");
        }
    }

    /// <summary>
    /// The callback is cleared before it is invoked, so it can start another transition with its
    /// own callback without that callback being wiped afterwards.
    /// </summary>
    void finishTransformScene()
    {
        if (_callBackFunc != null)
        {
            var callback = _callBackFunc;
            _callBackFunc = null;
            callback();
        }
    }
    public void LockInput()
    {
    }

    public void UnlockInput()
    {
    }
}
