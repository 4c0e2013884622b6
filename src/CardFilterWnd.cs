/*
 * Drives a popup where the player picks one of five sort orders and toggles eight filter boxes for
 * a card list. The chosen sort index is saved through PlayerPrefsManager under a key chosen by the
 * list's open type, while the filter ticks live only in _filtCardListNowChecked. V_Create binds
 * the prefab's widgets, initSetting clears the ticks and loads the saved sort, and ShowCardFilter
 * redraws both groups from that state before showing the panel. Confirm calls the parent's
 * SetCardFilter and hides the panel; Default resets everything, calls SetCardFilter itself and
 * then hides the panel.
 */
using UnityEngine;
using EldaTor;

public class CardFilterWnd : WndBase
{
    private ProcCardList _parentProc;
    private GameObject _confirmBtn;
    private GameObject _defaultBtn;
    private GameObject _sortGrp;
    private GameObject _filterGrp;
    private GameObject _backgroundObj;
    /// <summary>
    /// One check sprite per sort button, in the same index order as _arrSortBoxBtn; alpha 1 marks
    /// the selected sort and alpha 0 hides the others.
    /// </summary>
    private UISprite[] _arrSortCheckSprite = new UISprite[5];
    /// <summary>
    /// Icon and frame sprites of each filter box, indexed like _arrFilterBoxBtn; both are tinted
    /// gray while that box is ticked and white otherwise.
    /// </summary>
    private UISprite[] _arrFilterCheckSprite = new UISprite[8];
    private UISprite[] _arrFilterFrameSprite = new UISprite[8];

    private UILabel _sortLabel;
    private UILabel _filterSkillLabel;
    private UILabel _filterSpecialLabel;

    /// <summary>
    /// Index into the sort buttons in V_Create's order: 0 Rarely, 1 Level, 2 HP, 3 Attack, 4 Time.
    /// </summary>
    private int _sortType;
    /// <summary>
    /// Picks which PlayerPrefs key the sort is saved under; open types other than the three checked
    /// in initSetting save nothing.
    /// </summary>
    private DefConst.CardListOpenType _openType;

    private GameObject[] _arrSortBoxBtn = new GameObject[5];
    private GameObject[] _arrFilterBoxBtn = new GameObject[8];
    /// <summary>
    /// True means the filter box at that index is ticked; indices follow V_Create: 0 to 5 are
    /// Physic through Light, 6 is Lock and 7 is UnLock.
    /// </summary>
    private bool[] _filtCardListNowChecked = new bool[8];
    
