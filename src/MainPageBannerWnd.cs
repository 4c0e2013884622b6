using System.Collections.Generic;
using UnityEngine;
using EldaTor;

/// <summary>
/// Banner strip of the main page: the banners of PlayerData.bannerDataManager, one at a time,
/// turning to the next every few seconds while shown. A tap follows the banner's link.
/// </summary>
public class MainPageBannerWnd : WndBase
{
    /// <summary>
    /// Seconds each banner stays before the next one is shown.
    /// </summary>
    private const float BANNER_CHANGE_TIME = 5f;

    private ProcMainPage _parentProc;

    private GameObject _bannerBtn;
    private UISprite _bannerPicture;
    private UILabel _pageLabel;

    private List<BannerData> _bannerList = new List<BannerData>();
    private int _nowIndex = 0;

    /// <summary>
    /// Suffix of the turning tick's key; raised after each unregister so the next show registers
    /// under a new name.
    /// </summary>
    private int tickCount = 0;

    public MainPageBannerWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "MainPage_Top_Banner";
        _anchor = UIAnchor.Side.Top;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcMainPage;
    }

    protected override void V_Create()
    {
        _bannerBtn = _panelGameObj.transform.FindChild("Banner").gameObject;
        _bannerPicture = _bannerBtn.transform.FindChild("Picture").GetComponent<UISprite>();
        _pageLabel = _panelGameObj.transform.FindChild("Label_Page/Text").GetComponent<UILabel>();
    }

    protected override void V_Destroy()
    {
        StopTick();
    }

    /// <summary>
    /// The banners turn only while the window is shown and there is more than one.
    /// </summary>
    protected override void V_postVisible(bool bVisible)
    {
        if (bVisible && _bannerList.Count > 1)
        {
            if (!Main.Instance.IkContain(DefConst.MAINPAGE_BANNER_TIME + tickCount.ToString()))
            {
                Main.Instance.IkRegInvoke(new NetLibBehaviour.RegInvokeData(DefConst.MAINPAGE_BANNER_TIME + tickCount.ToString(), BANNER_CHANGE_TIME, Banner_Tick));
            }
        }
        else
        {
            StopTick();
        }
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        if (PlayerData.instance.educationMgr.NowHasEducation)
            return false;

        if (e.eventType == NguiEventType.onClick && e.fromGameObj == _bannerBtn && _bannerList.Count > 0)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
            _parentProc.OnClickBannerLink(_bannerList[_nowIndex].link);
        }
        return false;
    }

    /// <summary>
    /// Takes the banner list again, in id order, and shows the first banner; with no banner the
    /// strip is hidden.
    /// </summary>
    public void setBannerData()
    {
        _bannerList = PlayerData.instance.bannerDataManager.getBannerList();
        _bannerList.Sort((x, y) => System.Convert.ToInt32(x.id).CompareTo(System.Convert.ToInt32(y.id)));

        _bannerBtn.SetActive(_bannerList.Count > 0);
        _pageLabel.gameObject.SetActive(_bannerList.Count > 1);
        ShowBanner(0);
        // Restarts the turning tick for the new list.
        V_postVisible(visible);
    }

    private void ShowBanner(int index)
    {
        if (_bannerList.Count == 0)
            return;

        _nowIndex = index;
        // The picture is named after the file of the banner's picture address, without folders
        // and extension: ".../pic06.jpg" shows "pic06".
        string fileName = _bannerList[_nowIndex].filename;
        fileName = fileName.Substring(fileName.LastIndexOf('/') + 1);
        if (fileName.LastIndexOf('.') > 0)
            fileName = fileName.Substring(0, fileName.LastIndexOf('.'));
        AssignUISpriteAtlas(fileName, "Banner", _bannerPicture, true);

        _pageLabel.text = (_nowIndex + 1).ToString() + "/" + _bannerList.Count.ToString();
    }

    private void Banner_Tick(object args)
    {
        if (_bannerList.Count == 0)
            return;

        ShowBanner((_nowIndex + 1) % _bannerList.Count);
    }

    private void StopTick()
    {
        if (Main.Instance.IkContain(DefConst.MAINPAGE_BANNER_TIME + tickCount.ToString()))
        {
            Main.Instance.IkUnRegInvoke(DefConst.MAINPAGE_BANNER_TIME + tickCount.ToString());
            tickCount++;
        }
    }
}
