/*
 * Runs scripted dialogs and a highlighted-button prompt inside one centered panel that V_Create
 * moves under the message box's popup layer. ShowDialog looks up a dialog row and its text row by
 * ID, then DialogAnimeProcess waits out WaitTime, picks a background or black mask, drives up to
 * three icons through the nested TalkFrame, shows the text, and only then sets CanTouch.
 * ShowBtnFunc instead clones a given button above the mask with an arrow effect beside it.
 * HideDialog and HideEduButton close the panel and clear the pending wait. V_Create must run
 * before any other method, because it fills every field they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class DialogWnd : EldaTor.WndBase
{
    /// <summary>
    /// Holds the dialog group's parts, which DialogWnd.V_Create fills in. Every loop assumes
    /// exactly three icon slots, and _frameScal is the frame's resting scale that the other methods
    /// return to.
    /// </summary>
    class TalkFrame
    {
        public GameObject _objMain = null;
        public GameObject _touch = null;

        public UISprite[] _listIcon;
        public UISprite _frame = null;
        public UISprite _express = null;
        public UILabel _content = null;
        public Vector3 _frameScal = Vector3.zero;
        public int memberCount = 0;

        public TalkFrame()
        {
            _listIcon = new UISprite[3];
        }

        public void SetActive(bool visable)
        {
            _objMain.SetActive(visable);
        }

        /// <summary>
        /// Blanks the group before a new line of dialog. Clearing each icon's atlas matters because
        /// HideTalk treats a null atlas as an unused slot and hides it.
        /// </summary>
        public void SetInit()
        {
            for (int i = 0; i < 3; i++)
            {
                _listIcon[i].atlas = null;
                _listIcon[i].gameObject.SetActive(false);
            }
            _touch.gameObject.SetActive(false);
            _frame.gameObject.SetActive(false);
            _frame.transform.localScale = _frameScal;
            _express.gameObject.SetActive(false);
            _express.transform.localScale = Vector3.one;
            _content.text = "";
            _content.gameObject.SetActive(false);
        }

        public void SetTouch(bool bOK)
        {
            _touch.gameObject.SetActive(bOK);
        }

        /// <summary>
        /// Sets the sprite, then the action code picks the motion: 0 places the icon at rest, 1
        /// enters, 2 jumps, 3 fades out, and any other code hides the icon. It returns the tween
        /// length, or 0 for codes 0 and other. For example, index 2 with action 0 lands at x = 175
        /// * (2 - 1) = 175, y = 50.
        /// </summary>
        public float SetIconAction(int index, string icon, int action)
        {
            float needTime = 0;
            
            // 更換圖片
            EldaTor.WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(icon), "Card", _listIcon[index]);
            _listIcon[index].gameObject.SetActive(true);

            switch(action)
            {
                case 0:
                    _listIcon[index].alpha = 1.0f;
                    _listIcon[index].transform.localPosition = new Vector3(175 * (index - 1), 50, 0);
                    break;
                case 1:
                    needTime = animeEnter(index);
                    break;
                case 2:
                    needTime = animeJump(index);
                    break;
                case 3:
                    needTime = animeLeave(index);
                    break;
                default:
                    // 出現與否
                    _listIcon[index].gameObject.SetActive(false);
                    break;
            }
            return needTime;
        }

        public void SetDialog(string text)
        {
            _content.text = text;
            _content.gameObject.SetActive(true);
            _frame.gameObject.SetActive(true);
        }

        /// <summary>
        /// Columns are index - 1 (-1, 0, 1). Side icons start 800 units out horizontally. The
        /// middle icon starts at x 0 but y 800, so it drops in from above. Example: index 0 starts
        /// at (-800, 50) and eases to (-175, 50) over 0.5 s.
        /// </summary>
        public float animeEnter(int index)
        {
            int colID = index - 1;
            float kind1Mul = 175;
            float kind2Mul = 800;

            float kind1Col = kind1Mul * colID;
            float kind2Col = kind2Mul * colID;

            float kind1Row = 50;
            float kind2Row = 50;

            if (colID == 0)
            {
                kind2Row = 800;
            }

            float time = 0.5f;

            GameObject anime = _listIcon[index].gameObject;
            _listIcon[index].alpha = 1.0f;

            anime.transform.localPosition = new Vector3(kind2Col, kind2Row, 0);
            HOTween.To(anime.transform, time, new TweenParms().Prop("localPosition", new Vector3(kind1Col, kind1Row, 0)).Ease(EaseType.EaseOutExpo));

            return 0.5f;
        }

        /// <summary>
        /// Keeps the current x, so the icon must already sit in its column. It resets y to 150 and
        /// bounces down to the resting y of 50.
        /// </summary>
        public float animeJump(int index)
        {
            GameObject anime = _listIcon[index].gameObject;

            float x = anime.transform.localPosition.x;
            float y = 150;

            anime.transform.localPosition = new Vector3(x, y, 0);

            _listIcon[index].alpha = 1.0f;

            HOTween.To(anime.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(x, 50, 0)).Ease(EaseType.EaseOutBounce));
            return 0.5f;
        }

        /// <summary>
        /// Fades alpha from 1 to 0 in 0.1 s but leaves the object active and its atlas set, so
        /// HideTalk still counts the slot as used.
        /// </summary>
        public float animeLeave(int index)
        {
            GameObject anime = _listIcon[index].gameObject;

            _listIcon[index].alpha = 1.0f;

            HOTween.To(_listIcon[index], 0.1f, new TweenParms().Prop("alpha", 0));

            return 0.1f;
        }

        /// <summary>
        /// Returns the frame to full scale and white. Only animeID 0 also highlights icons, raising
        /// the first memberCount of them to scale 1.1 and hiding the rest. A memberCount above 3
        /// acts like 3 because the loop stops there.
        /// </summary>
        public float ShowTalkAnime(int animeID)
        {
            int a = 0;
            float needTime = 0.1f;

            _frame.gameObject.SetActive(true);
            HOTween.To(_frame.transform, 0.1f, new TweenParms().Prop("localScale", _frameScal));
            HOTween.To(_frame, 0.1f, new TweenParms().Prop("color", Color.white));

            _content.gameObject.SetActive(true);

            if (animeID == 0)
            {
                for (a = 0; a < 3; a++)
                {
                    if (a >= memberCount)
                    {
                        _listIcon[a].gameObject.SetActive(false);
                        continue;
                    }

                    _listIcon[a].gameObject.SetActive(true);
                    HOTween.To(_listIcon[a].transform , 0.1f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f)));
                    HOTween.To(_listIcon[a], 0.1f, new TweenParms().Prop("color", Color.white));
                }
            }

            return needTime;
        }

        /// <summary>
        /// Dims the group rather than closing it. The frame shrinks to 95% and turns gray, and each
        /// icon with an atlas is reset to scale 1 and grayed. For example, a resting scale of (-1,
        /// -1) becomes (-0.95, -0.95).
        /// </summary>
        public void HideTalk()
        {
            int a = 0;

            _touch.gameObject.SetActive(false);

            _frame.gameObject.SetActive(true);
            HOTween.To(_frame.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(_frameScal.x * 0.95f, _frameScal.y * 0.95f)));
            HOTween.To(_frame, 0.1f, new TweenParms().Prop("color", Color.gray));

            _content.gameObject.SetActive(true);

            for (a = 0; a < 3; a++)
            {
                if (_listIcon[a].atlas == null)
                {
                    _listIcon[a].gameObject.SetActive(false);
                    continue;
                }

                _listIcon[a].gameObject.SetActive(true);
                HOTween.To(_listIcon[a].transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one));
                HOTween.To(_listIcon[a], 0.1f, new TweenParms().Prop("color", Color.gray));
            }
        }
    }

    /// <summary>
    /// Cast result of the owning proc; it is null if that proc is not a ProcDialog, yet ShowBtnFunc
    /// and DialogAnimeProcess dereference it.
    /// </summary>
    ProcDialog _parentProc;

    UISprite _background;
    GameObject _btnFunc = null;
    GameObject _btnEffect = null;
    TalkFrame _talkGroup;
    bool _bBlackMaskState;
    /// <summary>
    /// Delay before the next dialog's animation starts; both hide methods reset it to 0, so a wait
    /// applies to one dialog only.
    /// </summary>
    float _waitTime = 0;
    /// <summary>
    /// False while a dialog animates and true once it has fully appeared.
    /// </summary>
    bool _canTouch = false;
    public int _dialogID = 0;
    DialogRow _dialogData = null;
    StrDialogRow _strDialogData = null;

    public DialogWnd(EldaTor.ProcBase proc): base(proc)
    {
        _prefabName = "Dialog_MsgBoxCenter";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcDialog;
    }

    public float WaitTime
    {
        get { return _waitTime; }
        set { _waitTime = value; }
    }
    public bool CanTouch
    {
        get { return _canTouch; }
        set { _canTouch = value; }
    }
    /// <summary>
    /// Children are found by fixed paths, so a renamed prefab node breaks creation. The arrow
    /// effect is instantiated once and parented next to the button holder. The frame's resting
    /// scale is recorded as (-1, -1), and SetInit, ShowTalkAnime and HideTalk scale relative to it.
    /// </summary>
    protected override void V_Create()
    {
        _background = _panelGameObj.transform.FindChild("Background").GetComponent<UISprite>();
        _btnFunc = _panelGameObj.transform.FindChild("BtnFunc").gameObject;
        _btnEffect = UnityEngine.Object.Instantiate(WndBase.FindObjectDynamic("FX_Education_ArrowAlpha", "fx")) as GameObject as GameObject;
        _btnEffect.transform.parent = _btnFunc.transform.parent;
        _btnEffect.AddComponent<UIDepth_UJ>();
        _btnEffect.SetActive(false);
        _talkGroup = new TalkFrame();
        _talkGroup._frameScal = new Vector3(-1, -1);
        _talkGroup._objMain = _panelGameObj.transform.FindChild("DialogGroup").gameObject;
        _talkGroup._touch = _panelGameObj.transform.FindChild("DialogGroup/Foot").gameObject;
        _talkGroup._listIcon[0] = _panelGameObj.transform.FindChild("DialogGroup/Icon1").GetComponent<UISprite>();
        _talkGroup._listIcon[1] = _panelGameObj.transform.FindChild("DialogGroup/Icon2").GetComponent<UISprite>();
        _talkGroup._listIcon[2] = _panelGameObj.transform.FindChild("DialogGroup/Icon3").GetComponent<UISprite>();
        _talkGroup._frame = _panelGameObj.transform.FindChild("DialogGroup/Frame").GetComponent<UISprite>();
        _talkGroup._express = _panelGameObj.transform.FindChild("DialogGroup/Moon").GetComponent<UISprite>();
        _talkGroup._content = _panelGameObj.transform.FindChild("DialogGroup/Content").GetComponent<UILabel>();

        // Reparents the panel under the parent of the message box popup object so it sits in the
        // same layer, then centers it and hides it until a show call.
        GameObject popUp = EldaTor.MainBaseBehaviour.procMgr.msgBoxWnd.GetMsgBoxWnd()._popUpObj.transform.parent.gameObject;
        
        _panelGameObj.transform.parent = popUp.transform;
        _panelGameObj.transform.localPosition = Vector3.zero;
        _panelGameObj.SetActive(false);
    }
    protected override void V_Destroy() { }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (EldaTor.MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        return false;
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    /// <summary>
    /// Clones the given button into the button holder, replacing any earlier clone. The background
    /// and talk group are hidden so only the clone, the arrow and the black mask remain visible.
    /// </summary>
    public void ShowBtnFunc(GameObject button, float aspect)
    {
        _parentProc.WndType = 2;
        // 新增進去
        GameObject btn = UnityEngine.Object.Instantiate(button) as GameObject;
        if(_btnFunc.transform.childCount > 0)
        {
            UnityEngine.Object.Destroy(_btnFunc.transform.GetChild(0).gameObject);
        }
        btn.transform.parent = _btnFunc.transform;

        Camera btnCam = button.transform.root.GetComponentInChildren<Camera>();
        Camera panelCam = _panelGameObj.transform.root.GetComponentInChildren<Camera>();

        // Without a camera under the button's root, the button's local position is reused as the
        // clone's world position with z set to 0. Otherwise the position is mapped to screen space
        // through the button's camera and back through the panel's camera, so the clone overlaps
        // the original on screen.
        if (btnCam == null)
        {
            Vector3 pos = button.transform.localPosition;
            btn.transform.position = new Vector3(pos.x, pos.y);
            btn.transform.localScale = button.transform.localScale;
        }
        else
        {
            Vector3 pos = btnCam.WorldToScreenPoint(button.transform.position);
            pos = panelCam.ScreenToWorldPoint(pos);
            btn.transform.position = pos;
            btn.transform.localScale = button.transform.localScale;


        }
        
        // Depth 99 on the clone, plus 20 on every sprite and label under it, including inactive
        // ones, lifts it above the black mask turned on below.
        btn.AddComponent<UIDepth_UJ>();
        btn.GetComponent<UIDepth_UJ>().depth = 99;
        // depth處理

        int depthIdx = 0;
        UISprite[] sprites = btn.GetComponentsInChildren<UISprite>(true);
        for (depthIdx = 0; depthIdx < sprites.Length; depthIdx++)
        {
            sprites[depthIdx].depth += 20;
        }
        UILabel[] labels = btn.GetComponentsInChildren<UILabel>(true);
        for (depthIdx = 0; depthIdx < labels.Length; depthIdx++)
        {
            labels[depthIdx].depth += 20;
        }
        UjAddon_ForwardEvents forwardEvent = btn.GetComponent<UjAddon_ForwardEvents>();
        if (forwardEvent != null)
        {
            forwardEvent.panelGameobj = null;
        }
        btn.name = "EducationBtn";
        
        // The arrow sits 105 units above the clone. A negative aspect moves it 105 below and
        // mirrors it vertically; for example, aspect -1 gives offset -105 and scale (1, -1, 1).
        float posOffset = 105.0f;
        Vector3 sclOffset = new Vector3(1, 1, 1);
        if (aspect < 0.0f)
        {
            posOffset = -posOffset;
            sclOffset.y = -1;
        }
        _btnEffect.transform.parent = _btnFunc.transform.parent;
        _btnEffect.transform.localScale = sclOffset;
        _btnEffect.transform.localPosition = new Vector3(btn.transform.localPosition.x, btn.transform.localPosition.y + posOffset, 0);
        _btnEffect.GetComponent<UIDepth_UJ>().depth = 99;
        _background.atlas = null;
        _panelGameObj.SetActive(true);
        _btnFunc.SetActive(true);
        _btnEffect.SetActive(true);
        _talkGroup.SetActive(false);

        EldaTor.MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true, -1f);
        EldaTor.MainBaseBehaviour.procMgr.ShowFullScreenReceiver(_parentProc._2dGUIDialogWnd.popUpPanel);

        // Clearing draggableCamera stops a drag on the cloned button from moving a camera.
        UIDragCamera drag = _btnFunc.GetComponentInChildren<UIDragCamera>();
        if (drag != null)
        {
            drag.draggableCamera = null;
        }
    }

    /// <summary>
    /// Removes only the first child of the button holder, which is where ShowBtnFunc puts its
    /// clone.
    /// </summary>
    public void DestroyBtn()
    {
        if(_btnFunc.transform.childCount > 0)
        {
            UnityEngine.Object.Destroy(_btnFunc.transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Both rows are fetched with the same ID. A missing dialog row closes the window instead of
    /// animating it. The coroutine runs on Main.Instance.
    /// </summary>
    public void ShowDialog(int dialogID)
    {
        _panelGameObj.SetActive(true);
        _btnFunc.SetActive(false);
        _btnEffect.SetActive(false);
        _dialogID = dialogID;
        _dialogData = DesignTableMgr.Instance.GetDialogData((uint)dialogID);
        _strDialogData = DesignTableMgr.Instance.GetDialogStrData((uint)dialogID);

        if (_dialogData != null)
        {
            _canTouch = false;
            Main.Instance.StartCoroutine(DialogAnimeProcess());
        }
        else
        {
            HideDialog();
        }
    }

    /// <summary>
    /// Tweens the color of each UISprite under obj over 0.1 s. Without the includeInactive
    /// argument, sprites on inactive objects are skipped.
    /// </summary>
    public void ColorShader(Color sColor, GameObject obj)
    {
        UISprite[] comps = obj.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < comps.Length; i++)
        {
            HOTween.To(comps[i], 0.1f, new TweenParms().Prop("color", sColor));
        }
    }

    /// <summary>
    /// Input stays locked during WaitTime, so taps cannot skip ahead before the dialog appears. A
    /// clearDialog value of 1 hides the previous group first.
    /// </summary>
    public IEnumerator DialogAnimeProcess()
    {
        _canTouch = false;

        if (_waitTime > 0)
        {
            EldaTor.MainBaseBehaviour.procMgr.LockInput("defaultKey");
            yield return new WaitForSeconds(_waitTime);
            EldaTor.MainBaseBehaviour.procMgr.UnLockInput();
        }

        if (_dialogData.clearDialog == 1)
        {
            _talkGroup.SetActive(false);
        }
                
        // A background image is stretched 100 units taller than the manual height and replaces the
        // black mask. Without an image, the atlas is cleared and the mask is turned on instead.
        if (_dialogData.background != string.Empty)
        {
            // 有背景
            EldaTor.WndBase.AssignUISpriteAtlas(gDefines.GetAtlasName(_dialogData.background), "Map", _background);
            _background.height = GameProcMgr.ManualHeight + 100;
            EldaTor.MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(false, 0);
        }
        else
        {
            _background.atlas = null;

            EldaTor.MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(true, -1);
        }

        float tmpTime = 0;
        float needTime = 0;
        _talkGroup.SetInit();
        _talkGroup.SetTouch(false);

        // needTime is overwritten on each non-empty icon, so the wait uses the last one's
        // duration. For example, icon1 with action 1 (0.5 s), an empty icon2 and icon3 with action
        // 3 (0.1 s) give a 0.1 s wait.
        string[] catIcon = {_dialogData.icon1, _dialogData.icon2, _dialogData.icon3};
        int[] catAnime = {_dialogData.action1, _dialogData.action2, _dialogData.action3};
        int i = 0;
        for (i = 0; i < 3; i++)
        {
            if (catIcon[i] == string.Empty)
            {
                _talkGroup._listIcon[i].gameObject.SetActive(false);
                continue;
            }

            tmpTime = _talkGroup.SetIconAction(i, catIcon[i], catAnime[i]);
            needTime = tmpTime;
        }

        _talkGroup.SetDialog(_strDialogData.dialogContent);
        _talkGroup.SetActive(true);

        yield return new WaitForSeconds(needTime);

        // Touch and the full-screen receiver come on only after the icon animations have had time
        // to finish.
        _canTouch = true;
        _talkGroup.SetTouch(true);
        EldaTor.MainBaseBehaviour.procMgr.ShowFullScreenReceiver(_parentProc._2dGUIDialogWnd.popUpPanel);

        yield break;
    }

    /// <summary>
    /// Also removes the black mask and the full-screen receiver, which HideEduButton leaves in
    /// place.
    /// </summary>
    public void HideDialog()
    {
        _waitTime = 0f;
        _panelGameObj.SetActive(false);
        _btnFunc.SetActive(false);
        _talkGroup.SetActive(false);
        EldaTor.MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(false, 0);
        EldaTor.MainBaseBehaviour.procMgr.HideFullScreenReceiver();
    }

    /// <summary>
    /// Hides only the panel and button holder, leaving the mask, receiver and talk group state as
    /// they were.
    /// </summary>
    public void HideEduButton()
    {
        _waitTime = 0;
        _panelGameObj.SetActive(false);
        _btnFunc.SetActive(false);
    }
}
