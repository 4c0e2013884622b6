/*
 * Drives the bottom navigation bar: it builds the "Main_Bottom" prefab, caches five tab buttons, a
 * separator bar and a collider mask, and fills the tab labels from DefConst.DefString. V_Create
 * fills every field, so it must run before the other methods. V_OnNguiWndEvent ignores clicks
 * while the proc manager locks input or an education step is active. Otherwise it plays a click
 * sound and either moves to the tab's proc through procMgr.switchToProc (the shop sends a network
 * request instead) or, when that proc is already current, returns it to its top-level view.
 */
using UnityEngine;
using System.Collections;
using static DefConst;
using EldaTor;

public class MainButtonWnd : WndBase
{
    #region instance
    #endregion

    #region compoments
    GameObject _mainBottomSeparateBar;
    GameObject _btnGrp;

    GameObject _colliderMask;

    GameObject _btn_11MainPageItem;
    GameObject _btn_12Main_Adventure_Item;
    GameObject _btn_13Main_Activity_Item;
    GameObject _btn_14Main_Shop_Item;
    GameObject _btn_15Main_System_Item;
    #endregion



    #region override

    /// <summary>
    /// The constructor only sets creation parameters; the child lookups happen later in V_Create,
    /// once _panelGameObj exists.
    /// </summary>
    public MainButtonWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "Main_Bottom";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
    }
    protected override void V_Create()
    {
        //Button of ETC
        _mainBottomSeparateBar = _panelGameObj.transform.FindChild("Separate_Bar").gameObject;
        _colliderMask = _panelGameObj.transform.FindChild("ColliderMask").gameObject;
        // The mask starts hidden; ShowColliderMask and HideColliderMask are the only other places
        // that change it.
        HideColliderMask();

        //All Button
        _btnGrp = _panelGameObj.transform.FindChild("BtnGrp").gameObject;

        // These child names must match the prefab exactly, because a missing child makes the
        // .gameObject access fail.
        _btn_11MainPageItem = _btnGrp.transform.FindChild("11Main_Page_Item").gameObject;
        _btn_12Main_Adventure_Item = _btnGrp.transform.FindChild("12Main_Adventure_Item").gameObject;
        _btn_13Main_Activity_Item = _btnGrp.transform.FindChild("13Main_Activity_Item").gameObject;
        _btn_14Main_Shop_Item = _btnGrp.transform.FindChild("14Main_Shop_Item").gameObject;
        _btn_15Main_System_Item = _btnGrp.transform.FindChild("15Main_System_Item").gameObject;

        _btn_11MainPageItem.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.MainPage;
        _btn_12Main_Adventure_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Adventure;

        _btn_13Main_Activity_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Activity;
        _btn_14Main_Shop_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Shop;
        _btn_15Main_System_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Other;
    }
    protected override void V_Destroy()
    {
        
    }
    protected override void V_postVisible(bool bVisible)
    {
        // The labels are assigned again on every visibility change, so they show whatever
        // DefConst.DefString holds at that moment, not only what it held at creation.
        _btn_11MainPageItem.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.MainPage;
        _btn_12Main_Adventure_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Adventure;

        _btn_13Main_Activity_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Activity;
        _btn_14Main_Shop_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Shop;
        _btn_15Main_System_Item.transform.FindChild("Text").GetComponent<UILabel>().text = DefConst.DefString.Other;

        // Only the five buttons follow bVisible; the separator bar and the collider mask keep
        // their current state.
        _btn_11MainPageItem.SetActive(bVisible);
        _btn_12Main_Adventure_Item.SetActive(bVisible);
        _btn_13Main_Activity_Item.SetActive(bVisible);
        _btn_14Main_Shop_Item.SetActive(bVisible);
        _btn_15Main_System_Item.SetActive(bVisible);
    }
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        //如果ProcMgr的IsLockInput, 表示有lock, 於是就不能按
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        // While the education manager reports an active step, every click on this bar is dropped
        // before the sound or any switch.
        if (PlayerData.instance.educationMgr.NowHasEducation)
            return false;

        // Only clicks that carry a source object are handled, and no branch returns true.
        if (e.eventType == NguiEventType.onClick && e.fromGameObj != null)
        {
            //Playing Sound
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            if (e.fromGameObj == _btn_11MainPageItem)
            {
                // Pressing the home tab while MainPage is already current does nothing.
                if ( MainBaseBehaviour.procMgr.curProcID != eProcID.MainPage) 
                    SwitchToMainPage();   
            }
            else if (e.fromGameObj == _btn_12Main_Adventure_Item)
            {
                // When Map is current, it is cast to ProcSelectZone_DCat. At the zone list the
                // click is ignored; from a subzone list it goes back through switchToZone(1).
                if (MainBaseBehaviour.procMgr.curProc.procID != eProcID.Map)
                    SwitchToAdventure();
                else
                {
                    ProcSelectZone_DCat thisProc;
                    thisProc = (ProcSelectZone_DCat)MainBaseBehaviour.procMgr.getCurProc(); 
                    if (thisProc.getListType() == WndZone.ListType.ZONE)
                        return false;
                    else if (thisProc.getListType() == WndZone.ListType.SUBZONE)
                        thisProc.switchToZone(1);
                }
            }
            else if (e.fromGameObj == _btn_13Main_Activity_Item)
            {   
                // If CheckRelad reports that activity data must be reloaded, only an update
                // request is sent and no proc switch happens here.
                if (Main.Instance.activityDataMgr.CheckRelad())
                {
                    NetRequest.instance.requestUpdateActivity();
                }
                else if (MainBaseBehaviour.procMgr.curProc.procID != eProcID.Activity)
                    SwitchToActivity();
                else
                {
                    ProcSelectActivity_DCat thisProc;
                    thisProc = (ProcSelectActivity_DCat)MainBaseBehaviour.procMgr.getCurProc(); 
                    // Any list type other than ZONE sends the activity proc back with
                    // switchToZone(1).
                    if (thisProc.getListType() == WndActivity.ListType.ZONE)
                        return false;
                    else
                        thisProc.switchToZone(1);
                }
            }
            else if (e.fromGameObj == _btn_14Main_Shop_Item)
            {
                // Leaving another proc for the shop only sends a store request. Inside the shop,
                // the click returns to the function window unless that window is already showing.
                if( MainBaseBehaviour.procMgr.curProcID != eProcID.Shop) 
                    SwitchToShop();
                else
                {
                    ProcShop thisProc;
                    thisProc = (ProcShop)MainBaseBehaviour.procMgr.getCurProc();
                    if (thisProc.now_WindowType == ProcShop.WindowOpenType.SHOP_FUNCTION_WINDOW)
                        return false;
                    else
                        thisProc.SwitchToFunctionWindow();
                }
            }
            else if (e.fromGameObj == _btn_15Main_System_Item)
            {
                // The same pattern applies to Config: switch when elsewhere, otherwise return to
                // the CHOOSE window unless it is already shown.
                if( MainBaseBehaviour.procMgr.curProcID != eProcID.Config) 
                    SwitchToConfig();
                else
                {
                    ProcConfig thisProc;
                    thisProc = (ProcConfig)MainBaseBehaviour.procMgr.getCurProc();
                    if (thisProc._now_WindowType == ProcConfig.WindowType.CHOOSE)
                        return false;
                    else
                        thisProc.switchToChooseWindow();
                }
            }
        }
        // The result is false on every path, whether or not a button handled the click.
        return false;
    }

    #endregion

    #region private function
    void SwitchToMainPage()
    {
        // MainPage is opened with an empty data list.
        ArrayList dataList = new ArrayList();
        MainBaseBehaviour.procMgr.switchToProc(eProcID.MainPage, dataList);
    }
    void SwitchToAdventure()
    {
        ArrayList dataList = null;
        
        dataList = new ArrayList();
        // Map receives exactly one entry, ZONE_OPEN_TYPE_ZONE_LIST, which is passed to
        // switchToProc in the data list.
        dataList.Add(DefConst.ZoneOpenType.ZONE_OPEN_TYPE_ZONE_LIST);

        MainBaseBehaviour.procMgr.switchToProc(eProcID.Map, dataList);
    }
    public void SwitchToActivity()
    {
        ArrayList dataList = null;
        
        dataList = new ArrayList();
        // Activity is opened with a single int 1. This method is public, so other code can open
        // the activity proc the same way.
        dataList.Add(1);
        
        MainBaseBehaviour.procMgr.switchToProc(eProcID.Activity, dataList);
    }
    void SwitchToShop()
    {
        // No proc switch happens here; only the store-info request is sent.
        NetRequest.instance.requestLoadStoreInfo();
    }
    void SwitchToConfig()
    {
        ArrayList dataList = new ArrayList();

        MainBaseBehaviour.procMgr.switchToProc(eProcID.Config, dataList);

    }
    #endregion

    //Public function
    public void ShowColliderMask()
    {
        // This toggles only the mask object; nothing else in this window reads its state.
        _colliderMask.SetActive(true);
    }
    public void HideColliderMask()
    {
        _colliderMask.SetActive(false);
    }
    public GameObject getBottonSeparateBar()
    {
        // This is null until V_Create has run.
        return _mainBottomSeparateBar;
    }
    public void SetEducationButton(string name)
    {
        switch (name)
        {
            // Only this exact string is matched, and any other name falls to default and does
            // nothing. The shop button is handed to NeedToTouch together with the manager's
            // current CheckNeedEducation value.
            case "_btn_14Main_Shop_Item":
                PlayerData.instance.educationMgr.NeedToTouch(_btn_14Main_Shop_Item, PlayerData.instance.educationMgr.CheckNeedEducation);
                break;
            default:
                break;
        }
    }
}
