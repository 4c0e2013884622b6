/*
 * Runs the shop's card-draw presentation window. SettingPerformanceData stores the drawn cards,
 * the owned card IDs and the callbacks, and fills up to eleven small head icons. The player then
 * drags a key onto a box in action1. That opens action2, which shows each card large, one after
 * another. Animator events move it to the next card (PerformBigCardEnd) and, after the summary, to
 * PerformIconEnd, which fires the end callback once and unlocks icon clicks. _nowStep,
 * _showCardNum, _beShowedNewCardId and isSkipAnimation are shared across these calls, and
 * InitPerformanceWnd resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

public class WndShopPerformance : WndBase
{
    public delegate void FuncPtr();
    public delegate void OnClickAgainBtn();
    /// <summary>
    /// Receives the head slot index stored in KeyDataScript.key by SettingIconInfo, not a card ID.
    /// </summary>
    public delegate void OnClickIcon(int iconkey);
    /// <summary>
    /// Holds the large single-card view found under action2; every child is looked up by a fixed
    /// hierarchy path in the constructor.
    /// </summary>
    public class Card_Show
    {
        public GameObject gameObj;
        public GameObject new_txt;
        public GameObject reward_txt;
        public UILabel cardName;
        public UISprite rareNum;
        public UISprite card;

        public GameObject ribbon_Panel;

        public Card_Show(GameObject gameObj)
        {
            this.gameObj = gameObj;
            ribbon_Panel = this.gameObj.transform.Find("Card_show/Ribbon_Panel").gameObject;

            new_txt = ribbon_Panel.transform.Find("new_txt").gameObject;

            cardName = ribbon_Panel.transform.Find("Ribbon_anim/Label_CardName/Text").GetComponent<UILabel>();

            rareNum = ribbon_Panel.transform.Find("Ribbon_anim/Perform_StarObject/StarNum").GetComponent<UISprite>();

            card = this.gameObj.transform.Find("Sprite_Card").GetComponent<UISprite>();
            reward_txt = this.gameObj.transform.Find("Card_show/reward_txt").gameObject;
        }

    }

    /// <summary>
    /// Holds the row of small result icons. showAmount slots are expected as children named
    /// card_head_1 up to card_head_N.
    /// </summary>
    public class Card_Head
    {
        public GameObject gameObj;

        public int showAmount;
        public GameObject cardHead;
        public CardHeadObj[] cardHeadObj;
        /// <summary>
        /// Taken from card_pos0, these are the position and scale InitAllHead puts every slot back
        /// to.
        /// </summary>
        public Vector3 orignalHeadObjPos;
        public Vector3 orignalHeadObjScale;

        public Card_Head(GameObject gameObj, int showAmount)
        {
            this.gameObj = gameObj;
            this.showAmount = showAmount;
            cardHead = this.gameObj.transform.Find("card_head").gameObject;
            orignalHeadObjPos = cardHead.transform.Find("card_posnode/card_pos0").transform.localPosition;
            orignalHeadObjScale = cardHead.transform.Find("card_posnode/card_pos0").transform.localScale;

            // The window builds this with 11 slots, which caps how many drawn cards
            // SettingIconInfo can show.
            cardHeadObj = new CardHeadObj[this.showAmount]; 
            for (int i = 0; i < cardHeadObj.Length; i++)
            {
                GameObject headObj = cardHead.transform.Find("card_head_" + (i + 1)).gameObject;
                cardHeadObj[i] = new CardHeadObj(headObj);
            }
        }

        public void SetAllHeadVisable(bool visable)
        {
            for (int i = 0; i < cardHeadObj.Length; i++)
            {
                cardHeadObj[i].gameObj.SetActive(visable);
            }
        }

        public void InitAllHead()
        {
            for (int i = 0; i < cardHeadObj.Length; i++)
            {
                cardHeadObj[i].gameObj.transform.localPosition = orignalHeadObjPos;
                cardHeadObj[i].gameObj.transform.localScale = orignalHeadObjScale;
            }
        }


        /// <summary>
        /// Holds the parts of one small head icon, found by fixed child paths.
        /// </summary>
        public class CardHeadObj
        { 
            public GameObject gameObj;
            public UISprite icon;
            public UILabel level;
            public GameObject new_txt;
            public UISprite rareNum;
            public UISprite advator_bg;

            public CardHeadObj(GameObject gameObj)
            {
                this.gameObj = gameObj;
                icon = this.gameObj.transform.Find("Icon").GetComponent<UISprite>();
                level = this.gameObj.transform.Find("Label_Lv/Text").gameObject.GetComponent<UILabel>();
                new_txt = this.gameObj.transform.Find("new_txt").gameObject;
                rareNum = this.gameObj.transform.Find("Sprite_RareNum").GetComponent<UISprite>();
                advator_bg = this.gameObj.transform.Find("advator_bg").GetComponent<UISprite>();
            }
           
        }

    }


    FuncPtr _callBackFunc;
    OnClickIcon _onClickIconCBFunc;
    OnClickAgainBtn _onClickAgainBtnCBFunc;
    /// <summary>
    /// Cards drawn this round, in display order; _showCardNum indexes into it one-based.
    /// </summary>
    List<PC> _showGetCardData = new List<PC>();
    List<int> _ownCardId = new List<int>();
    /// <summary>
    /// IDs already marked NEW during the big-card pass, so a repeated unowned card is marked only
    /// once; it is cleared when the pass ends.
    /// </summary>
    List<int> _beShowedNewCardId = new List<int>();

    string btnText;


    ProcShop _parentProc;

    GameObject _action1;
    GameObject _action2;
    GameObject _bg_bk;
    GameObject _againBtn;

    GameObject _key;
    GameObject _box;
    GameObject _box_action2;
    GameObject _fx_action2;

    Vector3 _orignalKeyPos;
    TweenPosition[] _keyTweenPosition;

    Animator _animatorOfAction2;
    AnimationCBMsg _animationCBMsg;

    Card_Show _card_Show;
    Card_Head _card_Head;

    /// <summary>
    /// One-based number of the big card on screen; 0 when no card pass is running.
    /// </summary>
    int _showCardNum;

    public List<UITweener> _action1_tweens;
    public List<UITweener> _action2_tweens;

    /// <summary>
    /// Creates the list on first use and appends; each call adds more, so calling it twice adds the
    /// same tweens twice.
    /// </summary>
    public void AddAction1Tweens(UITweener[] tweens_)
    {
        if (_action1_tweens == null)
        {
            _action1_tweens = new List<UITweener>();
        }

        for (int i = 0; i < tweens_.Length; ++i)
        {
            _action1_tweens.Add(tweens_[i]);
        }
    }

    /// <summary>
    /// Same lazy create-and-append as AddAction1Tweens, for the action2 tweens.
    /// </summary>
    public void AddAction2Tweens(UITweener[] tweens_)
    {
        if (_action2_tweens == null)
        {
            _action2_tweens = new List<UITweener>();
        }

        for (int i = 0; i < tweens_.Length; ++i)
        {
            _action2_tweens.Add(tweens_[i]);
        }
    }

    /// <summary>
    /// Set only by PerformIconEnd after the summary animation; until then clicks on head icons are
    /// ignored.
    /// </summary>
    bool _canTouchIcon;

    /// <summary>
    /// Set by a background click during step 2; PerformBigCardEnd checks it when the next card ends
    /// and jumps to the summary.
    /// </summary>
    bool isSkipAnimation;

    public WndShopPerformance(ProcBase proc) : base (proc)
    {
        _prefabName = "Shop_Center_Performance";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
		_pixelPerfect = false;
        // The as cast leaves _parentProc null if the given proc is not a ProcShop.
        _parentProc = _proc as ProcShop;
    }

    protected override void V_Create()
    {

        _action1 = _panelGameObj.transform.Find("action1").gameObject;
        _action2 = _panelGameObj.transform.Find("action2").gameObject;
        _bg_bk = _panelGameObj.transform.Find("bg_bk").gameObject;
        _againBtn = _panelGameObj.transform.Find("againBtn").gameObject;

        _key = _action1.transform.Find("key").gameObject;
        _box = _action1.transform.Find("box").gameObject;

        _box_action2 = _action2.transform.Find("box").gameObject;
        _fx_action2 = _action2.transform.Find("_fx").gameObject;

        _keyTweenPosition = _key.GetComponents<TweenPosition>();
        // Needs at least two TweenPosition components on the key; the second one's start point is
        // where the key returns when released.
        _orignalKeyPos = _keyTweenPosition[1].from;

        _animatorOfAction2 = _action2.GetComponent<Animator>();

        UITweener[] action1_tweens = _action1.GetComponentsInChildren<UITweener>(true);
        AddAction1Tweens(action1_tweens);

        UITweener[] action2_tweens = _action2.GetComponentsInChildren<UITweener>(true);
        AddAction2Tweens(action2_tweens);

        _showCardNum = 0;
        _card_Show = new Card_Show(_action2);
        _card_Head = new Card_Head(_action2, 11);
        _animationCBMsg = _action2.GetComponent<AnimationCBMsg>();
        // These animator events drive the sequence: the big-card end moves to the next card, and
        // the icon end finishes the performance.
        _animationCBMsg.performanceBigCardEnd += this.PerformBigCardEnd;
        _animationCBMsg.performanceIconEnd += this.PerformIconEnd;

        float fManualHeightScale = GameProcMgrBase.fManualHeightScale;
        // Puts the again button 80 scaled units above the bottom of the scroll view area; for
        // example, a height of 960 and a scale of 1 give -480 + 80 = -400.
        float posY = 0.0f - (GlobalData.instance.ScrollViewHeight / 2) + 80F * fManualHeightScale;
        _againBtn.transform.localPosition = new Vector3(_againBtn.transform.localPosition.x, posY, _againBtn.transform.localPosition.z);
        SetRibbonPanelPos();
        InitPerformanceWnd();

    }

    void SetRibbonPanelPos()
    {
        // Converts the title background's world position into the card view's local space, so the
        // ribbon's y lines up with the title bar.
        float posY = _card_Show.gameObj.transform.InverseTransformPoint(GlobalData.instance.TitleBg.transform.position).y;
        _card_Show.ribbon_Panel.transform.localPosition = new Vector3(_card_Show.ribbon_Panel.transform.localPosition.x, posY, _card_Show.ribbon_Panel.transform.localPosition.z);
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (e.eventType == NguiEventType.onClick)
        {
            // No click is handled while a tutorial is running.
            if (PlayerData.instance.educationMgr.NowHasEducation == true)
            {
                return false;
            }
            if (e.fromGameObj == _bg_bk)
            {
                // A background click only counts as a skip in step 2, the big-card pass.
                if (_nowStep == 2)
                {
                    if (PlayerData.instance.educationMgr.NowHasEducation == false)
                    {
                        isSkipAnimation = true;
                    }
                }
            }
            else if (e.fromGameObj == _againBtn)
            {
                if (_onClickAgainBtnCBFunc != null)
                {
                    _onClickAgainBtnCBFunc();
                }
            }
            else
            {
                // Any other clicked object is treated as a head icon and must carry a
                // KeyDataScript.
                if (_canTouchIcon == false)
                {
                    return false;
                }
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                KeyDataScript data = e.fromGameObj.GetComponent<KeyDataScript>();
                if (_onClickIconCBFunc != null)
                {
                    _onClickIconCBFunc(data.key);
                }
            }
        }

        Collider hit;

        bool packetFlag = false;

        if (e.eventType == NguiEventType.onPress && e.fromGameObj == _key)
        {
            // On press the key's own collider is turned off, so the raycast behind
            // UICamera.lastHit can reach the box under it while dragging. The second tween is also
            // stopped so it does not fight the drag.
            if (e.value.Equals(true))
            {
                hit = e.fromGameObj.collider;
                if (hit != null)
                {
                    hit.enabled = false;
                }
                _keyTweenPosition[1].enabled = false;
            }
            else
            {
                hit = e.fromGameObj.collider;
                if (hit != null)
                {
                    hit.enabled = true;
                }
                hit = null;
                // On release the collider comes back, the key snaps to its rest position and its
                // tween resumes.
                e.fromGameObj.transform.localPosition = _orignalKeyPos;
                _keyTweenPosition[1].enabled = true;
                
            }
        }

        if (e.eventType == NguiEventType.onDrag)
        {
            if (e.fromGameObj == _key)
            {
                hit = UICamera.lastHit.collider;
                Vector2 dragDrop = (Vector2)e.value;
                // Pulls the key forward in z so it draws in front of the box during the drag.
                e.fromGameObj.transform.localPosition = new Vector3(e.fromGameObj.transform.localPosition.x, e.fromGameObj.transform.localPosition.y, -10f);
                // In NGUI, IDs -2 and -3 are the right and middle mouse buttons, so only
                // left-mouse and touch drags move the key.
                if (UICamera.currentTouchID > -2)
                {
                    float ratio = GameProcMgr.ManualHeight;
                    float aspect = (float)Screen.width / (float)Screen.height;
                    // Turns the pixel delta into UI units. At ManualHeight 960 on a 1920x1080
                    // screen, a 100 px move gives 100*960*1.78/1920 ≈ 89 units on x and
                    // 100*960/1080 ≈ 89 on y, the same scale on both axes.
                    e.fromGameObj.transform.localPosition += new Vector3(dragDrop.x * ratio * aspect / Screen.width, dragDrop.y * ratio / Screen.height, 0f);
                }

                if (hit != null)
                {
                    // Dropping the key onto the box ends step 1 and starts the card pass.
                    if ((hit.gameObject == _box) && (packetFlag == false))
                    {
                        packetFlag = true;
                        AudioMgr.Instance.Play2DSound("a2d_sn1022");
                        HidePerformanceAction1();
                        ShowPerformanceAction2();
                        // In a tutorial, skipping and icon clicks are turned off and input is
                        // locked so the tutorial controls what happens next.
                        if (PlayerData.instance.educationMgr.NowHasEducation)
                        {
                            _canTouchIcon = false;
                            isSkipAnimation = false;
                            MainBaseBehaviour.procMgr.LockInput("defaultKey");
                        }
                    }
                }
            }
            
        }
        return false;
    }

    /// <summary>
    /// Returns the window to its idle state, with everything hidden, step 0 and the skip flag
    /// cleared. Only tweens in tweenGroup 1 are rewound.
    /// </summary>
    public void InitPerformanceWnd()
    {
        _action1.SetActive(false);
        _action2.SetActive(false);
        _bg_bk.SetActive(false);
        _againBtn.SetActive(false);
        _card_Head.SetAllHeadVisable(false);

        _card_Head.InitAllHead();
        _card_Head.cardHead.SetActive(false);

        _canTouchIcon = false;
        _nowStep = 0;
        isSkipAnimation = false;
        foreach (var tween in _action1_tweens)
        {
            if (tween.tweenGroup == 1)
            {
                tween.Reset();
            }
        }

        foreach (var tween in _action2_tweens)
        {
            if (tween.tweenGroup == 1)
            {
                tween.Reset();
            }
        }


        SetRibbonPanelPos();
    }

    /// <summary>
    /// Stores the round's data and callbacks, then fills the head icons right away. btnText also
    /// decides later whether Show displays the again button.
    /// </summary>
    public void SettingPerformanceData(List<PC> getCardData, List<int> ownCardId, OnClickIcon onClickIconCBFunc, FuncPtr cb_PerformanceEnd = null, string btnText = null, OnClickAgainBtn cb_OnClickAgainBtn = null)
    {
        this.btnText = btnText;
        _onClickAgainBtnCBFunc = cb_OnClickAgainBtn;
        _onClickIconCBFunc = onClickIconCBFunc;
        _callBackFunc = cb_PerformanceEnd;
        _showGetCardData = getCardData;
        _ownCardId = ownCardId;
        SettingIconInfo();
    }

    /// <summary>
    /// Fills one head slot per drawn card, so the list may hold at most as many cards as there are
    /// slots. A card gets NEW only at its first unowned occurrence; for example, with owned {5} and
    /// draws [7,7,5], only slot 0 shows NEW.
    /// </summary>
    public void SettingIconInfo()
    {
        PC getCard = null;
        KeyDataScript iconid;
        List<int> showedNewID = new List<int>();
        showedNewID.Clear();

        _card_Head.SetAllHeadVisable(false);

        for (int i = 0; i < _showGetCardData.Count; i++)
        {
            _card_Head.cardHeadObj[i].gameObj.SetActive(true);
            getCard = _showGetCardData[i];
            WndBase.AssignUISpriteAtlas(getCard.smallIconID, "Icon", _card_Head.cardHeadObj[i].icon);
            _card_Head.cardHeadObj[i].level.text = "LV" + getCard.level;
            _card_Head.cardHeadObj[i].rareNum.spriteName = "small_red_num" + getCard.nowRare;
            // The extra avatar background appears only at rarity 4 or higher.
            _card_Head.cardHeadObj[i].advator_bg.enabled = (getCard.nowRare >= 4) ? true : false;

            if ((_ownCardId.Contains((int)getCard.CardID) == false) && (showedNewID.Contains((int)getCard.CardID) == false))
            {
                _card_Head.cardHeadObj[i].new_txt.SetActive(true);
                showedNewID.Add((int)getCard.CardID);
            }
            else
            {
                _card_Head.cardHeadObj[i].new_txt.SetActive(false);
            }

            iconid = _card_Head.cardHeadObj[i].gameObj.GetComponent<KeyDataScript>();

            if (iconid == null)
            {
                iconid = _card_Head.cardHeadObj[i].gameObj.AddComponent<KeyDataScript>();
            }
            // The slot index becomes the click key, which is what OnClickIcon later receives.
            iconid.key = (int)i;
            iconid.stringKey = i.ToString();
        }
        // With more than 10 cards the last slot, index showAmount-1, is shown and keyed; otherwise
        // it stays hidden.
        if (_showGetCardData.Count > 10)
        {
            _card_Head.cardHeadObj[_card_Head.showAmount - 1].gameObj.SetActive(true);
            iconid = _card_Head.cardHeadObj[_card_Head.showAmount - 1].gameObj.GetComponent<KeyDataScript>();
            if (iconid == null)
            {
                iconid = _card_Head.cardHeadObj[_card_Head.showAmount - 1].gameObj.AddComponent<KeyDataScript>();
            }
            iconid.key = _card_Head.showAmount - 1;
            iconid.stringKey = (_card_Head.showAmount - 1).ToString();
        }
        else
        {
            _card_Head.cardHeadObj[_card_Head.showAmount - 1].gameObj.SetActive(false);
        }
    }

    /// <summary>
    /// 0 idle, 1 key and box, 2 big-card pass, 3 summary.
    /// </summary>
    int _nowStep;

    public void ShowPerformanceAction1()
    {
        _nowStep = 1;
        _action1.SetActive(true);
        _bg_bk.SetActive(true);
        AudioMgr.Instance.Play2DSound("a2d_sn1012");

        // The mask stays up until PerformIconEnd or leavePerformance hides it.
        MainBaseBehaviour.procMgr.ShowMainButtonColliderMask();


        foreach (var tween in _action1_tweens)
        {
            tween.Play(true);
        }
    }

    public void HidePerformanceAction1()
    {
        _action1.SetActive(false);
        _bg_bk.SetActive(false);
        _key.collider.enabled = true;
    }

    /// <summary>
    /// Starts the big-card pass on card 1 and needs at least one drawn card. If skip was already
    /// requested, it goes straight to the summary.
    /// </summary>
    public void ShowPerformanceAction2()
    {
        _nowStep = 2;
        if (isSkipAnimation)
        {
            _showCardNum = 0;
            _beShowedNewCardId.Clear();
            ShowPerformanceAction3();
            return;
        }
        _showCardNum = 1;
        PC getCard = _showGetCardData[_showCardNum - 1];
        WndBase.AssignUISpriteAtlas(getCard.bigIconID, "Card", _card_Show.card);

        bool flag = false;

        _card_Show.cardName.text = getCard.name;
        if ((_ownCardId.Contains((int)getCard.CardID) == false) && (_beShowedNewCardId.Contains((int)getCard.CardID) == false))
        {
            _card_Show.new_txt.SetActive(true);
            _beShowedNewCardId.Add((int)getCard.CardID);
            flag = true;
        }
        else
        {
            _card_Show.new_txt.SetActive(false);
        }
        // The reward text never shows on the first card; PerformBigCardEnd shows it only from card
        // 11 on.
        _card_Show.reward_txt.SetActive(false);
        _card_Show.rareNum.spriteName = "small_red_num" + getCard.nowRare;
        _action2.SetActive(true);
        _bg_bk.SetActive(true);
    }

    public void HidePerformanceAction2()
    {
        _action2.SetActive(false);
        _bg_bk.SetActive(false);
    }

    /// <summary>
    /// Called from the animator when a big card finishes. With 11 cards, the call after card 11
    /// makes _showCardNum 12, which is more than 11, so the summary starts.
    /// </summary>
    public void PerformBigCardEnd()
    {
        _showCardNum++;

        if ((_showCardNum > _showGetCardData.Count)
            || (isSkipAnimation == true))
        {
            _showCardNum = 0;
            _beShowedNewCardId.Clear();
            ShowPerformanceAction3();
            return;
        }
        PC getCard = _showGetCardData[_showCardNum - 1];

        WndBase.AssignUISpriteAtlas(getCard.bigIconID, "Card", _card_Show.card);
        
        bool flag = false;

        _card_Show.cardName.text = getCard.name;
        if ((_ownCardId.Contains((int)getCard.CardID) == false) && (_beShowedNewCardId.Contains((int)getCard.CardID) == false))
        {
            _card_Show.new_txt.SetActive(true);
            _beShowedNewCardId.Add((int)getCard.CardID);
            flag = true;
        }
        else
        {
            _card_Show.new_txt.SetActive(false);
        }
        // Only cards past the tenth, that is the 11th, show the reward text.
        _card_Show.reward_txt.SetActive(_showCardNum > 10 ? true : false);
        _card_Show.rareNum.spriteName = "small_red_num" + getCard.nowRare;

        if (_card_Show.new_txt.activeSelf == true)
        {
            _beShowedNewCardId.Add((int)getCard.CardID);
        }


        // Tells the animator to play the next card, which in turn fires this method again when it
        // ends.
        _animatorOfAction2.SetBool("ShowCard", true);
    }

    /// <summary>
    /// Shows the result row. The animator branch depends on the card count: one card plays the
    /// single ending and more play the multi ending.
    /// </summary>
    public void ShowPerformanceAction3()
    {
        _nowStep = 3;
        _action2.SetActive(true);
        _bg_bk.SetActive(true);
        _card_Head.cardHead.SetActive(true);

        if (_showGetCardData.Count == 1)
        {
            _animatorOfAction2.SetBool("ShowEnd_Single", true);

        }
        else if (_showGetCardData.Count > 1)
        {
            _animatorOfAction2.SetBool("ShowEnd_11", true);

        }
        else
        {
            Debug.LogError("_showGetCardData is null!");
        }
    }


    public void HidePerformanceAction3()
    {
        _action2.SetActive(false);
        _bg_bk.SetActive(false);
    }

    /// <summary>
    /// Called from the animator after the summary. The callback is cleared before it runs so it
    /// fires only once, even if it sets a new callback.
    /// </summary>
    public void PerformIconEnd()
    {
        MainBaseBehaviour.procMgr.HideMainButtonColliderMask();
        if (_callBackFunc != null)
        {
            FuncPtr cbFunc = _callBackFunc;
            _callBackFunc = null;
            cbFunc();
        }
        _canTouchIcon = true;
    }

    /// <summary>
    /// Resets the window, hides the mask and runs the given callback once, using the same
    /// clear-then-call order as PerformIconEnd.
    /// </summary>
    public void leavePerformance(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        InitPerformanceWnd();
        
        MainBaseBehaviour.procMgr.HideMainButtonColliderMask();
        if (_callBackFunc != null)
        {
            FuncPtr cbFunc2 = _callBackFunc;
            _callBackFunc = null;
            cbFunc2();
        }
    }

    /// <summary>
    /// The again button appears only when SettingPerformanceData was given non-empty button text.
    /// </summary>
    public void Show()
    {
        MainBaseBehaviour.procMgr.LockKeyInput("Show Performance");
        for (int i = 0; i < _showGetCardData.Count; i++)
        {
            _card_Head.cardHeadObj[i].gameObj.SetActive(true);
        }

        UISprite[] boxsprite = _box_action2.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in boxsprite)
        {
            sprite.enabled = true;
        }
        _fx_action2.SetActive(true);

        _bg_bk.SetActive(true);

        if (string.IsNullOrEmpty(btnText))
        {
            _againBtn.SetActive(false);
        }
        else
        {
            _againBtn.SetActive(true);
        }

        MainBaseBehaviour.procMgr.UnLockKeyInput("Show Performance");
    }
    public void Hide()
    {
        MainBaseBehaviour.procMgr.LockKeyInput("Hide Performance");
        for (int i = 0; i < _showGetCardData.Count; i++)
        {
            if (_card_Head.cardHeadObj[i].gameObj != null)
            {
                _card_Head.cardHeadObj[i].gameObj.SetActive(false);
            }
        }
        UISprite[] boxsprite = _box_action2.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in boxsprite)
        {
            sprite.enabled = false;
        }
        _fx_action2.SetActive(false);
        _bg_bk.SetActive(false);
        _againBtn.SetActive(false);
        MainBaseBehaviour.procMgr.UnLockKeyInput("Hide Performance");
    }

    public void ShowBtn()
    {
        _againBtn.SetActive(true);
        // Sets the label from btnText; ShowBtn should be called after SettingPerformanceData has
        // stored that text.
        _againBtn.transform.Find("Label").GetComponent<UILabel>().text = btnText;

    }

    public void HideBtn()
    {
        _againBtn.SetActive(false);
    }

    /// <summary>
    /// Coroutine that waits half a second before resetting, then lets the tutorial manager check
    /// whether a step should start.
    /// </summary>
    public IEnumerator LeavePerformProcess()
    {
        yield return new WaitForSeconds(0.5f);
        _animationCBMsg = null;
        InitPerformanceWnd();

        PlayerData.instance.educationMgr.CheckNeedEducation();
    }
}
