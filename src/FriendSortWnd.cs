/*
 * Shows a sort picker for the friend list, with three choices (last login, level, closeness), a
 * confirm button and a reset button. The chosen index is sortType. initSetting reads it from
 * player prefs under "_filter/friendlist", and each change made here is saved back at once. A
 * choice is marked by its check sprite's alpha, 1 for marked and 0 for not. Confirm and reset both
 * end by calling the parent ProcFriend's SetFriendSort and then hiding the panel and the black
 * cover.
 */
using UnityEngine;
using EldaTor;
using DefString = DefConst.DefString;

public class FriendSortWnd : WndBase
{
	private ProcFriend _parentProc;
	private GameObject _confirmBtn;
	private GameObject _defaultBtn;
	private GameObject _sortGrp;
	
	/// <summary>
	/// Both arrays share indexes 0 to 2 in the order LastLoginTime, Level, Closeness. That position
	/// is the value stored in sortType.
	/// </summary>
	private GameObject[] _arrSortBoxBtn = new GameObject[3];
	private UISprite[] _arrSortCheckSprite = new UISprite[3];
	
	private GameObject _backgroundObj;
	
	public int sortType { get; set; }
	
	private UILabel _sortLabel;
	
	public FriendSortWnd(ProcBase proc) : base(proc) {
		_prefabName = "Friend_Center_Filter";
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
		
		_arrSortBoxBtn[0] = _sortGrp.transform.FindChild("LastLoginTime").gameObject;
		_arrSortBoxBtn[1] = _sortGrp.transform.FindChild("Level").gameObject;
		_arrSortBoxBtn[2] = _sortGrp.transform.FindChild("Closeness").gameObject;
		
		_backgroundObj = _panelGameObj.transform.FindChild("BackGround").gameObject;
		
		_arrSortBoxBtn[0].GetComponentInChildren<UILabel>().text = DefString.LastLogin;
		_arrSortBoxBtn[1].GetComponentInChildren<UILabel>().text = DefString.Level;
		_arrSortBoxBtn[2].GetComponentInChildren<UILabel>().text = DefString.Clossness;
		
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
				_parentProc.SetFriendSort();
				HideFriendSort();
			}
			else if (e.fromGameObj.Equals(_defaultBtn)) {
				DefaultSort();
				HideFriendSort();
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
		// If no value is stored yet, "0" is written and sortType keeps its current value.
		if(PlayerPrefsManager.HasPlayerPrefsData("_filter/friendlist") == true) {
			sortType = System.Convert.ToInt32(PlayerPrefsManager.GetPlayerPrefsData("_filter/friendlist"));
		} else {
			PlayerPrefsManager.SetPlayerPrefsData("0" , "_filter/friendlist");
		}
	}
	
	public void ShowFriendSort() {
		// The marks are synced to sortType before the panel is activated.
		OpenSort();
		MainBaseBehaviour.procMgr.ShowFullScreenBlackCover(_backgroundObj , 0.5f , true);
		
		_panelGameObj.SetActive(true);
	}
	
	public void HideFriendSort() {
		MainBaseBehaviour.procMgr.HideFullScreenBlackCover();

		_panelGameObj.SetActive(false);
	}
	
	private void SetSort(int num) {
		// Re-clicking the already checked box does nothing. For example, with sortType 1, clicking
		// Level again neither saves nor redraws.
		if (_arrSortCheckSprite[num].alpha == 1.0f ) return;
		sortType = num;
		// The choice is saved here, but the list is only re-sorted when confirm or reset calls the
		// parent.
		PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString() , "_filter/friendlist");
		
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
	/// Goes back to index 0 (LastLoginTime), saves it, marks only box 0 and asks the parent to
	/// re-sort. The reset button then just hides the panel.
	/// </summary>
	private void DefaultSort() {
		sortType = 0;
		PlayerPrefsManager.SetPlayerPrefsData(sortType.ToString() , "_filter/friendlist");
		
		for (int i = 0; i < _arrSortBoxBtn.Length; ++i) {
			if (i == 0) {
				_arrSortCheckSprite[i].alpha = 1.0f;
			} else {
				_arrSortCheckSprite[i].alpha = 0;
			}
		}
		_parentProc.SetFriendSort();
	}
}
