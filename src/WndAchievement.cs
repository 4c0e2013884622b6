/*
 * Drives the achievement screen. A top window fills a shared scroll view with one of three
 * layouts, chosen by the parent ProcAchievement's window type: a two-button chooser, a paged list
 * of common achievements, or a paged list of special ones. The window type and the achievement
 * list live on the parent proc and are reached through private properties, so both sides see the
 * same state. setAchievementScrollView must run before setPage or any visibility change, because
 * it fetches the scroll view and registers the click and drag handlers. A drag starts a page turn
 * that chains transformSceneOut, switchPage, transformSceneIn and afterSwitchPage through the
 * single _callBackFunc slot, with input locked in between, while a bottom window shows the page
 * and count text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EldaTor;

public class WndAchievement : WndBase
{
    public delegate void FuncPtr();

    //ScrollViewCamera不允許翻到第0頁

    private const int MIN_PAGE = 1;

    //---private member
    private FuncPtr _callBackFunc;
    //---private members
    private ProcAchievement _parentProc;
    /// <summary>
    /// Hidden templates from the prefab; setPage passes them to addItemWithKey, and the set...Info
    /// methods activate each item it returns.
    /// </summary>
    private GameObject _chooseObj;
    private GameObject _commonObj;
    /// <summary>
    /// 1-based page shown in the list views; set to 0 when the list is empty.
    /// </summary>
    private int _nowPage;//目前page
    /// <summary>
    /// Number of 20-item pages, e.g. 45 items give 3; 0 when the list is empty.
    /// </summary>
    private int _maxPage;//最大page
    /// <summary>
    /// Target page chosen by OnDragEvent and consumed by switchPage.
    /// </summary>
    private int _numChangePage;//翻頁過渡時有效
    /// <summary>
    /// "Left" or "Right"; while empty, transformSceneOut and transformSceneIn start no scroll
    /// transition and so never reach their finish callbacks.
    /// </summary>
    public string _changePageOffsetDirection = string.Empty;//翻頁過渡時有效
    /// <summary>
    /// OnDragEvent sets this to false before every page turn.
    /// </summary>
    public bool bTitleTransformAnimation = true;//抬頭是否要有動畫

    //---public members
    public AchievementData targetAchievementCommonObj;//目前點擊到的一般物件	
    public GameObject _scrollViewCamera;
    /// <summary>
    /// Disabled while a page turn runs and re-enabled in afterSwitchPage, so a second drag cannot
    /// start during the transition.
    /// </summary>
    private UIDraggableCamera _draggableCamera;
    /// <summary>
    /// Set to true at the start of each setPage so that only the first item built sets the drag
    /// amount from its Background height.
    /// </summary>
    private bool _bDraggableItemAmountFlag = true;//放置空物件圖，控制Draggable範圍空間
    private AchievementAmountWnd _AmountWnd;
    /// <summary>
    /// Null until setAchievementScrollView runs; every method that touches the scroll view depends
    /// on that call.
    /// </summary>
    private DCatScrollViewUI _AchievementScrollView;//公用scrollview

    //constructor 
    public WndAchievement(ProcBase proc)
        : base(proc)
    {
        _anchor = UIAnchor.Side.Top;
        _prefabName = "Achievement_Top";
        // The shared window type and list below are read and written through this parent.
        _parentProc = _proc as ProcAchievement;
        _AmountWnd = null;
    }
    /// <summary>
    /// Proxies to the parent proc so that the page layout and the parent's selection handlers agree
    /// on the current list type.
    /// </summary>
    private ProcAchievement.WindowType _now_WindowType
    {
        get { return _parentProc._now_WindowType; }
        set { _parentProc._now_WindowType = value; }
    }
    /// <summary>
    /// Also a proxy; setPage replaces the parent's list whenever it builds a common or special
    /// page.
    /// </summary>
    private List<AchievementData> _achievementList
    {
        get { return _parentProc._achievementList; }
        set { _parentProc._achievementList = value; }
    }
    protected override void V_Create()
    {
        // Both templates are hidden so they stay off screen; the items returned by addItemWithKey
        // are activated one by one.
        _chooseObj = _panelGameObj.transform.FindChild("Achievement_Choose").gameObject;
        _commonObj = _panelGameObj.transform.FindChild("Achievement_Common").gameObject;
        _chooseObj.SetActive(false);
        _commonObj.SetActive(false);
        // Builds the bottom amount window; the null check inside makes later calls do nothing.
        setAmountPanel();
        //初始化場景
    }
    protected override void V_Destroy()
    {

    }

    /// <summary>
    /// 顯示時作用，影響ScrollView顯示
    /// </summary>
    protected override void V_postVisible(bool bVisible)
    {
        //無法考慮如過判斷已經是false的話就不做動作啊~~~
        _AchievementScrollView.visible = bVisible;
        // Dragging on the shared scroll view follows this window's visibility.
        MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(bVisible);
    }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        //擋所有輸入
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }
        // Both branches return false, so this window never consumes NGUI events; clicks on list
        // items reach OnClickEvent through the scroll view instead.
        return false;
    }

    //-------- clickEvent delegate name
    private void OnClickEvent(GameObject fromGameObj)
    {

        // Objects without a KeyDataScript are ignored.
        KeyDataScript keydata = fromGameObj.GetComponent<KeyDataScript>();
        if (keydata == null)
        {
            return;
        }
        // What the key means depends on the list: chooser keys are 1 or 2 from setPage, common
        // keys are achievement IDs, and special items use stringKey.
        switch (_now_WindowType)
        {
            case ProcAchievement.WindowType.CHOOSELIST:
                uint chooseID = Convert.ToUInt32(keydata.key);
                _parentProc.OnSelectChooseObject(chooseID);
                break;

            case ProcAchievement.WindowType.COMMONLIST:
                uint achievementCommonID = Convert.ToUInt32(keydata.key);
                // The clicked data is stored before the parent handler runs, so the parent can
                // read it from targetAchievementCommonObj.
                targetAchievementCommonObj = PlayerData.instance.achievementMgr.GetAchievementCommon((int)achievementCommonID);
                _parentProc.OnSelectCommonObject();
                break;

            case ProcAchievement.WindowType.SPECIALLIST:
                string achievementSpecialID = keydata.stringKey;
                targetAchievementCommonObj = PlayerData.instance.achievementMgr.GetAchievementSpecial(achievementSpecialID);
                _parentProc.OnSelectSpecialObject();
                break;

        }


    }
    //-------- dragEvent dragEvent name
    private void OnDragEvent(float deltaX)
    {
        // With one page or none there is nothing to turn, and the draggable camera stays enabled.
        if (_maxPage < 2)
        {
            return;
        }

        _draggableCamera.enabled = false;//lockinput

        if (deltaX < 0)//右滑->左翻
        {
            _changePageOffsetDirection = "Left";
            // When _nowPage is 0 (an empty list) the target page is left as it was.
            if ((_nowPage != 0) && (_maxPage != 0))
            {
                // Moves to the next page with wrap-around, e.g. page 3 of 3 goes to 1 and page 2
                // of 3 goes to 3.
                if (_nowPage == _maxPage)
                    _numChangePage = 1;
                else
                    _numChangePage = _nowPage + 1;
            }
        }
        else if (deltaX > 0)//左滑->右翻
        {
            _changePageOffsetDirection = "Right";
            if ((_nowPage != 0) && (_maxPage != 0))
            {
                // Moves to the previous page with wrap-around, e.g. page 1 of 3 goes to 3.
                if (_nowPage == 1)
                    _numChangePage = _maxPage;
                else
                    _numChangePage = _nowPage - 1;
            }
        }
        bTitleTransformAnimation = false;

        // Input stays locked on both the scroll view and the proc manager until afterSwitchPage
        // unlocks them; a drag with deltaX 0 still runs a turn with the previous direction and
        // target.
        LockInput();
        MainBaseBehaviour.procMgr.LockInput("defaultKey");
        // switchPage runs once the outgoing scroll transition reports back through
        // finishTransformSceneOut.
        transformSceneOut(switchPage);//無資料會故障，無法翻頁
    }

    private void switchPage()
    {
        // Rebuilds the list for the target page while it is off screen, then brings it back in.
        setPage(_numChangePage);
        transformSceneIn(afterSwitchPage);
    }

    private void afterSwitchPage()
    {
        // Undoes both locks taken in OnDragEvent and re-enables the camera disabled there.
        UnlockInput();
        MainBaseBehaviour.procMgr.UnLockInput();
        _draggableCamera.enabled = true;
    }
    protected override void V_Create_End()
    {

    }


    private void setAmountPanel()
    {
        // The guard keeps a single AchievementAmountWnd registered on the parent proc.
        if (_AmountWnd != null)
            return;
        _AmountWnd = new AchievementAmountWnd(_parentProc);
        _parentProc.AddWnd("AchievementAmountWnd", _AmountWnd);
    }

    private void achievementUpdate()
    {

    }

    //設置成就ScrollView   ***只會set一次
    public void setAchievementScrollView()
    {
        // Sets up the proc manager's shared scroll view and keeps its UI here; later methods use
        // _AchievementScrollView and _draggableCamera directly.
        MainBaseBehaviour.procMgr.InitScrollView();
        _AchievementScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI(30);

        //scrollview開啟
        _AchievementScrollView.visible = true;

        //draggableCamera   閃避子swip物件
        _draggableCamera = _AchievementScrollView.GetUIDraggableCamera();
        _scrollViewCamera = _draggableCamera.gameObject;

        //clickEvent   claassName
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);

        //dragEvent   className
        MainBaseBehaviour.procMgr.ScrollViewOnDragEvent(OnDragEvent);

        //enable draggableCamera
        MainBaseBehaviour.procMgr.ScrollViewOnDragEnable(true);
    }


    //設置成就ScrollView
    public void setPage(int nowPage = 1)
    {
        //設置TitleBar
        setTitleBar();

        // Each call starts from the top and clears the previous page's items before building new
        // ones.
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();

        _AchievementScrollView.DestroyItem();

        // Reset so that the first item built on this page sets the scroll drag amount from its
        // Background height.
        _bDraggableItemAmountFlag = true;
        switch (_now_WindowType)
        {
            case ProcAchievement.WindowType.CHOOSELIST:
                // Builds exactly two chooser items, keyed 1 and 2 to match the cases in
                // setChooseObjInfo.
                for (int idx = 1; idx < 3; idx++)
                {
                    //addItemWithKey 此函數控制空物件的產生
                    GameObject gameObject = _AchievementScrollView.addItemWithKey(_chooseObj, idx);
                    if (_bDraggableItemAmountFlag)
                    {
                        _bDraggableItemAmountFlag = false;
                        if (gameObject != null)
                        {
                            float background = gameObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                            MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(background);
                        }
                    }


                    if (gameObject != null)
                    {
                        setChooseObjInfo(gameObject, idx);
                    }
                    else
                    {
                        Debug.LogError("找不到列表上的'選單物件(ChooseObj)'");
                    }
                }

                // The chooser has no paging, so the page and count panel is hidden.
                _AmountWnd.visible = false;

                break;
            case ProcAchievement.WindowType.COMMONLIST:

                // Rebuilds _achievementList on the parent with one entry per type before paging.
                achievementCommonRule();    //自定義排序list

                // Ceiling division by the 20-item page size, e.g. 45 items give 2 full pages plus
                // a remainder of 5, so 3 pages; 40 items give 2.
                int divint = _achievementList.Count / 20;
                int divremainder = _achievementList.Count - divint * 20;
                int maxPage = 0;

                if (divremainder > 0)
                {
                    maxPage = divint + 1;
                }
                else
                {
                    maxPage = divint;
                }
                _maxPage = maxPage;
                // For a page below 1 the method returns here, with the old items already destroyed
                // and without the reposition at the end.
                if (nowPage < MIN_PAGE)
                {
                    return;
                }

                // An out-of-range page falls back to page 1; with an empty list _maxPage is 0, so
                // page 1 is used but _nowPage is then set to 0 for display.
                if (nowPage > _maxPage)
                {
                    nowPage = MIN_PAGE;
                }

                _nowPage = nowPage;
                if (_achievementList.Count == 0)
                {
                    _nowPage = 0;
                }
                AchievementData achievementCommonData = null;
                for (int idx = 0; idx < 20; idx++)
                {
                    // List index of slot idx on this page, e.g. page 3 slot 4 is index 44; slots
                    // past the end of the list are skipped, so the last page can be short.
                    int index = (nowPage - 1) * 20 + idx;
                    if (index < _achievementList.Count)
                    {
                        achievementCommonData = _achievementList[index];
                        //addItemWithKey 此函數控制空物件的產生
                        GameObject gameObject = _AchievementScrollView.addItemWithKey(_commonObj, achievementCommonData.ID);

                        if (_bDraggableItemAmountFlag)
                        {
                            _bDraggableItemAmountFlag = false;
                            if (gameObject != null)
                            {
                                float background = gameObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                                MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(background);
                            }
                        }


                        if (gameObject != null)
                        {
                            setCommonObjInfo(gameObject, achievementCommonData);
                        }
                        else
                        {
                            Debug.LogError("找不到列表上的'一般成就物件(CommonObj)'");
                        }
                    }
                }

                _AmountWnd.visible = true;
                // Called after _nowPage and _maxPage are final, so the panel shows the current
                // page, e.g. 3/3.
                setAmountPageData();
                break;
            case ProcAchievement.WindowType.SPECIALLIST:

                // The special list is fetched fresh each call and replaces the parent's list, then
                // sorted with the same ordering as achievementCommonRule.
                _achievementList = PlayerData.instance.achievementMgr.GetAchievementSpecialList();
                _achievementList.Sort(delegate(AchievementData x, AchievementData y)
                         {
                             // Lower got first, so unclaimed entries lead; among equal got,
                             // entries at or past their terminal count come first; ties then go by
                             // ascending ID.
                             if (x.got > y.got) return 1;
                             else if (x.got < y.got) return -1;
                             else
                             {
                                 if (x.currCount >= x.terminalCurrCount)
                                 {
                                     if (y.currCount < y.terminalCurrCount) return -1;
                                 }
                                 else
                                 {
                                     if (y.currCount >= y.terminalCurrCount) return 1;
                                 }

                                 if (x.ID > y.ID) return 1;
                                 else if (x.ID < y.ID) return -1;
                                 return 0;
                             }
                         }
                );
                divint = _achievementList.Count / 20;
                divremainder = _achievementList.Count - divint * 20;
                maxPage = 0;

                if (divremainder > 0)
                {
                    maxPage = divint + 1;
                }
                else
                {
                    maxPage = divint;
                }
                _maxPage = maxPage;
                if (nowPage < MIN_PAGE)
                {
                    return;
                }

                if (nowPage > _maxPage)
                {
                    nowPage = MIN_PAGE;
                }

                _nowPage = nowPage;
                if (_achievementList.Count == 0)
                {
                    _nowPage = 0;
                }

                // An empty special list hides the amount panel and shows the NO_DAILY_ACHIEVEMENT
                // cat message instead of items.
                if (_achievementList.Count == 0)
                {
                    _AmountWnd.visible = false;
                    MainBaseBehaviour.procMgr.ShowCatSay(DefConst.CatSayType.NO_DAILY_ACHIEVEMENT);
                }
                else
                {
                    achievementCommonData = null;
                    for (int idx = 0; idx < 20; idx++)
                    {
                        int index = (nowPage - 1) * 20 + idx;
                        if (index < _achievementList.Count)
                        {
                            achievementCommonData = _achievementList[index];
                            //addItemWithKey 此函數控制空物件的產生
                            GameObject gameObject = _AchievementScrollView.addItemWithKey(_commonObj, achievementCommonData.specialID);

                            if (_bDraggableItemAmountFlag)
                            {
                                _bDraggableItemAmountFlag = false;
                                if (gameObject != null)
                                {
                                    float background = gameObject.transform.FindChild("Background").GetComponent<UISprite>().height;
                                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(background);
                                }
                            }


                            if (gameObject != null)
                            {
                                setSpecailObjInfo(gameObject, achievementCommonData);
                            }
                            else
                            {
                                Debug.LogError("找不到列表上的'特殊成就物件(CommonObj)'");
                            }
                        }
                    }

                    _AmountWnd.visible = true;
                    setAmountPageData();
                    break;
                }

                break;

        }
        //在scrollViewcamera sleep時reposition會讓gameobject揉進camera ，為解決此問題 ； 暫時性enable camera，手動reposition
        bool origin = _AchievementScrollView.visible;
        _AchievementScrollView.visible = true;
        _AchievementScrollView.reposition();
        // The earlier visibility is restored, so a hidden window keeps its scroll view hidden
        // after the rebuild.
        _AchievementScrollView.visible = origin;
    }

    private void achievementCommonRule()
    {
        //使用自定義資料  , 一般成就單次讀取需要的資料 ***
        _achievementList = new List<AchievementData>();
        List<AchievementData> inputList = new List<AchievementData>();
        inputList = PlayerData.instance.achievementMgr.getAchievementCommonList();
        Dictionary<int, AchievementData> PickBestAchievementList = new Dictionary<int, AchievementData>();
        // Each type's dictionary slot is overwritten by later entries until an unclaimed one (got
        // 0) arrives; leastType then skips further entries of that type until another type's
        // unclaimed entry replaces it. For example A(got 1), A(got 0), A(got 0) keeps the second
        // A. Because leastType starts at 0, entries of type 0 are skipped.
        int leastType = 0;
        for (int idx = 0; idx < inputList.Count; idx++)
        {
            if (inputList[idx].type == leastType)
            {
                continue;
            }
            PickBestAchievementList[inputList[idx].type] = inputList[idx];
            if (inputList[idx].got == 0)
            {
                leastType = inputList[idx].type;
            }
        }

        //完成度高 or    欄位數相等時  ID小 排序前面
        List<AchievementData> PickBestAchievementList2 = new List<AchievementData>();
        // The sort below sets the final order, so the dictionary's enumeration order does not
        // matter as long as IDs differ.
        PickBestAchievementList2.AddRange(PickBestAchievementList.Values);
        PickBestAchievementList2.Sort(
            delegate(AchievementData x, AchievementData y)
            {
                // Same rule as the special list, e.g. of two unclaimed entries, the one that has
                // reached its terminal count comes first.
                if (x.got > y.got) return 1;
                else if (x.got < y.got) return -1;
                else
                {
                    if (x.currCount >= x.terminalCurrCount)
                    {
                        if (y.currCount < y.terminalCurrCount) return -1;
                    }
                    else 
                    {
                        if (y.currCount >= y.terminalCurrCount) return 1;
                    }

                    if (x.ID > y.ID) return 1;
                    else if (x.ID < y.ID) return -1;
                    return 0;
                }
            }
         );
        // _achievementList was replaced at the top of this method, so this filtered, sorted list
        // is all that setPage pages through.
        _achievementList.AddRange(PickBestAchievementList2);
    }

    //設置上方Title    分頁或是進入成就都要做
    private void setTitleBar()
    {
        // Runs on every setPage, so the title follows the current list type and the return button
        // always goes to OnSelectBackBtn.
        switch (_now_WindowType)
        {
            case ProcAchievement.WindowType.CHOOSELIST:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Title_Achievement, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectBackBtn);
                break;
            case ProcAchievement.WindowType.COMMONLIST:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Title_CommonAchievement, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectBackBtn);
                break;
            case ProcAchievement.WindowType.SPECIALLIST:
                MainBaseBehaviour.procMgr.ShowMainTitleBarByType(DefConst.DefString.Title_SpecialAchievement, DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE, _parentProc.OnSelectBackBtn);
                break;
        }
    }

    //分頁或是進入成就都要做
    private void setAmountPageData()
    {
        // Page text reads like PageAmount 2/3, while the count text uses the size of the whole
        // list, not the items on the page.
        string pageAmountText = DefConst.DefString.PageAmount + " " + _nowPage.ToString() + "/" + _maxPage.ToString();
        string cardAmountText = DefConst.DefString.AchievementAmount + " " + _achievementList.Count.ToString();
        _AmountWnd.setData(pageAmountText, cardAmountText);
    }

    //設置選單List中，每一Card的資料内容
    private void setChooseObjInfo(GameObject gameObj, int chooseID)
    {
        gameObj.SetActive(true);
        /*自己定義方便取UI名稱的Class*/
        ChooseObj chooseObj = new ChooseObj(gameObj);
        int amount = 0;
        // Key 1 fills the common button and key 2 the special one; the news badge shows the
        // available amount only when it is positive.
        switch (chooseID)
        {
            case 1:
                chooseObj.btnLabel.text = DefConst.DefString.Title_CommonAchievement;
                amount = PlayerData.instance.achievementMgr.GetAchievementCommonAvailableAmount();
                if (amount <= 0)
                {
                    chooseObj.newsObj.SetActive(false);
                }
                else
                {
                    chooseObj.newsObj.SetActive(true);
                    chooseObj.newsLabel.text = amount.ToString();
                }

                break;
            case 2:
                chooseObj.btnLabel.text = DefConst.DefString.Title_SpecialAchievement;
                amount = PlayerData.instance.achievementMgr.GetAchievementSpecialAvailableAmount();
                if (amount <= 0)
                {
                    chooseObj.newsObj.SetActive(false);
                }
                else
                {
                    chooseObj.newsObj.SetActive(true);
                    chooseObj.newsLabel.text = amount.ToString();
                }


                break;
            default:
                Debug.LogError("沒有此編號的按鈕");
                break;
        }
    }

    //設置一般成就List中，每一Card的資料内容
    private void setCommonObjInfo(GameObject itemObj, AchievementData achievementData)
    {
        itemObj.SetActive(true);
        AchievementObj achievementObj = new AchievementObj(itemObj);
        // The design row is looked up by achievement ID, and the reward item built from its item
        // fields supplies name, amount and rarity.
        AchievementCommonRow data = DesignTableMgr.Instance.GetAchievementCommonData((uint)achievementData.ID);
        AchievementTypeRow typeData = DesignTableMgr.Instance.GetAchievementTypeData((uint)achievementData.type);
        Item item = ItemManager.CreateItem((uint)data.itemId, (uint)data.itemAmount, (uint)data.itemParam1, (uint)data.itemParam2, null);

        string icon = data.icon;
        // A non-empty icon name is assigned first; if the sprite is still unnamed afterwards, the
        // fixed fallback sprite name is assigned.
        if ((icon != string.Empty) && (icon != null))
        {
            WndBase.AssignUISpriteAtlas(icon, "Icon", achievementObj.icon, true);
        }
        if (achievementObj.icon.spriteName == null)
        {
            icon = "cp001a";
            WndBase.AssignUISpriteAtlas(icon, "Icon", achievementObj.icon, true);
        }
        // A nonzero first extra rarity shows the star and its number sprite, e.g. 3 gives
        // small_red_num3.
        if (item.extraRarity[0] != 0)
        {
            achievementObj.iconStar.gameObject.SetActive(true);
            achievementObj.iconText.gameObject.SetActive(true);
            achievementObj.iconText.spriteName = "small_red_num" + item.extraRarity[0];

        }
        else
        {
            achievementObj.iconStar.gameObject.SetActive(false);
            achievementObj.iconText.gameObject.SetActive(false);
        }
        int eventType = data.type;
        string eventSTR = string.Empty;
        string terminalcount = string.Empty;
        string data_getEventaFormatText = string.Empty;

        eventSTR = DesignTableMgr.Instance.GetAchievementStrData((uint)eventType).stringName;
        terminalcount = data.value.ToString();
        data_getEventaFormatText = data.getEventaFormatText();

        // Fills the type's text template with the row's format text; the progress shown is
        // currCount over the row's value, e.g. 4/10.
        eventSTR = string.Format(eventSTR, data_getEventaFormatText);
        achievementObj.eventName.text = eventSTR;
        achievementObj.rewardDescription.text = item.name + " X " + item.amount;
        achievementObj.progressState.text = DefConst.DefString.Unaccomplished;
        achievementObj.progress.text = achievementData.currCount + "/" + terminalcount;


        string template = string.Empty;
        if (achievementObj.rewardIcon.spriteName == null)
        {
            template = "cp001a";
            WndBase.AssignUISpriteAtlas(template, "Icon", achievementObj.rewardIcon, true);
        }

        string temp = string.Empty;
        if (achievementObj.completeIcon.spriteName == null)
        {
            temp = "cp001a";
            WndBase.AssignUISpriteAtlas(temp, "Icon", achievementObj.completeIcon, true);
        }
        bool notComplete = true;
        bool isProcess = true;
        bool isReward = true;
        bool isComplete = true;
        //完成領獎了
        if ((achievementData.currCount >= achievementData.terminalCurrCount) && (achievementData.got == 0))
        {
            notComplete = false;
            isProcess = false;
            isReward = true;
            isComplete = false;
        }
        //完成已領獎
        else if ((achievementData.currCount >= achievementData.terminalCurrCount) && (achievementData.got == 1))
        {
            notComplete = false;
            isProcess = false;
            isReward = false;
            isComplete = true;
        }
        //未完成
        else
        {

            isReward = false;
            notComplete = true;
            isProcess = true;
            isComplete = false;
        }
        // Applying all four flags together means each state shows only its own elements and hides
        // those of the other states.
        achievementObj.progressState.gameObject.SetActive(notComplete);
        achievementObj.progress.gameObject.SetActive(isProcess);
        achievementObj.rewardIcon.gameObject.SetActive(isReward);
        achievementObj.completeIcon.gameObject.SetActive(isComplete);

    }

    //設置特殊成就List中，每一Card的資料内容
    private void setSpecailObjInfo(GameObject itemObj, AchievementData achievementData)
    {
        itemObj.SetActive(true);
        AchievementObj achievementObj = new AchievementObj(itemObj);
        // Same layout as setCommonObjInfo, but it reads the special design table.
        AchievementSpecialRow data = DesignTableMgr.Instance.GetAchievementSpecialData((uint)achievementData.ID);
        AchievementTypeRow typeData = DesignTableMgr.Instance.GetAchievementTypeData((uint)achievementData.type);
        Item item = ItemManager.CreateItem((uint)data.itemId, (uint)data.itemAmount, (uint)data.itemParam1, (uint)data.itemParam2, null);

        string icon = data.icon;
        if ((icon != string.Empty) && (icon != null))
        {
            WndBase.AssignUISpriteAtlas(icon, "Icon", achievementObj.icon, true);
        }
        if (achievementObj.icon.spriteName == null)
        {
            icon = "cp001a";
            WndBase.AssignUISpriteAtlas(icon, "Icon", achievementObj.icon, true);
        }
        if (item.extraRarity[0] != 0)
        {
            achievementObj.iconStar.gameObject.SetActive(true);
            achievementObj.iconText.gameObject.SetActive(true);
            achievementObj.iconText.spriteName = "small_red_num" + item.extraRarity[0];

        }
        else
        {
            achievementObj.iconStar.gameObject.SetActive(false);
            achievementObj.iconText.gameObject.SetActive(false);
        }
        string eventSTR = string.Empty;
        string terminalcount = string.Empty;

        eventSTR = DesignTableMgr.Instance.GetAchievementStrData((uint)data.type).stringName;
        terminalcount = data.value.ToString();
        // Special text templates receive the terminal count instead of a format text.
        eventSTR = string.Format(eventSTR, terminalcount);

        achievementObj.eventName.text = eventSTR;
        achievementObj.rewardDescription.text = item.name + " X " + item.amount;
        achievementObj.progressState.text = DefConst.DefString.Unaccomplished;
        achievementObj.progress.text = achievementData.currCount + "/" + terminalcount;


        string template = string.Empty;
        if (achievementObj.rewardIcon.spriteName == null)
        {
            template = "cp001a";
            WndBase.AssignUISpriteAtlas(template, "Icon", achievementObj.rewardIcon, true);
        }

        // Special cards never show the complete icon, and the state below checks only the count,
        // so got has no effect on them.
        achievementObj.completeIcon.gameObject.SetActive(false);

        //完成 ==>顯示獎勵章
        if (achievementData.currCount >= achievementData.terminalCurrCount)
        {
            achievementObj.progressState.gameObject.SetActive(false);
            achievementObj.progress.gameObject.SetActive(false);
            achievementObj.rewardIcon.gameObject.SetActive(true);
        }
        //未完成 ==> 顯示進度 無獎勵章
        else
        {
            achievementObj.progressState.gameObject.SetActive(true);
            achievementObj.progress.gameObject.SetActive(true);
            achievementObj.rewardIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the callback for finishTransformSceneOut; the title always animates out, but only the
    /// scroll transition, started when a direction is set, calls back.
    /// </summary>
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        UIDraggableCamera draggableCamera = _AchievementScrollView.GetUIDraggableCamera();
        draggableCamera.Press(true);
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformOut();
        if (_changePageOffsetDirection != string.Empty)
        {
            MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut(_changePageOffsetDirection, finishTransformSceneOut);
        }
    }
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        // Same pattern as transformSceneOut, for the incoming transition; finishTransformSceneIn
        // runs the stored callback.
        _callBackFunc = cbFunc;

        MainBaseBehaviour.procMgr.MainTitleTransformIn();
        if (_changePageOffsetDirection != string.Empty)
        {
            MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn(_changePageOffsetDirection, finishTransformSceneIn);
        }
    }

    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            // The slot is cleared before the call because the callback may store the next one:
            // switchPage calls transformSceneIn, which sets afterSwitchPage, and clearing
            // afterwards would drop it.
            FuncPtr bak = _callBackFunc;
            _callBackFunc = null;
            bak();
        }
    }

    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            // Same hand-off as finishTransformSceneIn; during a page turn the callback here is
            // switchPage.
            FuncPtr bak = _callBackFunc;
            _callBackFunc = null;
            bak();
        }
    }
    public void LockInput()
    {
        // Locks only the scroll view; OnDragEvent also locks the proc manager separately.
        _AchievementScrollView.LockInput();
    }
    public void UnlockInput()
    {
        _AchievementScrollView.UnlockInput();
    }

    //=============================================================
    //名片欄位資訊
    class AchievementAmountWnd : WndBase
    {
        /// <summary>
        /// Height of the page-count background sprite, cached in V_Create and returned by
        /// pageHeight.
        /// </summary>
        private int backgroundheight;
        private UILabel _pageAmount;
        private UILabel _cardAmount;

        public AchievementAmountWnd(ProcBase proc)
            : base(proc)
        {
            _prefabName = "Achievement_Bottom_AmountPanel";
            _anchor = UIAnchor.Side.Bottom;
            _bUIRoot = false;
            _pixelPerfect = false;
        }
        public int pageHeight
        {
            get { return backgroundheight; }
        }
        protected override void V_Create()
        {
            _pageAmount = _panelGameObj.transform.Find("Label_PageAmount/Text").gameObject.GetComponent<UILabel>();
            _cardAmount = _panelGameObj.transform.Find("Label_CardAmount/Text").gameObject.GetComponent<UILabel>();
            backgroundheight = _panelGameObj.transform.Find("Label_PageAmount/PageAmount_Background").GetComponent<UISprite>().height;
        }
        public void setData(string pageAmountText, string cardAmountText)
        {
            // Both strings are built by setAchievementScrollView's owner through
            // setAmountPageData.
            _pageAmount.text = pageAmountText;
            _cardAmount.text = cardAmountText;
        }
    }

    //=============================================================
    //成就選單：'常駐和限時'按鈕
    public class ChooseObj
    {
        /// <summary>
        /// Holds child components of one chooser item; the children News, Background and Text must
        /// exist in the template, including Text under News.
        /// </summary>
        public GameObject gameObj;
        public GameObject newsObj;

        public UISprite background;

        public UILabel btnLabel;
        public UILabel newsLabel;

        public ChooseObj(GameObject _gameObj)
        {
            this.gameObj = _gameObj;
            this.newsObj = gameObj.transform.FindChild("News").gameObject;

            this.background = gameObj.transform.FindChild("Background").GetComponent<UISprite>();

            this.btnLabel = gameObj.transform.FindChild("Text").GetComponent<UILabel>();
            this.newsLabel = newsObj.transform.FindChild("Text").GetComponent<UILabel>();
        }
    }

    //=============================================================
    //物件：成就物件
    public class AchievementObj
    {
        /// <summary>
        /// Holds the child sprites and labels of one achievement card; the set...Info methods
        /// switch these on and off to show the card's state.
        /// </summary>
        public GameObject gameObj;

        public UISprite icon;
        public UISprite rewardIcon;
        public UISprite iconStar;//抽卡星等
        public UISprite iconText;//抽卡星等數字
        public UISprite completeIcon;//完成物件

        public UILabel eventName;
        public UILabel progressState;
        public UILabel progress;
        public UILabel rewardDescription;


        public AchievementObj(GameObject _gameObj)
        {
            this.gameObj = _gameObj;

            this.icon = gameObj.transform.FindChild("IconGrp/Icon").GetComponent<UISprite>();
            this.rewardIcon = gameObj.transform.FindChild("RewardIcon").GetComponent<UISprite>();
            this.iconStar = gameObj.transform.FindChild("IconGrp/Icon_Star").GetComponent<UISprite>();
            this.iconText = gameObj.transform.FindChild("IconGrp/Text_Star").GetComponent<UISprite>();
            this.completeIcon = gameObj.transform.FindChild("IconGrp/CompleteIcon").GetComponent<UISprite>();

            this.eventName = gameObj.transform.FindChild("EventText").GetComponent<UILabel>();
            this.progressState = gameObj.transform.FindChild("ProgressStateText").GetComponent<UILabel>();
            this.progress = gameObj.transform.FindChild("ProgressText").GetComponent<UILabel>();
            this.rewardDescription = gameObj.transform.FindChild("RewardDescriptionText").GetComponent<UILabel>();
        }
    }
}
