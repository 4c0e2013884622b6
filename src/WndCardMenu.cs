/*
 * Shows a top-anchored, scrollable menu of card actions built from the parent ProcCardMenu's
 * _cardMenuList and forwards item clicks to the parent by each item's key. setConfigScrollView
 * must run first, since it fetches the scroll view that setPage, visibility changes and input
 * locking all use. setPage rebuilds the items by cloning a hidden template. Scene transitions
 * store a one-shot callback that fires when the title animation ends, and entering also runs the
 * education check. SetEducationButton points the tutorial at a menu item by key.
 */
using UnityEngine;
using EldaTor;
using System.Collections.Generic;

public class WndCardMenu : WndBase
{
    /// <summary>
    /// Wraps one cloned menu item and its "Text" label; a new wrapper is built each time an item is
    /// filled and is not kept.
    /// </summary>
    public class CardMenuItem
    {
        public GameObject gameObj;
        public UILabel _nameText;
        public CardMenuItem(GameObject _gameObj)
        {
            gameObj = _gameObj;
            _nameText = gameObj.transform.Find("Text").GetComponent<UILabel>();
        }
    }
    public delegate void FuncPtr();
    /// <summary>
    /// Holds one pending callback; starting another transition before it fires replaces it.
    /// </summary>
    FuncPtr _callBackFunc = null;

    ProcCardMenu _parentProc;
    GameObject _cardMenuItem;

    public WndCardMenu(ProcBase proc) : base(proc)
    {
        _anchor = UIAnchor.Side.Top;
        _prefabName = "CardMenu_Top";
        _parentProc = _proc as ProcCardMenu;
    }

    protected override void V_Create()
    {
        _cardMenuItem = _panelGameObj.transform.FindChild("CardMenu_Choose").gameObject;
        // The template stays hidden; its clones are activated in setCardMenuItemInfo.
        _cardMenuItem.SetActive(false);
    }

    protected override void V_Destroy()
    {

    }

    protected override void V_postVisible(bool bVisible)
    {
        _CardMenuScrollView.visible = bVisible;
    }

    /// <summary>
    /// Menu clicks arrive through the scroll view's OnClickEvent hook rather than here, so this
    /// handler never consumes an event.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        return false;
    }

    private void OnClickEvent(GameObject fromGameObj)
    {
        // Clicked objects without a KeyDataScript are ignored.
        KeyDataScript keydata = fromGameObj.GetComponent<KeyDataScript>();
        if (keydata == null)
            return;
        _parentProc.OnClickGmaeObject(keydata.key);
    }

    public void setConfigScrollView()
    {
        MainBaseBehaviour.procMgr.InitScrollView();
        // Must run before setPage, V_postVisible, LockInput or UnlockInput, which all use this
        // scroll view.
        _CardMenuScrollView = MainBaseBehaviour.procMgr.GetScrollViewUI(30);
        _CardMenuScrollView.visible = true;
        MainBaseBehaviour.procMgr.ScrollViewOnClickEvent(OnClickEvent);
    }

    protected override void V_Create_End()
    {
    }

    bool draggableItemAmountFlag;

    public void setPage()
    {
        MainBaseBehaviour.procMgr.MoveScrollViewCameraToTop();
        _CardMenuScrollView.DestroyItem();

        // Only the first added item's Background height sets the drag amount, on the assumption
        // that all rows share that height.
        draggableItemAmountFlag = true;
        for (int i = 0; i < _parentProc._cardMenuList.Count; i++)
        {
            // Keys are expected to run from 0 to Count-1. The first missing key ends the method
            // and also skips the reposition below; e.g. keys 0, 1, 3 add items 0 and 1, then stop
            // at 2.
            if (!_parentProc._cardMenuList.ContainsKey(i))
                return;

            GameObject _itemObj = _CardMenuScrollView.addItemWithKey(_cardMenuItem, i, false);
            if (draggableItemAmountFlag)
            {
                draggableItemAmountFlag = false;
                if (_itemObj != null)
                {
                    float hight = _itemObj.transform.FindChild("Background").GetComponent<UISprite>().height;
                    MainBaseBehaviour.procMgr.SetScrolLViewDragAmount(hight);
                }
            }
            if (_itemObj != null)
            {
                setCardMenuItemInfo(_itemObj,i);
            }
            else
            {
                Debug.LogError("找不到列表上的'選單物件(CardMenuItem)'");
            }
        }

        // Forces the view visible for reposition and then restores its previous visibility.
        bool now_visible = _CardMenuScrollView.visible;
        _CardMenuScrollView.visible = true;
        _CardMenuScrollView.reposition();
        _CardMenuScrollView.visible = now_visible;
    }

    private void setCardMenuItemInfo(GameObject gameObj, int index)
    {
        gameObj.SetActive(true);
        CardMenuItem cardMenuItem = new CardMenuItem(gameObj);
        cardMenuItem._nameText.text = _parentProc._cardMenuList[index].name;
    }

    public void transformSceneOut(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformOut(finishTransformSceneOut);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneOut("Right", null);
    }

    public void transformSceneIn(FuncPtr cbFunc = null)
    {
        _callBackFunc = cbFunc;
        MainBaseBehaviour.procMgr.MainTitleTransformIn(finishTransformSceneIn);
        MainBaseBehaviour.procMgr.ScrollViewTransformSceneIn("Left", null);
    }

    private void finishTransformSceneIn()
    {
        if (_callBackFunc != null)
        {
            // The callback is cleared before it is invoked, so a callback that starts another
            // transition keeps its new callback instead of having it wiped.
            FuncPtr temp = _callBackFunc;
            _callBackFunc = null;
            temp();
        }

        // The education check runs after every scene-in, whether or not a callback was set.
        PlayerData.instance.educationMgr.CheckNeedEducation();
    }

    private void finishTransformSceneOut()
    {
        if (_callBackFunc != null) 
        {
            FuncPtr temp = _callBackFunc;
            _callBackFunc = null;
            temp();
        }
    }

    public void LockInput()
    {
        _CardMenuScrollView.LockInput();
    }

    public void UnlockInput()
    {
        _CardMenuScrollView.UnlockInput();
    }

    DCatScrollViewUI _CardMenuScrollView;

    public void SetEducationButton(string name)
    {
        switch (name)
        {
            // Items are fetched by the string form of the integer keys given in setPage, so "1" is
            // the second entry of _cardMenuList.
            case "Btn_Team": PlayerData.instance.educationMgr.NeedToTouch(_CardMenuScrollView.getItem("1"), _parentProc.SwitchToTeam); break;
            case "Btn_LVUP": PlayerData.instance.educationMgr.NeedToTouch(_CardMenuScrollView.getItem("2"), _parentProc.SwitchToLVUP); break;
            case "Btn_Evolve": PlayerData.instance.educationMgr.NeedToTouch(_CardMenuScrollView.getItem("3"), _parentProc.SwitchToEvolve); break;
            default: break;
        }
    }

	private static Dictionary<string, int> ip;
}
