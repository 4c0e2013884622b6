/*
 * Shows a sort picker for the battle-friend list, with six choices, a confirm button and a reset
 * button. The chosen index is kept in sortType. initSetting loads it from player prefs under
 * "_filter/battlefriend", and SetSort and DefaultSort write it back whenever it changes. A choice
 * is marked by setting its check sprite's alpha to 1 and unmarked with alpha 0. Confirm and reset
 * both end by calling the parent ProcFriend's SetBattleFriendSort and hiding the panel together
 * with the full-screen cover.
 */
using UnityEngine;
using EldaTor;
using DefString = DefConst.DefString;

public class BattleFriendSortWnd : WndBase
{
	private ProcFriend _parentProc;
	private GameObject _confirmBtn;
	private GameObject _defaultBtn;
	private GameObject _sortGrp;
	
	/// <summary>
	/// Slots 0 to 5 of both arrays belong together and are the values sortType takes. V_Create
	/// fills them in the order Closeness, Bean, Level, Hp, Attack, Rarely.
	/// </summary>
	private GameObject[] _arrSortBoxBtn = new GameObject[6];
	private UISprite[] _arrSortCheckSprite = new UISprite[6];
	
	private GameObject _backgroundObj;
	
	/// <summary>
	/// Index of the chosen box, 0 to 5. It stays 0 until initSetting finds a stored value.
	/// </summary>
	public int sortType { get; set; }
	
	private UILabel _sortLabel;
	
	public BattleFriendSortWnd(ProcBase proc) : base(proc) {
		_prefabName = "BattleFriend_Center_Filter";
		_anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;
        _parentProc = _proc as ProcFriend;
	}

    protected override void V_Create()
    {
		_confirmBtn = _panelGameObj.transform.FindChild("ConfirmBtn").gameObject;
		_defaultBtn = _panelGameObj.transform.FindChild("DefaultBtn").gameObject;
		_sortGrp = _panelGameObj.transform.FindChild("SortGrp").gameObject;
		
		_arrSortBoxBtn[0] = _sortGrp.transform.FindChild("Closeness").gameObject;
		_arrSortBoxBtn[1] = _sortGrp.transform.FindChild("Bean").gameObject;
		_arrSortBoxBtn[2] = _sortGrp.transform.FindChild("Level").gameObject;
		_arrSortBoxBtn[3] = _sortGrp.transform.FindChild("Hp").gameObject;
		_arrSortBoxBtn[4] = _sortGrp.transform.FindChild("Attack").gameObject;
		_arrSortBoxBtn[5] = _sortGrp.transform.FindChild("Rarely").gameObject;
		
		_backgroundObj = _panelGameObj.transform.FindChild("BackGround").gameObject;
		
		_arrSortBoxBtn[0].GetComponentInChildren<UILabel>().text = DefString.Clossness;
		_arrSortBoxBtn[1].GetComponentInChildren<UILabel>().text = DefString.Bean;
		_arrSortBoxBtn[2].GetComponentInChildren<UILabel>().text = DefString.Level;
		_arrSortBoxBtn[3].GetComponentInChildren<UILabel>().text = DefString.LifePoint;
		_arrSortBoxBtn[4].GetComponentInChildren<UILabel>().text = DefString.AttackPoint;
		_arrSortBoxBtn[5].GetComponentInChildren<UILabel>().text = DefString.Rare;
		
		// Each box needs a child named "UISprite", which is used as its check mark.
		for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
			_arrSortCheckSprite[i] = _arrSortBoxBtn[i].transform.FindChild("UISprite").GetComponent<UISprite>();
		}
		
		_sortLabel = _panelGameObj.transform.FindChild("TextSort").gameObject.GetComponent<UILabel>();
		
		_sortLabel = _panelGameObj.transform.FindChild("TextSort").gameObject.GetComponent<UILabel>();
		_sortLabel.text = DefString.SortText;
		
		_confirmBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefString.Confirm;
		_defaultBtn.transform.FindChild("Label").GetComponent<UILabel>().text = DefString.Reset;
	}

    protected override void V_Destroy()
    {
    }
	
	protected override bool V_OnNguiWndEvent(aNguiEvent e) {
		if (e.eventType == NguiEventType.onClick) {
			AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
			if (e.fromGameObj.Equals(_confirmBtn)) {
				_parentProc.SetBattleFriendSort();
				HideBattleFriendSort();
			}
			else if (e.fromGameObj.Equals(_defaultBtn)) {
				DefaultSort();
				HideBattleFriendSort();
			}
			else if (e.fromGameObj.transform.parent.Equals(_sortGrp.transform)) {
				for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
					if (e.fromGameObj.Equals(_arrSortBoxBtn[i])) {
						SetSort(i);
						break;
					}
				}
			}
		}
		return false;
	}
	
	public void initSetting() {
		// When no value is stored, "0" is saved and sortType keeps its current value.
		if(PlayerPrefsManager.HasPlayerPrefsData("_filter/battlefriend") == true) {
			sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/battlefriend"));
		} else {
			PlayerPrefsManager.SetPlayerPrefsData("0" , "_filter/battlefriend");
		}
	}
	
	public void ShowBattleFriendSort() {
		// OpenSort runs before the panel is activated, so the marks already match sortType when it
		// appears.
		OpenSort();
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_backgroundObj , 0.5f , true);
		
		_panelGameObj.SetActive(true);
	}
	
	public void HideBattleFriendSort() {
		MainBaseBehaviour.procMgr.HideFullScreenBlackCover();

		_panelGameObj.SetActive(false);
	}
	
	private void SetSort(int num) {
		// Clicking the box that is already checked returns at once, so prefs are not rewritten.
		// For example, with sortType 2, clicking Level again does nothing.
		if (_arrSortCheckSprite[num].alpha == 1.0f ) return;
		// The new index is saved right away. The list itself is only re-sorted when confirm or
		// reset calls the parent.
		sortType = num;
		PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString() , "_filter/battlefriend");
		
		for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
			if (i != num) {
				_arrSortCheckSprite[i].alpha = 0;
			} else {
				_arrSortCheckSprite[i].alpha = 1.0f;
			}
		}
	}
	
	private void OpenSort() {
		for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
			_arrSortCheckSprite[i].alpha = sortType == i ? 1 : 0;
		}
	}
	
	/// <summary>
	/// Resets to index 0 (Closeness), saves it, refreshes the marks and tells the parent to
	/// re-sort. The reset button then only has to hide the panel.
	/// </summary>
	private void DefaultSort() {
		sortType = 0;
		PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString() , "_filter/battlefriend");
		
		for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
			if (i == 0) {
				_arrSortCheckSprite[i].alpha = 1.0f;
			} else {
				_arrSortCheckSprite[i].alpha = 0;
			}
		}
		_parentProc.SetBattleFriendSort();
	}
}
