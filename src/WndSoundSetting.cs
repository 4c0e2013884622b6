/*
 * Builds the sound settings page inside the shared main scroll view and title bar.
 * setConfigScrollView must run first, since it alone assigns _SoundScrollView, which setPage,
 * V_postVisible, LockInput and UnlockInput use. setPage clones the hidden template item twice and
 * fills the copies from the parent proc's SoundList. Item clicks are passed to the parent with the
 * item's key, and the scene transitions run a stored callback once.
 */
using UnityEngine;
using EldaTor;

public class WndSoundSetting : WndBase  {

    public delegate void FuncPtr();
    FuncPtr _callBackFunc;

    ProcSoundSetting _parentProc;

    public class SoundItem
    {
        public GameObject gameObj;
        public UISprite _background;   
        public UISprite _icon;
        public UILabel _nameText;
        public UILabel _flagText;
        public UISprite _flagIcon;
        public SoundItem(GameObject _gameObj)
        {
            gameObj = _gameObj;
            _background = gameObj.transform.FindChild("Sound_Background").GetComponent<UISprite>();
            _icon = gameObj.transform.FindChild("Sound_Icon/Icon").GetComponent<UISprite>();
            _nameText = gameObj.transform.FindChild("Sound_NameText").GetComponent<UILabel>();
            _flagText = gameObj.transform.FindChild("Sound_FlagText").GetComponent<UILabel>();
            _flagIcon = gameObj.transform.FindChild("Sound_FlagBack").GetComponent<UISprite>();
        }
    }

    // UI
    GameObject _soundItem;

    /// <summary>
    /// Lets setPage set the drag amount only from the first cloned item.
    /// </summary>
    bool draggableItemAmountFlag = false;

    DCatScrollViewUI _SoundScrollView;

    public WndSoundSetting(ProcBase proc) : base(proc)
    {
        _anchor = UIAnchor.Side.Top;
        _prefabName = "Sound_Top";

        _parentProc = _proc as ProcSoundSetting;
    }
    protected override void V_Create()
    {
        _soundItem = _panelGameObj.transform.Find("Sound_Item_").gameObject;
        // The template stays hidden; only the copies made in setPage are shown.
        _soundItem.SetActive(false);
    }
    protected override void V_Destroy()
    {
    }
    protected override void V_postVisible(bool bVisible)
    {
        _SoundScrollView.visible = bVisible;
    }
    /// <summary>
    /// Every event returns false whether or not input is locked; item clicks arrive through
    /// OnClickEvent instead.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput() == true)
            return false;

        return false;
    }

    /// <summary>
    /// Registered with the scroll view; clicked objects without a KeyDataScript are ignored.
    /// </summary>
    void OnClickEvent(GameObject fromGameObj)
    {
        KeyDataScript data = fromGameObj.GetComponent<KeyDataScript>();
        if (data != null)
        {
            _parentProc.onSelectFunctionItem(data.key);
        }
    }
    public void setConfigScrollView()
    {
        MainBaseBehaviour.procMgr.InitScrollView();
        _SoundScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI(30);
        _SoundScrollView.visible = true;
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);
    }
    protected override void V_Create_End()
    {
    }


    public void setPage()
    {
        setTitleBar();
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
        _SoundScrollView.DestroyItem();

        int index = 0;
        draggableItemAmountFlag = true;

        // Runs for index 1 and then 2, so it reads SoundList[1] and SoundList[2].
        do
        {
            index++;

            // 複製一份選單物件(SoundItem)
            GameObject gameObj = _SoundScrollView.addItemWithKey(_soundItem, index);

            // 第一次複製完選單物件(SoundItem)後判斷.
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;

                // 如果該選單物件(SoundItem)存在.
                if (gameObj != null)
                {
                    // 計算SetPage後所有內容最上跟最下的方框是否大於ScrollView的拖曳大小(_dragAmount),
                    // 若小於代表不需要有拖曳功能(DragScrollView, UIDraggablePanel),
                    // 否則需要有拖曳功能
                    float containerHeight = gameObj.transform.FindChild("Sound_Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(containerHeight);
                }
            }

            //設置選單物件(SoundItem)資訊
            if (gameObj != null)
            {
                setSoundItemInfo(gameObj, index);
            }
            else
            {
                Debug.LogError("找不到列表上的'選單物件(SoundItem)'");
            }

        } while (index < 2);

        //SetPage後記得呼叫 reposition();，讓物件的位置重新分布
        bool flag = _SoundScrollView.visible;
        // Forces the view visible for the reposition call, then restores its earlier visibility.
        _SoundScrollView.visible = true;
        _SoundScrollView.reposition();
        _SoundScrollView.visible = flag;
    }
    void setSoundItemInfo(GameObject gameObj, int index)
    {
        gameObj.SetActive(true);
        SoundItem SoundPage = new SoundItem(gameObj);

        SoundPage._nameText.text = _parentProc.SoundList[index].name;
        SoundPage._flagText.text = _parentProc.SoundList[index].flag;
        SoundPage._icon.spriteName = _parentProc.SoundList[index].icon;
        // Green when the flag text matches the parent's switchON string, red for anything else.
        if (SoundPage._flagText.text == _parentProc.switchON)
        {
            SoundPage._flagIcon.spriteName = "btnGreen";
        }
        else
        {
            SoundPage._flagIcon.spriteName = "btnRed";
        }
    }
    void setTitleBar()
    {
        string title = DesignTableMgr.Instance.GetOthersStrData(247u).stringName;
        MainBaseBehaviour.procMgr.ShowMainTitleBarByType(title,
        DefConst.TitleBtnType.RETURN, DefConst.TitleBtnType.NONE,
        _parentProc.onSelectBackBtn, null);
    }
    void getConfigIconAtlas(string iconName, UISprite sprite)
    {
        WndBase.AssignUISpriteAtlas(iconName, "Icon", sprite);
    }
    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        // The callback waits only for the title bar; the scroll view slides right without one.
        MainBaseBehaviour.procMgr.MainTitleTransformOut(finishTransformSceneOut);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut("Right", null);
    }
    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformIn(finishTransformSceneIn);
        // As with leaving, only the title bar's finish triggers the callback.
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn("Left", null);
    }
    void finishTransformSceneIn()
    {
        // The callback is cleared before it is invoked, so it runs once even if it starts another
        // transition.
        if (_callBackFunc != null)
        {
            FuncPtr cbFunc = _callBackFunc;
            _callBackFunc = null;
            cbFunc();
        }
    }
    void finishTransformSceneOut()
    {
        if (_callBackFunc != null)
        {
            FuncPtr cbFunc = _callBackFunc;
            _callBackFunc = null;
            cbFunc();
        }
    }

    /*
     * ScrollView 外部解鎖與鎖住function
     */
    //上鎖
    public void LockInput() {
        _SoundScrollView.LockInput();
    }
    //解鎖
    public void UnlockInput() {
        _SoundScrollView.UnlockInput();
    }
}
