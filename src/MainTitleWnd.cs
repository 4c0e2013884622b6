/*
 * Drives the top title bar: a title label between a left and a right button, whose text, icon,
 * collider and callback are set for each screen. V_Create caches the child components, hides the
 * bar, records its resting position and a spot 1000 units to the left, and parks it there. Both
 * ShowTitleBar overloads set up the two buttons through the matching SetBtn. Clicks go through
 * V_OnNguiWndEvent to CallBtn, which runs the stored callback. TransformSceneIn and
 * TransformSceneOut slide the bar between the two positions over 0.5 seconds and run a one-shot
 * callback when done.
 */
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;


/// <summary>
/// Main_Top_Title
/// </summary>
public class MainTitleWnd : WndBase
{
    //========
    // Define
    //========
    private ProcMain _parentProc;
    /// <summary>
    /// The button callbacks are replaced on every ShowTitleBar call. A null callback makes that
    /// button do nothing when clicked.
    /// </summary>
    private CB_Btn _cb_BtnLeft;
    private CB_Btn _cb_BtnRight;
    /// <summary>
    /// One-shot transition callbacks, cleared just before they run.
    /// </summary>
    private CB_TitleTransform _cb_TransformIn;
    private CB_TitleTransform _cb_TransformOut;

    // component
    private GameObject _titleObj;
    private GameObject _btnLeftObj;
    private GameObject _btnRightObj;
    private UILabel _titleText;
    private UILabel _btnLeftText;
    private UILabel _btnRightText;
    private UISprite _btnLeftSprite;
    private UISprite _btnRightSprite;
    private Collider _btnLeftCollider;
    private Collider _btnRightCollider;

    /// <summary>
    /// One parameter set shared by both slides. _endTitlePosition is the off-screen spot and
    /// _startTitlePosition is the resting spot.
    /// </summary>
    private TweenParms _tweenTitle;
    private Vector3 _startTitlePosition = Vector3.zero;
    private Vector3 _endTitlePosition = Vector3.zero;


    /// <summary>
    /// code-behind method
    /// </summary>
    public delegate void CB_Btn();
    public delegate void CB_AfterBtn();
    public delegate void CB_TitleTransform();
    /// <summary>
    /// Chooses which button CallBtn fires. This is separate from DefConst.TitleBtnType, which picks
    /// a button's icon.
    /// </summary>
    public enum TitleBtnType
    {
        NONE,
        Right,
        Left
    };

    //==========
    // Public
    //==========
    public MainTitleWnd(ProcBase proc) :
        base(proc)
    {
        _prefabName = "Main_Top_Title";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;

        _parentProc = _proc as ProcMain;
    }

    // @Impl
    protected override void V_Create()
    {
        _titleObj = _panelGameObj.transform.FindChild("TitleObj").gameObject;
        _btnLeftObj = _titleObj.transform.FindChild("Button_Left").gameObject;
        _btnRightObj = _titleObj.transform.FindChild("Button_Right").gameObject;
        _titleText = _titleObj.transform.FindChild("Title/Text").GetComponent<UILabel>();
        _btnLeftText = _btnLeftObj.transform.FindChild("Text").GetComponent<UILabel>();
        _btnRightText = _btnRightObj.transform.FindChild("Text").GetComponent<UILabel>();
        _btnLeftSprite = _btnLeftObj.transform.FindChild("Sprite").GetComponent<UISprite>();
        _btnRightSprite = _btnRightObj.transform.FindChild("Sprite").GetComponent<UISprite>();

        _btnLeftCollider = _btnLeftObj.GetComponent<Collider>();
        // A missing collider is only logged. SetBtn skips collider changes when it is null, so
        // that button's collider is never toggled.
        if (_btnLeftCollider == null)
        {
            Debug.LogError("Can't Find Collider");
        }
        _btnRightCollider = _btnRightObj.GetComponent<Collider>();
        if (_btnRightCollider == null)
        {
            Debug.LogError("Can't Find Collider");
        }

        // The bar starts hidden until a ShowTitleBar call activates it.
        _titleObj.SetActive(false);

        _tweenTitle = new TweenParms();
        if (_titleObj != null)
        {
            _startTitlePosition = _titleObj.transform.localPosition;
            // Only x changes. For example, a resting x of 0 gives an off-screen x of -1000.
            _endTitlePosition = new Vector3(_titleObj.transform.localPosition.x - 1000.0f, _titleObj.transform.localPosition.y, _titleObj.transform.localPosition.z);
        }

        // Parks the bar off screen, so the first TransformSceneIn slides it in from the left.
        InitTransformSceneIn();
    }
    protected override void V_Create_End()
    {
        _parentProc.ScrollViewBottonRightPos();
    }
    protected override void V_Destroy()
    {
    }
    protected override void V_postVisible(bool bVisible)
    {

    }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // Clicks are dropped while input is locked or education is active, and the event is not
        // consumed.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }
        // 正在進行訓練中
        if (PlayerData.instance.educationMgr.NowHasEducation)
        {
            return false;
        }

