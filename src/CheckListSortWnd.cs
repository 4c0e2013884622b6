/*
 * Lets the player pick the sort order of the card check list. initSetting must run first with the
 * open type, because the open type picks the PlayerPrefs key that both reading and saving use.
 * ShowCardSort then marks the saved choice. A sort button saves its choice at once, but only
 * confirm or reset makes ProcCheckList re-sort through SetCardSort, and both close the popup and
 * its full-screen cover. Every save also rewrites the checklist show-type key, which all open
 * types share.
 */
using UnityEngine;
using EldaTor;
using static DefConst;

/// <summary>
/// Sort popup of the card check list. sortType is a PCManager.CardListOrderType value; each open
/// type keeps its own choice in PlayerPrefs. "_sort/checklist" records which number the list items
/// show: 1 health, 2 attack, 0 the level.
/// </summary>
public class CheckListSortWnd : WndBase
{
    /// <summary>
    /// Comes from an as cast, so it is null when the window is built for a proc that is not a
    /// ProcCheckList.
    /// </summary>
    private ProcCheckList _parentProc;
    private GameObject _confirmBtn;
    private GameObject _defaultBtn;
    private GameObject _sortGrp;
    private GameObject _backgroundObj;

    /// <summary>
    /// Indexed as PCManager.CardListOrderType: rarity, level, health, attack, time. Index 0 is the
    /// default sort.
    /// </summary>
    private GameObject[] _arrSortBoxBtn = new GameObject[5];
    /// <summary>
    /// Check mark of each sort button, in the same order. An alpha of 1 marks the current choice,
    /// and SetSort reads that alpha to ignore a repeated click.
    /// </summary>
    private UISprite[] _arrSortCheckSprite = new UISprite[5];

    private UILabel _sortLabel;

    /// <summary>
    /// Set only by initSetting; GetSortKey switches on it.
    /// </summary>
    private CheckListOpenType _openType;

    /// <summary>
    /// Both the index of the checked button and the number saved under the sort key.
    /// </summary>
    public int sortType { get; set; }

