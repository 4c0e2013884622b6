using UnityEngine;
using EldaTor;

/// <summary>
/// The daily draw on the main page: nine face-down lots over a dimmed screen and, above them, the
/// nine rewards of today's table with the big one marked. Picking a lot sends its slot (0 to 8);
/// the reward that comes back is shown on the picked lot.
/// </summary>
public class DrawLotsWnd : WndBase
{
    private const int LOTS_AMOUNT = 9;

    private ProcMainPage _parentProc;

    private GameObject _bg_bk;
    private GameObject _closeBtn;
    private UILabel _titleLabel;

    private GameObject[] _lots = new GameObject[LOTS_AMOUNT];
    private GameObject[] _prizes = new GameObject[LOTS_AMOUNT];

    /// <summary>
    /// The lot picked and waiting for its reward, or -1; further picks are ignored until the
    /// window is shown again.
    /// </summary>
    private int _selectSlot = -1;

    public DrawLotsWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "MainPage_Center_DrawLots";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcMainPage;
    }

    protected override void V_Create()
    {
        _bg_bk = _panelGameObj.transform.FindChild("bg_bk").gameObject;
        _closeBtn = _panelGameObj.transform.FindChild("CloseBtn").gameObject;
        _titleLabel = _panelGameObj.transform.FindChild("Title/Text").GetComponent<UILabel>();

        for (int i = 0; i < LOTS_AMOUNT; i++)
        {
            _lots[i] = _panelGameObj.transform.FindChild("LotsGrp/Lots" + i).gameObject;
            _prizes[i] = _panelGameObj.transform.FindChild("PrizeGrp/Prize" + i).gameObject;
        }

        _closeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefConst.DefString.Close;

        // Created hidden; ShowDrawLots opens it.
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
        if (e.eventType == NguiEventType.onClick && e.fromGameObj != null)
        {
            if (e.fromGameObj == _closeBtn)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                HideDrawLots();
                return false;
            }

            for (int i = 0; i < LOTS_AMOUNT; i++)
            {
                if (e.fromGameObj == _lots[i] && _selectSlot < 0)
                {
                    AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
                    _selectSlot = i;
                    _parentProc.OnSelectLots(i);
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Opens the draw with every lot face down and today's reward table. It can be closed before
    /// a pick (also after a failed one); it opens again with the main page while the draw is due.
    /// </summary>
    public void ShowDrawLots()
    {
        _selectSlot = -1;
        _titleLabel.text = DefConst.DefString.DrawAnyOneLots;

        for (int i = 0; i < LOTS_AMOUNT; i++)
        {
            _lots[i].transform.FindChild("Cover").gameObject.SetActive(true);
            _lots[i].transform.FindChild("Reward").gameObject.SetActive(false);

            // Each reward entry is { type, item id, count, minutes }.
            int[] rewardData = PlayerData.instance.drawLostsRewardData[i];
            Item item = (rewardData != null && rewardData[1] != 0) ? ItemManager.CreateItem((uint)rewardData[1], (uint)rewardData[2]) : null;
            setRewardInfo(_prizes[i], item, i == PlayerData.instance.drawLostsBigRewardIndex);
        }

        if (!_panelGameObj.activeSelf)
        {
            MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_bg_bk, 0.5f, true);
            _panelGameObj.SetActive(true);
        }
    }

    /// <summary>
    /// Turns the picked lot over to show the reward got.
    /// </summary>
    public void ShowReward(Item item, bool isBigReward)
    {
        if (_selectSlot < 0)
            return;

        GameObject lots = _lots[_selectSlot];
        lots.transform.FindChild("Cover").gameObject.SetActive(false);
        GameObject reward = lots.transform.FindChild("Reward").gameObject;
        reward.SetActive(true);
        setRewardInfo(reward, item, isBigReward);
    }

    public void HideDrawLots()
    {
        if (!_panelGameObj.activeSelf)
            return;

        MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
        _panelGameObj.SetActive(false);
    }

    private void setRewardInfo(GameObject rewardObj, Item item, bool isBigReward)
    {
        UISprite icon = rewardObj.transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel amount = rewardObj.transform.FindChild("Amount").GetComponent<UILabel>();

        if (item != null)
        {
            icon.enabled = true;
            item.GetSprite(icon);
            amount.text = "x" + item.amount.ToString();
        }
        else
        {
            icon.enabled = false;
            amount.text = string.Empty;
        }
        rewardObj.transform.FindChild("BigReward").gameObject.SetActive(isBigReward);
    }
}