    public CardFilterWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "Card_Center_Filter";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        // The proc must be a ProcCardList, otherwise the as cast leaves this null and the confirm
        // and reset paths cannot reach SetCardFilter.
        _parentProc = _proc as ProcCardList;
    }

    /// <summary>
    /// The setter swaps the whole array reference; the redraw loops index it up to
    /// _arrFilterBoxBtn.Length, so an assigned array needs at least 8 entries.
    /// </summary>
    public bool[] filtCardListNowChecked
    {
        get { return _filtCardListNowChecked; }
        set { _filtCardListNowChecked = value; }
    }

    public int sortType
    {
        get { return _sortType; }
        set { _sortType = value; }
    }

    protected override void V_Create()
    {
        // Every named child must exist in the prefab, because FindChild returning null makes the
        // .gameObject access throw.
        _confirmBtn = _panelGameObj.transform.FindChild("ConfirmBtn").gameObject;
        _defaultBtn = _panelGameObj.transform.FindChild("DefaultBtn").gameObject;
        _sortGrp = _panelGameObj.transform.FindChild("SortGrp").gameObject;
        _arrSortBoxBtn[0] = _sortGrp.transform.FindChild("Rarely").gameObject;
        _arrSortBoxBtn[1] = _sortGrp.transform.FindChild("Level").gameObject;
        _arrSortBoxBtn[2] = _sortGrp.transform.FindChild("HP").gameObject;
        _arrSortBoxBtn[3] = _sortGrp.transform.FindChild("Attack").gameObject;
        _arrSortBoxBtn[4] = _sortGrp.transform.FindChild("Time").gameObject;
        
        _arrSortBoxBtn[0].GetComponentInChildren<UILabel>().text = DefConst.DefString.Rare;
        _arrSortBoxBtn[1].GetComponentInChildren<UILabel>().text = DefConst.DefString.Level;
        _arrSortBoxBtn[2].GetComponentInChildren<UILabel>().text = DefConst.DefString.LifePoint;
        _arrSortBoxBtn[3].GetComponentInChildren<UILabel>().text = DefConst.DefString.AttackPoint;
        _arrSortBoxBtn[4].GetComponentInChildren<UILabel>().text = DefConst.DefString.Time;
        _backgroundObj = _panelGameObj.transform.FindChild("BackGround").gameObject;
        _filterGrp = _panelGameObj.transform.FindChild("FilterGrp").gameObject;
        _arrFilterBoxBtn[0] = _filterGrp.transform.FindChild("Physic").gameObject;
        _arrFilterBoxBtn[1] = _filterGrp.transform.FindChild("Water").gameObject;
        _arrFilterBoxBtn[2] = _filterGrp.transform.FindChild("Fire").gameObject;
        _arrFilterBoxBtn[3] = _filterGrp.transform.FindChild("Wind").gameObject;
        _arrFilterBoxBtn[4] = _filterGrp.transform.FindChild("Thunder").gameObject;
        _arrFilterBoxBtn[5] = _filterGrp.transform.FindChild("Light").gameObject;
        _arrFilterBoxBtn[6] = _filterGrp.transform.FindChild("Lock").gameObject;
        _arrFilterBoxBtn[7] = _filterGrp.transform.FindChild("UnLock").gameObject;

        // Each sort button holds its check mark in a child named "UISprite"; the loop relies on
        // both sort arrays having length 5.
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
            _arrSortCheckSprite[i] = _arrSortBoxBtn[i].transform.FindChild("UISprite").GetComponent<UISprite>();

        for (int i = 0; i < _arrFilterBoxBtn.Length; i++)
        {
            _arrFilterCheckSprite[i] = _arrFilterBoxBtn[i].transform.FindChild("Icon").GetComponent<UISprite>();
            _arrFilterFrameSprite[i] = _arrFilterBoxBtn[i].transform.FindChild("Frame").GetComponent<UISprite>();
        }

        _sortLabel = _panelGameObj.transform.FindChild("TextSort").gameObject.GetComponent<UILabel>();
        _filterSkillLabel = _panelGameObj.transform.FindChild("TextSkillFilter").gameObject.GetComponent<UILabel>();
        _filterSpecialLabel = _panelGameObj.transform.FindChild("TextSpecialiFilter").gameObject.GetComponent<UILabel>();

        _sortLabel.text = DefConst.DefString.SortText;
        _filterSkillLabel.text = DefConst.DefString.SkillFilterText;
        _filterSpecialLabel.text = DefConst.DefString.SpecialFilterText;
        _confirmBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefConst.DefString.Confirm;
        _defaultBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefConst.DefString.Reset;
    }

    protected override void V_Destroy()
    {
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        // While input is locked, a click plays no sound and changes nothing.
        if (MainBaseBehaviour.procMgr.IsLockInput())
            return false;

        if (e.eventType == NguiEventType.onClick)
        {
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

            // Confirm and Default are tested first; any other button is then classified by its
            // parent, so sort and filter buttons must be direct children of SortGrp or FilterGrp.
            if (e.fromGameObj.Equals(_confirmBtn))
            {
                _parentProc.SetCardFilter();
                HideCardFilter();
            }
            else if (e.fromGameObj.Equals(_defaultBtn))
            {
                DefaultFilter();
                HideCardFilter();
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
            else if (e.fromGameObj.transform.parent.Equals(_filterGrp.transform))
            {
                for (int i = 0; i < _arrFilterBoxBtn.Length; i++)
                {
                    if (e.fromGameObj.Equals(_arrFilterBoxBtn[i]))
                    {
                        // The current tick is passed in and SetFilter inverts it, so each click
                        // toggles the box; e.g. Fire at index 2 goes from false to true and turns
                        // gray.
                        SetFilter(i, _filtCardListNowChecked[i]);
                        break;
                    }
                }
            }
        }
        // The handler returns false on every path, including after it has handled a click.
        return false;
    }

    public void initSetting(DefConst.CardListOpenType openType) //initialize current filter setting
    {
        // A fresh array clears every filter tick on each call, but the sort index is left for the
        // saved value to overwrite.
        _filtCardListNowChecked = new bool[8]; //initialize checked state
        _openType = openType;

        if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD)
        {
            // The value is stored as a string and parsed with Convert.ToInt32. When no key exists,
            // "0" is written and sortType keeps whatever value it already holds.
            if (PlayerPrefsManager.HasPlayerPrefsData("_filter/cardlist"))
                sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/cardlist"));
            else
                PlayerPrefsManager.SetPlayerPrefsData("0", "_filter/cardlist");
        }
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN)
        {
            if (PlayerPrefsManager.HasPlayerPrefsData("_filter/skilllearn"))
                sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/skilllearn"));
            else
                PlayerPrefsManager.SetPlayerPrefsData("0", "_filter/skilllearn");
        }
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER)
        {
            if (PlayerPrefsManager.HasPlayerPrefsData("_filter/support"))
                sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/support"));
            else
                PlayerPrefsManager.SetPlayerPrefsData("0", "_filter/support");
        }
    }

    /// <summary>
    /// 排序與篩選視窗開啟
    /// </summary>
    public void ShowCardFilter()
    {
        // OpenFilter runs before the panel is activated, so the check marks and tints already
        // match the current state when it appears.
        OpenFilter();
        MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_backgroundObj, 0.5f, true);
        _panelGameObj.SetActive(true);
    }

    /// <summary>
    /// 排序與篩選視窗關閉
    /// </summary>
    public void HideCardFilter()
    {
        // Removes the black cover that ShowCardFilter put behind the panel.
        MainBaseBehaviour.procMgr.HideFullScreenBlackCover();
        _panelGameObj.SetActive(false);
    }

    private void SetSort(int num)
    {
        // Picking the sort that is already shown returns early, e.g. clicking HP while sortType is
        // 2 writes nothing to PlayerPrefs.
        if (_arrSortCheckSprite[num].alpha == 1) //if already checked, return
            return;

        sortType = num;

        if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/cardlist");
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/skilllearn");
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/support");

        // Leaves exactly one check mark visible, the one at num.
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            if (i != num)
                _arrSortCheckSprite[i].alpha = 0;
            else
                _arrSortCheckSprite[i].alpha = 1;
        }
    }

    public void SetFilter(int num, bool state)
    {
        // The parameter arrives as the previous tick and is flipped here to become the new tick.
        state = !state;
        _filtCardListNowChecked[num] = state;

        Color color = (state) ? Color.gray : Color.white;
        _arrFilterCheckSprite[num].color = color;
        _arrFilterFrameSprite[num].color = color;
    }

    private void OpenFilter() //filter boxes and tick boxes
    {
        //sort setting
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            // With sortType 3, only the Attack check mark gets alpha 1.
            _arrSortCheckSprite[i].alpha = (sortType == i) ? 1 : 0;
        }

        //filter setting
        for (int i = 0; i < _arrFilterBoxBtn.Length; i++)
        {
            Color color = (_filtCardListNowChecked[i]) ? UnityEngine.Color.gray : Color.white;

            _arrFilterCheckSprite[i].color = color;
            _arrFilterFrameSprite[i].color = color;
        }
    }
    
    private void DefaultFilter() //reset filter and sort back to default
    {
        // Default sort is index 0, the Rarely button.
        sortType = 0;

        if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_VIEW_CARD)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/cardlist");
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SKILL_LEARN)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/skilllearn");
        else if (_openType == DefConst.CardListOpenType.CARD_LIST_OPEN_TYPE_SELECT_HELPER_MENBER)
            PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString(), "_filter/support");

        // Mirrors SetSort(0) but skips its already-selected early return, so the reset always
        // saves and redraws.
        for (int i = 0; i < _arrSortBoxBtn.Length; i++)
        {
            if (i == 0) //set rarely be open 
                _arrSortCheckSprite[i].alpha = 1;
            else
                _arrSortCheckSprite[i].alpha = 0;
        }

        for (int i = 0; i < _arrFilterBoxBtn.Length; i++)
        {
            _filtCardListNowChecked[i] = false;
            _arrFilterCheckSprite[i].color = Color.white;
            _arrFilterFrameSprite[i].color = Color.white;
        }

        // The reset pushes the cleared state to the parent here; the click handler hides the panel
        // afterwards.
        _parentProc.SetCardFilter();
    }
}
