/*
 * Runs the shop's central confirmation popup: it finds the prefab's boards, clones button
 * templates into three fixed pools and hides everything until a Show method is called. Each Show
 * method raises the shared black cover, fills either the info board or the bonus card board, then
 * calls SetBtnInfo. SetBtnInfo hides every pooled button, clears btnInUse and turns on one button
 * per store item plus a cancel button (and a give-up button for bonus cards). Each of those
 * buttons gets a KeyDataScript holding its key and string key. V_Create must run before any Show
 * method, and HidePopUp undoes both the cover and the boards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EldaTor;
/// <summary>
/// 商店購買時呈現給玩家確認用的PopUp
/// </summary>
public class WndShopPopUp : WndBase
{
    /// <summary>
    /// Taken from the base proc with "as", so it is null when the owning proc is not a ProcShop;
    /// only the education callback uses it.
    /// </summary>
    private ProcShop _parentProc;

    /// <summary>
    /// Templates that the pools are cloned from; HideAllObj keeps both inactive so only the clones
    /// are ever seen.
    /// </summary>
    private GameObject _btnObj1;
    private GameObject _btnObj2;
    /// <summary>
    /// Parent of every cloned button, so hiding this one object hides all pooled buttons at once.
    /// </summary>
    private GameObject _btnArea;
    private GameObject _infoBoard;
    private GameObject _infoBoardBackground;
    /// <summary>
    /// Holds both bonus card layouts (CardInfo1 and CardInfo2); CardInfo1 also owns the close
    /// button used by the info-only popup.
    /// </summary>
    private GameObject _bonusCardInfoBoard;
    private GameObject _bonusCardInfoCloseBtn;
    private UILabel _closeBtnText;
    private UIAtlas _commonAtlas;
    private UISprite _blackBg;
    /// <summary>
    /// Vertical distance between stacked buttons in the pools, in local units.
    /// </summary>
    private int btnSpace = 110;

    /// <summary>
    /// Selects which pool SetBtnInfo fills: COMMON uses pool 1, BUY_CARD uses pool 2,
    /// BUY_BONUS_CARD uses pool 3, and CLOSE_BONUS_CARD_INFO uses the bonus board's close button.
    /// </summary>
    private enum BtnStyle
    {
        COMMON_FUNCTION,
        BUY_CARD_FUNCTION,
        BUY_BONUS_CARD_FUNCTION,
        CLOSE_BONUS_CARD_INFO
    };

    /// <summary>
    /// Fixed pools built once in V_Create, with six, six and four buttons; SetBtnInfo only reuses
    /// them and never grows them.
    /// </summary>
    private List<GameObject> _btnType1 = new List<GameObject>();
    private List<GameObject> _btnType2 = new List<GameObject>();
    private List<GameObject> _btnType3 = new List<GameObject>();
    /// <summary>
    /// Buttons active for the current popup, in order: item buttons first, then cancel, then
    /// give-up for bonus cards. SetBtnInfo clears and rebuilds it on every call.
    /// </summary>
    public List<GameObject> btnInUse = new List<GameObject>();

    /// <summary>
    /// Only records prefab and layout settings; child objects are looked up later in V_Create, once
    /// the panel exists.
    /// </summary>
    public WndShopPopUp(ProcBase proc)
        : base(proc)
    {
        _prefabName = "Shop_Center_PopUp";
        this._anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        this._parentProc = this._proc as ProcShop;
    }

    /// <summary>
    /// Every lookup below goes by a fixed child path, so renaming a node in the Shop_Center_PopUp
    /// prefab breaks creation here.
    /// </summary>
    protected override void V_Create()
    {
        _btnObj1 = _panelGameObj.transform.Find("BaseBtn1").gameObject;
        _btnObj2 = _panelGameObj.transform.Find("BaseBtn2").gameObject;
        _btnArea = _panelGameObj.transform.Find("BtnArea").gameObject;
        _blackBg = _panelGameObj.transform.Find("BlackBg").GetComponent<UISprite>();
        _infoBoard = _panelGameObj.transform.Find("InfoBoard").gameObject;
        _infoBoardBackground = _infoBoard.transform.FindChild("Background").gameObject;
        _bonusCardInfoBoard = _panelGameObj.transform.Find("BonusCardInfoBoard").gameObject;
        _bonusCardInfoCloseBtn = _bonusCardInfoBoard.transform.Find("CardInfo1/CloseBtn").gameObject;
        _closeBtnText = _bonusCardInfoCloseBtn.transform.Find("Text").GetComponent<UILabel>();

        // The cover is made 100 units taller than the manual screen height, and
        // autoResizeBoxCollider makes its collider follow that size.
        _blackBg.autoResizeBoxCollider = true;
        _blackBg.height = GameProcMgr.ManualHeight + 100;
        // The atlas is read from the info board's BoxTop sprite and stored in _commonAtlas.
        UISprite boardBox = _infoBoardBackground.transform.FindChild("BoxTop").GetComponent<UISprite>();
        _commonAtlas = boardBox.atlas;

        // Pool 1: six clones of BaseBtn1 stacked downward from the template's position.
        for (int i = 1; i <= 6; i++)
        {
            GameObject btn = CloneBtn(_btnObj1);
            btn.transform.name = "Type1_Btn" + i;
            // Each clone sits btnSpace lower than the one before it; for example, i = 3 puts the
            // button at the template's y minus 220.
            btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, btn.transform.localPosition.y - btnSpace * (i - 1), btn.transform.localPosition.z);
            // Even-numbered buttons (2, 4, 6) have their Background mirrored by negating its x
            // scale, so backgrounds alternate left and right down the column.
            if (i % 2 == 0)
            {
                Transform bg = btn.transform.FindChild("Background");
                bg.localScale = new Vector3(-1 * bg.localScale.x, bg.localScale.y, bg.localScale.z);
            }

            _btnType1.Add(btn);
        }
        // Pool 2 repeats the pool 1 layout, using BaseBtn2 as the template.
        for (int i = 1; i <= 6; i++)
        {
            GameObject btn = CloneBtn(_btnObj2);
            btn.transform.name = "Type2_Btn" + i;
            btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, btn.transform.localPosition.y - btnSpace * (i - 1), btn.transform.localPosition.z);
            if (i % 2 == 0)
            {
                Transform bg = btn.transform.FindChild("Background");
                bg.localScale = new Vector3(-1 * bg.localScale.x, bg.localScale.y, bg.localScale.z);
            }

            _btnType2.Add(btn);
        }
        // Pool 3 has four BaseBtn2 clones that start 130 units below the template and keep
        // unmirrored backgrounds; for example, i = 2 is at y minus 240.
        for (int i = 1; i <= 4; i++)
        {
            GameObject btn = CloneBtn(_btnObj2);
            btn.transform.name = "Type3_Btn" + i;
            btn.transform.localPosition = new Vector3(btn.transform.localPosition.x, btn.transform.localPosition.y - 130 - btnSpace * (i - 1), btn.transform.localPosition.z);
            _btnType3.Add(btn);
        }
        // Starts with templates, button area and both boards inactive until a Show method turns
        // the needed parts on.
        HideAllObj();
    }

    protected override void V_Destroy()
    {

    }

    protected override void V_postVisible(bool bVisible)
    {

    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // Both paths return false, so this window reports no NGUI event as handled, whether or not
        // input is locked.
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        return false;
    }

    #region PublicFunction
    /// <summary>
    /// 顯示 ShopPopUp 畫面
    /// </summary>
    public void ShowShopPopUp(List<StoreItemRow> itemList, string title, string iconName,bool btnStyle, string[] infoBoardIconName = null, string[] infoBoardText = null,bool toMoveText1ToMiddle = false,bool toMoveText2ToMiddle = false)
    {
        // Only the info board and the button area are activated here; the bonus card board stays
        // in whatever state HideAllObj left it.
        _infoBoard.SetActive(true);
        _btnArea.SetActive(true);
        // The cover is shown at 0.8 opacity on this window's own BlackBg sprite; HidePopUp removes
        // it through HideFullScreenBlackCover.
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_blackBg.gameObject, 0.8f, true);
        SetBoardInfo(title, iconName,infoBoardIconName,infoBoardText, toMoveText1ToMiddle, toMoveText2ToMiddle);
        // true picks the two-label buy-card buttons from pool 2; false picks the single-label
        // buttons from pool 1.
        if (btnStyle == true)
        {
            SetBtnInfo(BtnStyle.BUY_CARD_FUNCTION, itemList);
        }
        else
        {
            SetBtnInfo(BtnStyle.COMMON_FUNCTION, itemList);
        }
    }

    /// <summary>
    /// Shows the bonus card in its buy layout (CardInfo2) with pool 3 buttons, and activates the
    /// button area for them.
    /// </summary>
    public void ShowBuyBonusCardPopup(PC bonusCardData, List<StoreItemRow> itemList)
    {
        _bonusCardInfoBoard.SetActive(true);
        _btnArea.SetActive(true);
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_blackBg.gameObject, 0.8f, true);
        SetBonusCardInfo(bonusCardData, true);
        SetBtnInfo(BtnStyle.BUY_BONUS_CARD_FUNCTION,itemList);
    }
    /// <summary>
    /// The info-only variant never activates _btnArea; its only button is the close button inside
    /// CardInfo1, which SetBtnInfo registers in btnInUse.
    /// </summary>
    public void ShowBonusCardInfoPopup(PC bonusCardData)
    {
        _bonusCardInfoBoard.SetActive(true);
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_blackBg.gameObject, 0.8f, true);
        SetBonusCardInfo(bonusCardData);
        SetBtnInfo(BtnStyle.CLOSE_BONUS_CARD_INFO);
    }
    /// <summary>
    /// 去除 ShopPopUp 畫面
    /// </summary>
    public void HidePopUp()
    {
        // The cover is removed first, then the boards and button area are hidden; the pooled
        // buttons keep their last active state until the next SetBtnInfo call.
        MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
        HideAllObj();
    }
    #endregion

    #region InterFaceFunction
    /// <summary>
    /// Deactivates the two templates, the button area and both boards, but not the black cover;
    /// HidePopUp handles the cover separately.
    /// </summary>
    private void HideAllObj()
    {
        _btnObj1.SetActive(false);
        _btnObj2.SetActive(false);
        _btnArea.SetActive(false);
        _infoBoard.SetActive(false);
        _bonusCardInfoBoard.SetActive(false);
    }
    #endregion

    #region PrivateFunction
    /// <summary>
    /// 顯示 黑色遮罩
    /// </summary>
    /// <param name="alpha"></param>
    private void ShowBlackBg(float alpha = 0.5f)
    {
        // Turns on the window's own BlackBg with the given alpha, which defaults to 0.5.
        _blackBg.gameObject.SetActive(true);
        _blackBg.alpha = alpha;
    }
    /// <summary>
    /// 去除 黑色遮罩
    /// </summary>
    private void HideBlackBg()
    {
        // Alpha is reset to 0 along with deactivation, so a later ShowBlackBg must pass the alpha
        // it wants.
        _blackBg.gameObject.SetActive(false);
        _blackBg.alpha = 0;
    }
    /// <summary>
    /// 設定 InfoBoard 資訊
    /// </summary>
    private void SetBoardInfo(string title, string iconName,string[] infoBoardIconName,string[] infoBoardText,bool toMoveText1ToMiddle,bool toMoveText2ToMiddle)
    {
        // infoBoard resolves the board's fixed child paths again on every call instead of caching
        // them.
        infoBoard board = new infoBoard(_infoBoard);
    
        board.functionName.text = title;
        // The atlas and sprite name are set directly before AssignUISpriteAtlas is also called
        // with the same icon name.
        board.functionIcon.atlas = GlobalData.instance.CommonAtlas;
        board.functionIcon.spriteName = iconName;
        AssignUISpriteAtlas(iconName, "Icon", board.functionIcon, true);

        // When the array is given, it must have at least two entries; index 0 drives Label1 and
        // index 1 drives Label2.
        if (infoBoardText != null)
        {
            // A null or empty entry disables only its own label and leaves its position untouched.
            if (string.IsNullOrEmpty(infoBoardText[0]))
            {
                board.infoLabel1.enabled = false;
            }
            else
            {
                board.infoLabel1.enabled = true;
                board.infoLabel1.text = infoBoardText[0];
                // Centered text gets a Center pivot at x = 0; otherwise the label uses a Left
                // pivot at x = -100. The label's y and z are kept in both cases.
                if (toMoveText1ToMiddle == true)
                {
                    board.infoLabel1.pivot = UIWidget.Pivot.Center;
                    board.infoLabel1.gameObject.transform.localPosition = new Vector3(0, board.infoLabel1.gameObject.transform.localPosition.y, board.infoLabel1.gameObject.transform.localPosition.z);
                }
                else
                {
                    board.infoLabel1.pivot = UIWidget.Pivot.Left;
                    board.infoLabel1.gameObject.transform.localPosition = new Vector3(-100, board.infoLabel1.gameObject.transform.localPosition.y, board.infoLabel1.gameObject.transform.localPosition.z);
                }
            }
            if (string.IsNullOrEmpty(infoBoardText[1]))
            {
                board.infoLabel2.enabled = false;

            }
            else
            {
                board.infoLabel2.enabled = true;
                board.infoLabel2.text = infoBoardText[1];
                if (toMoveText2ToMiddle == true)
                {
                    board.infoLabel2.pivot = UIWidget.Pivot.Center;
                    board.infoLabel2.gameObject.transform.localPosition = new Vector3(0, board.infoLabel2.gameObject.transform.localPosition.y, board.infoLabel2.gameObject.transform.localPosition.z);
                }
                else
                {
                    board.infoLabel2.pivot = UIWidget.Pivot.Left;
                    board.infoLabel2.gameObject.transform.localPosition = new Vector3(-100, board.infoLabel2.gameObject.transform.localPosition.y, board.infoLabel2.gameObject.transform.localPosition.z);
                }
            }
        }
        else
        {
            board.infoLabel1.enabled = false;
            board.infoLabel2.enabled = false;
        }
        // Icon names follow the same two-entry rule as the texts; a null array disables both info
        // sprites.
        if (infoBoardIconName != null)
        {
            if (string.IsNullOrEmpty(infoBoardIconName[0]))
            {
                board.infoSprite1.enabled = false;
            }
            else
            {
                board.infoSprite1.enabled = true;
                AssignUISpriteAtlas(infoBoardIconName[0], "Icon", board.infoSprite1, true);
            }
            if (string.IsNullOrEmpty(infoBoardIconName[1]))
            {
                board.infoSprite2.enabled = false;
            }
            else
            {
                board.infoSprite2.enabled = true;
                AssignUISpriteAtlas(infoBoardIconName[1], "Icon", board.infoSprite2, true);
            }
        }
        else
        {
            board.infoSprite1.enabled = false;
            board.infoSprite2.enabled = false;
        }
    }
    /// <summary>
    /// 設定 BonusCardInfo 資訊
    /// </summary>
    private void SetBonusCardInfo(PC  bonusCardData,bool buyCardStyle = false)
    {
        // Both layouts are hidden first, so exactly one of CardInfo1 or CardInfo2 is visible when
        // this returns.
        bonusCardInfoBoard cardInfoBoard = new bonusCardInfoBoard(_bonusCardInfoBoard);
        cardInfoBoard.SetAllInfocisable(false);
        // The buy style uses CardInfo2, which shows the card image, name and rarity without the
        // title or extra text.
        if (buyCardStyle == true)
        {
            cardInfoBoard.cardInfo2.gameObj.SetActive(true);
            AssignUISpriteAtlas(bonusCardData.bigIconID, "Card", cardInfoBoard.cardInfo2.card, dontTrySpecialMat: true);
            cardInfoBoard.cardInfo2.cardName.text = bonusCardData.name;
            // The rarity digit is chosen by sprite name; for example, nowRare 3 selects
            // "small_red_num3".
            cardInfoBoard.cardInfo2.rareNum.spriteName = "small_red_num" + bonusCardData.nowRare;
        }
        else
        {
            cardInfoBoard.cardInfo1.gameObj.SetActive(true);
            // The info-only layout also fills the instruction text and a fixed "Bonus Card" title.
            cardInfoBoard.cardInfo1.extraText.text = DefConst.DefString.GetCardInTimeInstruction;
            AssignUISpriteAtlas(bonusCardData.bigIconID, "Card", cardInfoBoard.cardInfo1.card, dontTrySpecialMat: true);
            cardInfoBoard.cardInfo1.cardName.text = bonusCardData.name;
            cardInfoBoard.cardInfo1.rareNum.spriteName = "small_red_num" + bonusCardData.nowRare;
            cardInfoBoard.cardInfo1.titleText.text = "Bonus Card";
        }

    }
    /// <summary>
    /// 設定 按鈕 資訊
    /// </summary>
    /// <param name="btnStyle"></param>
    /// <param name="itemList"></param>
    private void SetBtnInfo(BtnStyle btnStyle, List<StoreItemRow> itemList = null)
    {
        // All three pools are hidden on every call, so buttons from a previous popup never stay
        // visible under a new one.
        foreach (GameObject byeBtn in _btnType1)
        {
            byeBtn.SetActive(false);
        }

        foreach (GameObject buyBtn in _btnType2)
        {
            buyBtn.SetActive(false);
        }

        foreach (GameObject buyBtn in _btnType3)
        {
            buyBtn.SetActive(false);
        }

        // Cleared here because each branch below appends the buttons it turns on.
        btnInUse.Clear();

        // Buy-card path: item i uses pool 2 slot i and the cancel button uses slot Count. With six
        // slots, the list can hold at most five items.
        if (btnStyle == BtnStyle.BUY_CARD_FUNCTION)
        {
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    _btnType2[i].SetActive(true);

                    GameObject obj = _btnType2[i];
                    btnStyle2 info = new btnStyle2(_btnType2[i]);

                    StoreItemRow item = itemList[i];

                    // A non-zero type means the item has a cost: GetBtnIcon supplies the currency
                    // icon and label_Cost shows the amount. Type 0 hides both.
                    if (item.type != 0)
                    {
                        info.icon.enabled = true;
                        info.label_Cost.enabled = true;
                        AssignUISpriteAtlas(GetBtnIcon(item.type), "Icon", info.icon, true);
                        info.label_Cost.text = item.amount + "";
                        // item.title is parsed as an unsigned number and used as a key into the
                        // design table's other strings.
                        info.label_Event.text = DesignTableMgr.Instance.GetOthersStrData(Convert.ToUInt32(item.title)).stringName;
                    }
                    else
                    {
                        info.icon.enabled = false;
                        info.label_Cost.enabled = false;
                        info.label_Event.text = DesignTableMgr.Instance.GetOthersStrData(Convert.ToUInt32(item.title)).stringName;
                    }

                    // Buttons are reused across popups, so an existing KeyDataScript is updated
                    // instead of adding a second one.
                    KeyDataScript getBtnName = (obj.GetComponent<KeyDataScript>()) ? obj.GetComponent<KeyDataScript>() : obj.AddComponent<KeyDataScript>();
                    // key stores the slot index and stringKey stores the store item id as text;
                    // the cancel button stores "cancel" instead.
                    getBtnName.key = i;
                    getBtnName.stringKey = item.id + "";
                    
                    btnInUse.Add(_btnType2[i]);
                }

                // The cancel button goes in the slot right after the last item; for example, three
                // items put cancel at slot 3, with key 3.
                _btnType2[itemList.Count].SetActive(true);

                //特別製作Cancel按鈕
                btnStyle2 SpecialCancelInfo = new btnStyle2(_btnType2[itemList.Count]);

                SpecialCancelInfo.icon.enabled = false;
                SpecialCancelInfo.label_Cost.enabled = false;

                SpecialCancelInfo.label_Event.text = DefConst.DefString.Cancel;

                GameObject specialCancelBtn = _btnType2[itemList.Count];

                KeyDataScript getCancelBtnName = (specialCancelBtn.GetComponent<KeyDataScript>()) ? specialCancelBtn.GetComponent<KeyDataScript>() : specialCancelBtn.AddComponent<KeyDataScript>();
                getCancelBtnName.key = itemList.Count;
                getCancelBtnName.stringKey = "cancel";

                btnInUse.Add(_btnType2[itemList.Count]);

            }

        }
        else if (btnStyle == BtnStyle.COMMON_FUNCTION)
        {
            // Common path: same slot layout as buy-card but with pool 1, so it also leaves one of
            // six slots for cancel.
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    _btnType1[i].SetActive(true);

                    GameObject Iobj = _btnType1[i];
                    btnStyle1 info = new btnStyle1(_btnType1[i]);

                    StoreItemRow item = itemList[i];

                    // With type 0, the single label shows the design-table title instead of an
                    // amount, and the icon is hidden.
                    if (item.type != 0)
                    {
                        info.sprite_Icon.enabled = true;
                        info.label_Amount.enabled = true;
                        AssignUISpriteAtlas(GetBtnIcon(item.type), "Icon", info.sprite_Icon, true);
                        info.label_Amount.text = item.amount + "";
                    }
                    else
                    {
                        info.sprite_Icon.enabled = false;
                        info.label_Amount.text = DesignTableMgr.Instance.GetOthersStrData(Convert.ToUInt32(item.title)).stringName;
                    }

                    KeyDataScript getBtnName = (Iobj.GetComponent<KeyDataScript>()) ? Iobj.GetComponent<KeyDataScript>() : Iobj.AddComponent<KeyDataScript>();
                    getBtnName.key = i;
                    getBtnName.stringKey = item.id + "";

                    btnInUse.Add(_btnType1[i]);
                }

                // Cancel reuses label_Amount for its text, because pool 1 buttons have only one
                // label.
                _btnType1[itemList.Count].SetActive(true);

                //特別製作Cancel按鈕
                btnStyle1 SpecialCancelInfo = new btnStyle1(_btnType1[itemList.Count]);

                SpecialCancelInfo.sprite_Icon.enabled = false;

                SpecialCancelInfo.label_Amount.text = DefConst.DefString.Cancel;

                GameObject specialCancelBtn = _btnType1[itemList.Count];

                KeyDataScript getCancelBtnName = (specialCancelBtn.GetComponent<KeyDataScript>()) ? specialCancelBtn.GetComponent<KeyDataScript>() : specialCancelBtn.AddComponent<KeyDataScript>();
                getCancelBtnName.key = itemList.Count;
                getCancelBtnName.stringKey = "cancel";

                btnInUse.Add(_btnType1[itemList.Count]);
            }
            
        }
        else if (btnStyle == BtnStyle.BUY_BONUS_CARD_FUNCTION)
        {
            if (itemList != null)
            {
                // Holds the entry whose id is 0; that entry gets no button of its own, and its id
                // becomes the give-up button's key.
                StoreItemRow getCardItem = null;
                for (int i = 0; i < itemList.Count; i++)
                {
                    StoreItemRow item = itemList[i];
                    //0是特殊id，用來顯示抽卡機取得
                    if (item.id == 0)
                    {
                        getCardItem = item;
                    }
                    else
                    {
                        // Pool 3 has four slots; the give-up button uses slot Count, so the list
                        // holds at most three entries.
                        _btnType3[i].SetActive(true);
                        GameObject obj = _btnType3[i];
                        btnStyle2 info = new btnStyle2(_btnType3[i]);

                        if (item.type != 0)
                        {
                            info.icon.enabled = true;
                            info.label_Cost.enabled = true;
                            AssignUISpriteAtlas(GetBtnIcon(item.type), "Icon", info.icon, true);
                            info.label_Cost.text = item.amount + "";
                            // Priced bonus-card buttons show the fixed get-card text instead of
                            // the item title.
                            info.label_Event.text = DefConst.DefString.GetCard;
                        }
                        else
                        {
                            info.icon.enabled = false;
                            info.label_Cost.text = null;
                            info.label_Event.text = DesignTableMgr.Instance.GetOthersStrData(Convert.ToUInt32(item.title)).stringName;
                        }

                        KeyDataScript getBtnName = (obj.GetComponent<KeyDataScript>()) ? obj.GetComponent<KeyDataScript>() : obj.AddComponent<KeyDataScript>();
                        getBtnName.key = i;
                        getBtnName.stringKey = item.id + "";
                        btnInUse.Add(_btnType3[i]);
                    }
                }



                // Cancel takes slot Count - 1 and give-up takes slot Count. With items [A, B, id
                // 0], A and B fill slots 0 and 1, cancel goes to slot 2 and give-up to slot 3.
                int btnArrayIndex = 0;
                btnArrayIndex = itemList.Count - 1;

                _btnType3[btnArrayIndex].SetActive(true);

                //特別製作Cancel按鈕
                btnStyle2 SpecialCancelInfo = new btnStyle2(_btnType3[btnArrayIndex]);

                SpecialCancelInfo.icon.enabled = false;
                SpecialCancelInfo.label_Cost.enabled = false;

                SpecialCancelInfo.label_Event.text = DefConst.DefString.Cancel;

                GameObject specialCancelBtn = _btnType3[btnArrayIndex];

                KeyDataScript getCancelBtnName = (specialCancelBtn.GetComponent<KeyDataScript>()) ? specialCancelBtn.GetComponent<KeyDataScript>() : specialCancelBtn.AddComponent<KeyDataScript>();
                getCancelBtnName.key = btnArrayIndex;
                getCancelBtnName.stringKey = "cancel";

                btnInUse.Add(_btnType3[btnArrayIndex]);

                //特別製作放棄按鈕
                btnArrayIndex = itemList.Count;

                // Give-up is appended after cancel, so it is always the last entry in btnInUse for
                // this style.
                _btnType3[btnArrayIndex].SetActive(true);

                btnStyle2 SpecialGiveUpInfo = new btnStyle2(_btnType3[btnArrayIndex]);

                SpecialGiveUpInfo.icon.enabled = false;
                SpecialGiveUpInfo.label_Cost.enabled = false;

                SpecialGiveUpInfo.label_Event.text = DefConst.DefString.Giveup;

                GameObject specialGiveUpBtn = _btnType3[btnArrayIndex];

                KeyDataScript getGiveUpBtnName = (specialGiveUpBtn.GetComponent<KeyDataScript>()) ? specialGiveUpBtn.GetComponent<KeyDataScript>() : specialGiveUpBtn.AddComponent<KeyDataScript>();
                // The key comes from the id-0 entry found above, so it is 0. The string key is the
                // give-up label text itself, not "cancel" or an item id.
                getGiveUpBtnName.key = getCardItem.id;
                getGiveUpBtnName.stringKey = DefConst.DefString.Giveup;

                btnInUse.Add(_btnType3[btnArrayIndex]);
            }
        }
        else
        {
            // Close style ignores itemList: it only relabels the bonus board's close button and
            // registers it, without touching any pool.
            _closeBtnText.text = DefConst.DefString.Close;
            btnInUse.Add(_bonusCardInfoCloseBtn);
        }
    }
    /// <summary>
    /// 複製 Button
    /// </summary>
    /// <param name="baseBtn"></param>
    /// <returns></returns>
    private GameObject CloneBtn(GameObject baseBtn)
    {
        // Each clone copies the template, including its inactive state if the template was already
        // hidden.
        GameObject btn = GameObject.Instantiate(baseBtn) as GameObject;
        // Setting transform.parent keeps the world pose, so the template's local scale, position
        // and rotation are copied afterward to give the clone the same local values under
        // _btnArea.
        btn.transform.parent = _btnArea.transform;
        btn.transform.localScale = baseBtn.transform.localScale;
        btn.transform.localPosition = baseBtn.transform.localPosition;
        btn.transform.localRotation = baseBtn.transform.localRotation;

        return btn;
    }
    /// <summary>
    /// 索取 購物Icon
    /// </summary>
    /// <returns></returns>
    private string GetBtnIcon(int costType)
    {
        // Maps a cost type to a currency icon sprite name; callers only pass non-zero types.
        string result = null;
        switch (costType)
        {
            // Type 0 has no icon and returns null, matching the callers' hidden-icon branch.
            case 0:
                result = null;
                break;
            case 1:
                result = "iat101";
                break;
            case 2:
                result = "iat102";
                break;
            case 3:
                result = "iat103";
                break;
            case 6:
                result = "ieg101";
                break;
            // Types without a case log a warning and return null.
            default:
                Debug.LogWarning("沒有此購買型別的 btnIcon");
                break;
        }
        return result;
    }
    #endregion

    #region Education
    public void SetEducationButton(string name)
    {
        // Registers the first buy-card button (pool 2, slot 0) with the education manager, with
        // CatBeanCaChya as the callback run when it is touched.
        PlayerData.instance.educationMgr.NeedToTouch(_btnType2[0], new EducationManager.FuncPtr(CatBeanCaChya));
    }

    public void CatBeanCaChya()
    {
        // The message box's black mask is turned off before the shop popup is closed through the
        // parent proc.
        MainBaseBehaviour.procMgr.msgBoxWnd.SetBlackMask(false, 0f, null);
        _parentProc.CloseShopPopUp();
        // The store id is set before the card is created and before the switch to the get-card
        // performance, which then runs with this store id and card list.
        _parentProc.now_StoreId = 2;
        PC newCard = new PC();
        // The new card is filled in through the ref parameter, based on the card id of the
        // player's PC 1.
        PlayerData.instance.educationMgr.CreatNewCard(4u, PlayerData.instance.pcMgr.GetPC(1u).CardID, ref newCard);
        // cardDataList is cleared first, so the performance sees only this single card.
        _parentProc.cardDataList.Clear();
        _parentProc.cardDataList.Add(newCard);
        _parentProc.SwitchToGetCardPerformance();
        MainBaseBehaviour.procMgr.HideFullScreenReceiver();
    }

    /// <summary>
    /// Wraps a pool 1 button: background, icon and a single label found by fixed child names.
    /// </summary>
    public class btnStyle1
    {
        public UISprite sprite_BtnBg;
        public UISprite sprite_Icon;
        public UILabel label_Amount;

        public btnStyle1(GameObject gameObj)
        {
            sprite_BtnBg = gameObj.transform.Find("Background").GetComponent<UISprite>();
            sprite_Icon = gameObj.transform.Find("Sprite").GetComponent<UISprite>();
            label_Amount = gameObj.transform.Find("Label").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Wraps a pool 2 or pool 3 button, which has separate cost and event labels; the child names
    /// must match the BaseBtn2 template.
    /// </summary>
    public class btnStyle2
    {
        public UISprite btnBg;
        public UISprite icon;
        public UILabel label_Cost;
        public UILabel label_Event;

        public btnStyle2(GameObject gameObj)
        {
            btnBg = gameObj.transform.Find("Background").GetComponent<UISprite>();
            icon = gameObj.transform.Find("Sprite").GetComponent<UISprite>();
            label_Cost = gameObj.transform.Find("Label_Cost").GetComponent<UILabel>();
            label_Event = gameObj.transform.Find("Label_Event").GetComponent<UILabel>();

        }
    }

    /// <summary>
    /// Lookup wrapper for the info board: the function icon and name, plus two labels and two
    /// sprites under the Info node.
    /// </summary>
    public class infoBoard
    {
        public UISprite functionIcon;
        public UILabel functionName;
        public GameObject info;
        public UILabel infoLabel1;
        public UILabel infoLabel2;
        public UISprite infoSprite1;
        public UISprite infoSprite2;

        public infoBoard(GameObject gameObj)
        {
            functionIcon = gameObj.transform.Find("FunctionIcon/Icon").GetComponent<UISprite>();
            functionName = gameObj.transform.Find("FunctionName").GetComponent<UILabel>();
            info = gameObj.transform.Find("Info").gameObject;
            infoLabel1 = info.transform.Find("Label1").GetComponent<UILabel>();
            infoLabel2 = info.transform.Find("Label2").GetComponent<UILabel>();
            infoSprite1 = info.transform.Find("Sprite1").GetComponent<UISprite>();
            infoSprite2 = info.transform.Find("Sprite2").GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Lookup wrapper for both bonus card layouts; SetBonusCardInfo builds a new one on every call.
    /// </summary>
    public class bonusCardInfoBoard
    {
        public GameObject gameObj;
        public CardInfo1 cardInfo1;
        public CardInfo2 cardInfo2;
        
        public bonusCardInfoBoard(GameObject gameObj)
        {
            this.gameObj = gameObj;
            GameObject obj = null;
            obj = this.gameObj.transform.Find("CardInfo1").gameObject;
            cardInfo1 = new CardInfo1(obj);
            obj = this.gameObj.transform.Find("CardInfo2").gameObject;
            cardInfo2 = new CardInfo2(obj);
        }

        /// <summary>
        /// Sets both layouts to the same active state; SetBonusCardInfo calls it with false and
        /// then activates one layout.
        /// </summary>
        public void SetAllInfocisable(bool visable)
        {
            cardInfo1.gameObj.SetActive(visable);
            cardInfo2.gameObj.SetActive(visable);
        }

        /// <summary>
        /// Full info layout with title, extra text, rarity and its own close button; the window
        /// keeps a direct reference to that button as _bonusCardInfoCloseBtn.
        /// </summary>
        public class CardInfo1 
        {
            public GameObject gameObj;
            public UISprite bg;
            public UISprite frame;
            public UISprite card;
            public UILabel cardName;
            public UILabel extraText;
            public UISprite rareStar;
            public UISprite rareNum;
            public UILabel titleText;
            public GameObject closeBtn;

            public CardInfo1(GameObject gameObj)
            {
                this.gameObj = gameObj;
                bg = this.gameObj.transform.Find("Bg/Background").GetComponent<UISprite>();
                frame = this.gameObj.transform.Find("Frame").GetComponent<UISprite>();
                card = this.gameObj.transform.Find("BigCard").GetComponent<UISprite>();
                cardName = this.gameObj.transform.Find("CardName").GetComponent<UILabel>();
                extraText = this.gameObj.transform.Find("ExtraText").GetComponent<UILabel>();
                rareStar = this.gameObj.transform.Find("Star").GetComponent<UISprite>();
                rareNum = this.gameObj.transform.Find("StarNum").GetComponent<UISprite>();
                titleText = this.gameObj.transform.Find("TitleText").GetComponent<UILabel>();
                closeBtn = this.gameObj.transform.Find("CloseBtn").gameObject;
            }
        }

        /// <summary>
        /// Compact buy layout; only the card image, name and rarity number are looked up, all under
        /// the Info node.
        /// </summary>
        public class CardInfo2
        {
            public GameObject gameObj;
            public GameObject bonusTxt;
            public GameObject box;
            public UISprite card;
            public UILabel cardName;
            public UISprite rareNum;

            public CardInfo2(GameObject gameObj)
            {
                this.gameObj = gameObj;
                card = this.gameObj.transform.Find("Info/BigCard").GetComponent<UISprite>();
                cardName = this.gameObj.transform.Find("Info/Name").GetComponent<UILabel>();
                rareNum = this.gameObj.transform.Find("Info/Rare/RareNum").GetComponent<UISprite>();
            }
        }
    }
    #endregion

}
