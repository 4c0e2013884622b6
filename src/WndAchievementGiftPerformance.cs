using UnityEngine;
using EldaTor;

/// <summary>
/// Reward popup of the achievement screen: a gift that opens over a dimmed screen with the
/// congratulation and the item got; a tap on the confirm button or the backdrop closes it.
/// </summary>
public class WndAchievementGiftPerformance : WndBase
{
    private GameObject _bg_bk;
    private GameObject _gift;
    private GameObject _confirmBtn;
    private UILabel _contentLabel;
    private UILabel _itemLabel;

    public WndAchievementGiftPerformance(ProcBase proc) : base(proc)
    {
        _prefabName = "Achievement_Center_Performance";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
    }

    protected override void V_Create()
    {
        _bg_bk = _panelGameObj.transform.Find("bg_bk").gameObject;
        _gift = _panelGameObj.transform.Find("gift").gameObject;
        _confirmBtn = _panelGameObj.transform.Find("ConfirmBtn").gameObject;
        _contentLabel = _panelGameObj.transform.Find("Label_Content/Text").GetComponent<UILabel>();
        _itemLabel = _panelGameObj.transform.Find("Label_Item/Text").GetComponent<UILabel>();

        _confirmBtn.transform.Find("Label").GetComponent<UILabel>().text = DefConst.DefString.Confirm;

        // Created hidden; ShowPerformance opens it.
        _panelGameObj.SetActive(false);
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
            if (e.fromGameObj == _confirmBtn || e.fromGameObj == _bg_bk)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                HidePerformance();
            }
        }
        return false;
    }

    public void SettingPerformanceData(string content, string item)
    {
        _contentLabel.text = content;
        _itemLabel.text = item;
    }

    /// <summary>
    /// The gift's tweens are played from their start each time the popup opens.
    /// </summary>
    public void ShowPerformance()
    {
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_bg_bk, 0.5f, true);
        _panelGameObj.SetActive(true);

        foreach (UITweener tween_ in _gift.GetComponentsInChildren<UITweener>(true))
        {
            tween_.Reset();
            tween_.Play(true);
        }
    }

    private void HidePerformance()
    {
        MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
        _panelGameObj.SetActive(false);
    }
}
