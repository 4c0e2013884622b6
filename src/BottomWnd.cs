using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// Bottom bar of the card check list: the picked count, the exp or success rate and the gold the
/// picks give or cost, an unselect-all button and the OK button that confirms the picks.
/// </summary>
public class BottomWnd : WndBase
{
    private ProcCheckList _parentProc;

    private GameObject _okBtn;
    private GameObject _clearBtn;

    private UILabel _selectLabel;
    private GameObject _xpObj;
    private UILabel _xpLabel;
    private GameObject _coinObj;
    private UILabel _coinLabel;
    private UISprite _coinSprite;

    private CheckListOpenType _openType;
    private int _selectNum;
    private int _selectMax;
    private float _xpNum;
    private int _coinNum;

    /// <summary>
    /// The normal colour of the gold text, a pale yellow-green; it turns red when the cost is more
    /// than the player's gold.
    /// </summary>
    private Color COLOR_COIN = new Color(0.9843137f, 1f, 0.8392157f, 1f);

    public BottomWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CheckList_Bottom";
        _anchor = UIAnchor.Side.Bottom;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcCheckList;
    }

    protected override void V_Create()
    {
        _okBtn = _panelGameObj.transform.Find("Btn_OK").gameObject;
        _clearBtn = _panelGameObj.transform.Find("Btn_Clear").gameObject;

        _selectLabel = _panelGameObj.transform.Find("DataInfo/Text_Select").GetComponent<UILabel>();
        _xpObj = _panelGameObj.transform.Find("DataInfo/Xp").gameObject;
        _xpLabel = _xpObj.transform.Find("Text_XpNum").GetComponent<UILabel>();
        _coinObj = _panelGameObj.transform.Find("DataInfo/Coin").gameObject;
        _coinLabel = _coinObj.transform.Find("Text_CoinNum").GetComponent<UILabel>();
        _coinSprite = _coinObj.transform.Find("Sprite_Coin").GetComponent<UISprite>();

        _okBtn.transform.Find("Label").GetComponent<UILabel>().text = DefString.Confirm;
        _clearBtn.transform.Find("Label").GetComponent<UILabel>().text = DefString.UnSelectAll;

        AssignUISpriteAtlas("iat101", "Icon", _coinSprite, true);
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        if (e.eventType == NguiEventType.onClick && e.fromGameObj != null)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            if (e.fromGameObj == _okBtn)
            {
                _parentProc.onClickOk();
            }
            else if (e.fromGameObj == _clearBtn)
            {
                _parentProc.onClickClearSelect();
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the values; setPage shows them.
    /// </summary>
    public void RefreshUIData(CheckListOpenType openType, int selectNum, int selectMax, float xpNum, int coinNum)
    {
        _openType = openType;
        _selectNum = selectNum;
        _selectMax = selectMax;
        _xpNum = xpNum;
        _coinNum = coinNum;
    }

    public void setPage()
    {
        _selectLabel.text = DefString.Selected + " " + _selectNum.ToString() + "/" + _selectMax.ToString();

        // Material picks for a level-up show the exp they give, picks for a skill upgrade the
        // success rate in percent; the other modes show no second value.
        switch (_openType)
        {
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
                _xpObj.SetActive(true);
                _xpLabel.text = DefString.XP + " +" + ((int)_xpNum).ToString();
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
                _xpObj.SetActive(true);
                _xpLabel.text = DefString.SuccessRate + " " + _xpNum.ToString("0.00") + "%";
                break;
            default:
                _xpObj.SetActive(false);
                break;
        }

        // Selling shows the gold the picks give; the upgrade modes show the gold they cost, in red
        // when it is more than the player has.
        switch (_openType)
        {
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
                _coinObj.SetActive(true);
                _coinLabel.color = COLOR_COIN;
                _coinLabel.text = DefString.SalePrice + _coinNum.ToString();
                break;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
                _coinObj.SetActive(true);
                _coinLabel.color = (PlayerData.instance.gold - _coinNum < 0) ? Color.red : COLOR_COIN;
                _coinLabel.text = _coinNum.ToString();
                break;
            default:
                _coinObj.SetActive(false);
                break;
        }
    }

    public void SetEducationButton(string name)
    {
        switch (name)
        {
            case "btnOK":
            case "ok_Upgrade":
            case "ok_Evolve":
                PlayerData.instance.educationMgr.NeedToTouch(_okBtn, _parentProc.onClickOk);
                break;
            default:
                break;
        }
    }
}