    public CheckListSortWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "CheckList_Center_Sort";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcCheckList;
    }

    protected override void V_Create()
    {
        // The child names must match the prefab: FindChild returns null for a missing child, and
        // reading .gameObject then throws.
        _confirmBtn = _panelGameObj.transform.FindChild("ConfirmBtn").gameObject;
        _defaultBtn = _panelGameObj.transform.FindChild("DefaultBtn").gameObject;
        _sortGrp = _panelGameObj.transform.FindChild("SortGrp").gameObject;
        // This order fixes each button's index, so it has to follow CardListOrderType for
        // SaveShowType and the saved numbers to agree.
        _arrSortBoxBtn[0] = _sortGrp.transform.FindChild("Rarely").gameObject;
        _arrSortBoxBtn[1] = _sortGrp.transform.FindChild("Level").gameObject;
        _arrSortBoxBtn[2] = _sortGrp.transform.FindChild("HP").gameObject;
        _arrSortBoxBtn[3] = _sortGrp.transform.FindChild("Attack").gameObject;
        _arrSortBoxBtn[4] = _sortGrp.transform.FindChild("Time").gameObject;

        _arrSortBoxBtn[0].GetComponentInChildren<UILabel>().text = DefString.Rare;
        _arrSortBoxBtn[1].GetComponentInChildren<UILabel>().text = DefString.Level;
        _arrSortBoxBtn[2].GetComponentInChildren<UILabel>().text = DefString.LifePoint;
        _arrSortBoxBtn[3].GetComponentInChildren<UILabel>().text = DefString.AttackPoint;
        _arrSortBoxBtn[4].GetComponentInChildren<UILabel>().text = DefString.Time;
        _backgroundObj = _panelGameObj.transform.FindChild("BackGround").gameObject;

        // Each button's check mark is its child named "UISprite".
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
            _arrSortCheckSprite[i] = _arrSortBoxBtn[i].transform.FindChild("UISprite").GetComponent<UISprite>();

        _sortLabel = _panelGameObj.transform.FindChild("TextSort").gameObject.GetComponent<UILabel>();
        _sortLabel.text = DefString.SortText;
        _confirmBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefString.Confirm;
        _defaultBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefString.Reset;
    }

    protected override void V_Destroy()
    {
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        if (e.eventType == NguiEventType.onClick)
        {
            // The click sound plays for any click in the window, including one on the background.
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            if (e.fromGameObj.Equals(_confirmBtn))
            {
                // Confirm only re-sorts the list, because SetSort has already saved the choice.
                _parentProc.SetCardSort();
                HideCardSort();
            }
            else if (e.fromGameObj.Equals(_defaultBtn))
            {
                // DefaultSort calls SetCardSort itself, so this branch does not call it again.
                DefaultSort();
                HideCardSort();
            }
            else if (e.fromGameObj.transform.parent.Equals(_sortGrp.transform))
            {
                for (int i = 0; i < _arrSortBoxBtn.Length; i++)
                {
                    if (e.fromGameObj.Equals(_arrSortBoxBtn[i]))
                    {
                        SetSort(i);
                        break;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the saved sort of this open type; a missing key is seeded with "0", the first sort
    /// button.
    /// </summary>
    public void initSetting(CheckListOpenType openType)
    {
        _openType = openType;

        string key = GetSortKey();
        if (PlayerPrefsManager.HasPlayerPrefsData(key))
            sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData(key));
        else
        {
            sortType = 0;
            PlayerPrefsManager.SetPlayerPrefsData("0", key);
        }
        // The show-type key is shared by every open type, so it is rewritten to follow the sort of
        // the type being opened.
        SaveShowType();
    }

    /// <summary>
    /// 排序視窗開啟
    /// </summary>
    public void ShowCardSort()
    {
        // The marks are rebuilt from sortType on each open, so they reflect whatever initSetting
        // loaded.
        OpenSort();
        // The cover is shown before the panel becomes active, and HideCardSort removes it again.
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_backgroundObj, 0.5f, true);
        _panelGameObj.SetActive(true);
    }

    /// <summary>
    /// 排序視窗關閉
    /// </summary>
    public void HideCardSort()
    {
        MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
        _panelGameObj.SetActive(false);
    }

    /// <summary>
    /// Clicking the sort that is already checked does nothing; a new choice is saved at once.
    /// </summary>
    private void SetSort(int num)
    {
        // A check alpha of 1 means this sort is already chosen, so nothing is saved or redrawn.
        if (_arrSortCheckSprite[num].alpha == 1)
            return;

        sortType = num;
        // Example: the health button, index 2, saves "2" under this open type's key, and through
        // SaveShowType saves "1" under the checklist key.
        PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), GetSortKey());
        SaveShowType();

        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            if (i != num)
                _arrSortCheckSprite[i].alpha = 0;
            else
                _arrSortCheckSprite[i].alpha = 1;
        }
    }

    private void OpenSort()
    {
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            // Exactly one mark is lit, the one at sortType; no mark is lit if sortType lies
            // outside 0 to 4.
            _arrSortCheckSprite[i].alpha = (sortType == i) ? 1 : 0;
        }
    }

    /// <summary>
    /// Reset saves sort 0 for the current open type and applies it at once, without the confirm
    /// button.
    /// </summary>
    private void DefaultSort()
    {
        sortType = 0;
        PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), GetSortKey());
        SaveShowType();

        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            if (i == 0)
                _arrSortCheckSprite[i].alpha = 1;
            else
                _arrSortCheckSprite[i].alpha = 0;
        }

        // The list is re-sorted right away; the caller then closes the window.
        _parentProc.SetCardSort();
    }

    /// <summary>
    /// The list items show the number the cards are sorted by: health, attack, or else the level.
    /// </summary>
    private void SaveShowType()
    {
        string showType = "0";
        // Any other sort, such as rarity, level or time, keeps "0", so the items show the level.
        if (sortType == (int)PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_HP)
            showType = "1";
        else if (sortType == (int)PCManager.CardListOrderType.CARD_LIST_ORDER_TYPE_AT)
            showType = "2";
        PlayerPrefsManager.SetPlayerPrefsData(showType, CHECKLIST_SORT);
    }

    private string GetSortKey()
    {
        // Each list type keeps its own saved sort under its own key.
        switch (_openType)
        {
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_LOCK:
                return FILTER_SORT_LOCKLIST;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SELL:
                return FILTER_SORT_CARDSELL;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_TEAM_MEMBER:
                return FILTER_SORT_MEMBER;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_HELPER_MENBER:
                return FILTER_SORT_SUPPORT;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SKILL_LEARN:
                return FILTER_SORT_SKILLLEARN;
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_CARD_UPGRADE_MATERIAL:
            // The card-upgrade material, skill-upgrade material and evolution lists share one
            // saved sort.
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_SELECT_SKILL_UPGRADE_MATERIAL:
            case CheckListOpenType.CHECK_LIST_OPEN_TYPE_EVOLUCTION:
                return FILTER_SORT_CARDUPGRADE;
            default:
                // Any open type not listed above uses the general card list key.
                return FILTER_SORT_CARDLIST;
        }
    }
}