        // Only clicks are handled. The source object is compared by reference with the two button
        // objects, so clicks on any other child do nothing.
        if (e.eventType == NguiEventType.onClick)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
            if (e.fromGameObj.gameObject == _btnLeftObj)
            {
                CallBtn(TitleBtnType.Left);
            }
            else if (e.fromGameObj.gameObject == _btnRightObj)
            {
                CallBtn(TitleBtnType.Right);
            }
        }
        return false;
    }

    //==========
    // Spawn
    //==========
    /// <summary>
    /// 使用CB_Btn顯示標題列
    /// </summary>
    /// <param name="title">標題列文字</param>
    /// <param name="btnLeftText">左側按鈕文字</param>
    /// <param name="btnLeftSprite">左側按鈕圖案</param>
    /// <param name="btnRightText">右側按鈕文字</param>
    /// <param name="btnRightSprite">右側按鈕圖案</param>
    /// <param name="cb_BtnLeft">左側按鈕-callback function</param>
    /// <param name="cb_BtnRight">右側按鈕-callback function</param>
    public void ShowTitleBar(string title, string btnLeftText = "", bool btnLeftSprite = false, string btnRightText = "", bool btnRightSprite = false, CB_Btn cb_BtnLeft = null, CB_Btn cb_BtnRight = null)
    {
        // Activating here also brings back a bar hidden by HideTitleBar.
        _titleObj.SetActive(true);

        // title
        _titleText.text = title;

        // left button
        SetBtn(_btnLeftText, _btnLeftSprite, _btnLeftCollider, btnLeftText, btnLeftSprite);
        // The callback is replaced even when null, so leaving a callback out turns off that
        // button's action.
        _cb_BtnLeft = cb_BtnLeft;

        // right button
        SetBtn(_btnRightText, _btnRightSprite, _btnRightCollider, btnRightText, btnRightSprite);
        _cb_BtnRight = cb_BtnRight;

    }
    /// <summary>
    /// 直接使用DefConst.TitleBtnType預設按鈕, 顯示標題列
    /// </summary>
    /// <param name="title">標題列文字</param>
    /// <param name="btnLeftType">左側按鈕種類, NONE = 不顯示</param>
    /// <param name="btnRightType">右側按鈕種類, NONE = 不顯示</param>
    /// <param name="cb_BtnLeft">左側按鈕-callback function</param>
    /// <param name="cb_BtnRight">右側按鈕-callback function</param>
    public void ShowTitleBar(string title, DefConst.TitleBtnType btnLeftType = DefConst.TitleBtnType.NONE, DefConst.TitleBtnType btnRightType = DefConst.TitleBtnType.NONE, CB_Btn cb_BtnLeft = null, CB_Btn cb_BtnRight = null)
    {
        _titleObj.SetActive(true);
        _titleText.text = title;
        // In this icon overload, each button shows a sprite chosen by type, and its text label is
        // disabled.
        SetBtn(_btnLeftText, _btnLeftSprite, _btnLeftCollider, btnLeftType);
        _cb_BtnLeft = cb_BtnLeft;
        SetBtn(_btnRightText, _btnRightSprite, _btnRightCollider, btnRightType);
        _cb_BtnRight = cb_BtnRight;
    }

    /// <summary>
    /// 隱藏標題列
    /// </summary>
    public void HideTitleBar()
    {
        // The activeSelf check makes repeated hide calls harmless.
        if (_titleObj.activeSelf)
        {
            _titleObj.SetActive(false);
        }
    }

    /// <summary>
    /// proc呼叫按鈕時使用 ex:MainSetting切換功能
    /// </summary>
    public void CallBtn(TitleBtnType btnType = TitleBtnType.NONE )
    {

        // A proc can call this directly to act as though the button was clicked. NONE, or a
        // missing callback, does nothing.
        switch (btnType)
        {
            case TitleBtnType.Right:
                if (_cb_BtnRight != null)
                {
                    _cb_BtnRight();
                }
                break;

            case TitleBtnType.Left:
                if (_cb_BtnLeft != null) { _cb_BtnLeft(); }
                break;

            case TitleBtnType.NONE:
                break;

            default:
                // Reached only when an integer outside the enum's three values is cast to
                // TitleBtnType.
                Debug.LogWarning("The TitleType is not exist!");
                break;

        }
    }

    //==========
    // Private
    //==========
    private void SetBtn(UILabel uiBtnLabel, UISprite uiBtnSprite, Collider btnCollider, string btnText, bool bSprite)
    {
        // Label and sprite components are re-enabled first, because the icon overload may have
        // disabled them.
        uiBtnLabel.enabled = true;
        uiBtnSprite.enabled = true;
        // Sprite mode shows the icon object, clears the label and enables the collider.
        if (bSprite)
        {
            if (btnCollider != null)
            {
                btnCollider.enabled = true;
            }
            uiBtnLabel.text = string.Empty;
            uiBtnSprite.gameObject.SetActive(true);
        }
        else
        {
            uiBtnSprite.gameObject.SetActive(false);

            // Non-empty text makes the button clickable. Null or empty text clears the label,
            // keeps the icon hidden and disables the collider, so the button is effectively
            // absent.
            if (btnText != string.Empty && btnText != null)
            {
                if (btnCollider != null)
                {
                    btnCollider.enabled = true;
                }
                uiBtnLabel.text = btnText;
            }
            else
            {
                if (btnCollider != null)
                {
                    btnCollider.enabled = false;
                }
                uiBtnLabel.text = string.Empty;
                uiBtnSprite.gameObject.SetActive(false);
            }
        }
    }
    private void SetBtn(UILabel uiBtnLabel, UISprite uiBtnSprite, Collider btnCollider, DefConst.TitleBtnType btnType)
    {
        // The collider is enabled first and turned off again only for NONE.
        if (btnCollider != null)
        {
            btnCollider.enabled = true;
        }

        uiBtnLabel.enabled = false;
        uiBtnSprite.enabled = true;

        // NONE disables the collider, label and sprite components, but the sprite's GameObject
        // stays active.
        if (btnType == DefConst.TitleBtnType.NONE)
        {
            if (btnCollider != null)
            {
                btnCollider.enabled = false;
            }
            uiBtnLabel.enabled = false;
            uiBtnSprite.enabled = false;
        }
        else
        {
            // Reactivates the sprite object, which the text overload may have deactivated.
            uiBtnSprite.gameObject.SetActive(true);
            uiBtnSprite.enabled = true;
            switch (btnType)
            {
                case DefConst.TitleBtnType.LOCK:
                    uiBtnSprite.spriteName = "locking";
                    break;
                case DefConst.TitleBtnType.UNLOCK:
                    uiBtnSprite.spriteName = "unlock";
                    break;
                case DefConst.TitleBtnType.RANK:
                    uiBtnSprite.spriteName = "ranking";
                    break;
                case DefConst.TitleBtnType.RETURN:
                    uiBtnSprite.spriteName = "return";
                    break;
                case DefConst.TitleBtnType.SORT:
                    uiBtnSprite.spriteName = "sort";
                    break;
                case DefConst.TitleBtnType.UPDATE:
                    uiBtnSprite.spriteName = "update";
                    break;
                case DefConst.TitleBtnType.MYCARD:
                    uiBtnSprite.spriteName = "mycard";
                    break;
                default:
                    // Unknown types clear the sprite name and log a warning. The collider stays
                    // enabled, so the button can still be clicked.
                    uiBtnSprite.spriteName = null;
                    string s = string.Format("The type is not exist!({0})", btnType);
                    Debug.LogWarning(s);
                    break;
            }
        }

    }

    /// <summary>
    /// 回傳TitleWnd的背景Panel
    /// 使用Cutscene進行場景切換時,需要執行Camera的動畫
    /// </summary>
    public GameObject getMainTitleBackground()
    {
        // Returns the title object itself, the same object the slide transitions move.
        return _titleObj;
    }

    //========================
    // Transform Animation
    //========================
    /// <summary>
    /// OnInit呼叫,將UI Offset位置定在入場前
    /// </summary>
    public void InitTransformSceneIn()
    {
        // Nothing happens before V_Create has set up the title object and tween parameters.
        if (_titleObj != null && _tweenTitle != null)
        {
            _titleObj.transform.localPosition = _endTitlePosition;
        }
    }
    /// <summary>
    /// OnInit呼叫,將UI Offset位置定在入場後
    /// </summary>
    public void InitTransformSceneOut()
    {
        if (_titleObj != null && _tweenTitle != null)
        {
            _titleObj.transform.localPosition = _startTitlePosition;
        }
    }
    /// <summary>
    /// 產生退場動畫效果
    /// </summary>
    public void TransformSceneOut(CB_TitleTransform cbFunc = null)
    {
        // Any pending out-callback is replaced, even if the guard below fails and no slide runs.
        _cb_TransformOut = cbFunc;
        if (_titleObj != null && _tweenTitle != null)
        {
            // The bar snaps to its resting position first, so the slide always covers the full
            // 1000 units. The shared _tweenTitle gets a new target and finish handler each time.
            _titleObj.transform.localPosition = _startTitlePosition;
            _tweenTitle.Prop("localPosition", _endTitlePosition).OnComplete(FinishTransformSceneOut);
            HOTween.To(_titleObj.transform, 0.5f, _tweenTitle);
        }
        else
        {
            Debug.LogError("WndMain -> _titleWnd TransformSceneOut Error");
        }
    }
    /// <summary>
    /// 產生入場動畫效果
    /// </summary>
    public void TransformSceneIn(CB_TitleTransform cbFunc = null)
    {
        // Any pending in-callback is replaced; it fires once, when the slide back to the resting
        // position ends.
        _cb_TransformIn = cbFunc;
        if (_titleObj != null && _tweenTitle != null)
        {
            _titleObj.transform.localPosition = _endTitlePosition;
            _tweenTitle.Prop("localPosition", _startTitlePosition).OnComplete(FinishTransformSceneIn);
            HOTween.To(_titleObj.transform, 0.5f, _tweenTitle);
        }
        else
        {
            Debug.LogError("WndMain -> _titleWnd TransformSceneIn Error");
        }
    }
    private void FinishTransformSceneOut()
    {
        if (_cb_TransformOut != null)
        {
            // The field is cleared before the callback runs, so the callback can start another
            // transition and store a new one.
            CB_TitleTransform temp = _cb_TransformOut;
            _cb_TransformOut = null;
            temp();
        }
    }
    private void FinishTransformSceneIn()
    {
        if (_cb_TransformIn != null)
        {
            // Same one-shot pattern for the in-callback.
            CB_TitleTransform temp = _cb_TransformIn;
            _cb_TransformIn = null;
            temp();
        }
    }
}
