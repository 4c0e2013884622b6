/*
 * Drives a login screen window: on creation it finds its child widgets, labels fourteen preset
 * user buttons and three login buttons, loads server and user name-to-value tables from two XML
 * resources through coroutines, and fills three popup lists. Clicks and popup selection changes
 * arrive through V_OnNguiWndEvent, which takes the account name from the input label and a server
 * info string from a button, a preset or the server table, and hands both to
 * ProcServerList._go_step_3. A GlobalData flag starts a delayed automatic login once the server
 * list has loaded, and one button skips the network entirely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EldaTor;

public class ServerListWnd : WndBase
{
    /// <summary>
    /// Pairs an account source kind with the text shown for it in the source popup; the kind picks
    /// which pattern the account name must match before a server selection is accepted.
    /// </summary>
    private struct aSrcListItem
    {
        public int kind;
        public string desc;
        public aSrcListItem(int k, string d)
        {
            this.kind = k; this.desc = d;
        }
    }

    /// <summary>
    /// Order matters here: entry 0 becomes the source popup's initial value, and kinds 0 and 1 are
    /// the only ones given a name pattern in V_OnNguiWndEvent.
    /// </summary>
    private static List<aSrcListItem> SrcItemList = new List<aSrcListItem>() 
    {
        new aSrcListItem(0, "測試帳號"),
        new aSrcListItem(1, "FacebookID")
    };

    private GameObject _btSingleMode = null;
    private GameObject _btPaste = null; 
    private GameObject _ipAc = null;
    private GameObject _pmServerlist = null;
    private GameObject _pmUserList = null;
    private GameObject _pmSnsSrc = null;
    private GameObject _btLogin1 = null;
    private GameObject _btLogin2 = null;
    private GameObject _btLogin3 = null;
    private UIPopupList _UIPopupList = null;
    private UIPopupList _PopupSnsSrc = null;
    private UIPopupList _UIUserList = null;
    private UIPopupList _langList = null;
    private UILabel _UILabel = null;
    private Dictionary<string, string> _serverList = new Dictionary<string, string>();
    private string _userName = string.Empty;
    private Dictionary<string, string> _userList = new Dictionary<string, string>();
    /// <summary>
    /// Set by casting the owning proc in the constructor; it is null if that proc is not a
    /// ProcServerList, and every login path calls through it.
    /// </summary>
    private ProcServerList _procServerList = null;

    /// <summary>
    /// Both arrays share indexes, so button i logs in as _DefaultUserName[i]; their lengths must
    /// stay equal and match the count of numbered preset buttons in the prefab.
    /// </summary>
    private GameObject[] _btDefaultUser = new GameObject[14];
    private string[] _DefaultUserName = new string[14];

    /// <summary>
    /// Only records the prefab name and anchor; widgets are looked up later in V_Create, once the
    /// panel object exists.
    /// </summary>
    public ServerListWnd(ProcBase proc) : base(proc) 
    {
        _prefabName = "ServerList_Center_Main";
        _anchor = UIAnchor.Side.Center;
        _procServerList = _proc as ProcServerList;
    }

    protected override void V_Create() 
    {
        SetOrderWithDepth(WndBase.DEPTH_LEVEL_LAYER_3);

        // Each Find must succeed or the .gameObject access throws, so the prefab has to contain
        // every child named here.
        _btSingleMode = _panelGameObj.transform.Find("btSingleMode").gameObject;
        _btPaste = _panelGameObj.transform.Find("btPaste").gameObject;
        _ipAc = _panelGameObj.transform.Find("ipAc").gameObject;
        _pmServerlist = _panelGameObj.transform.Find("pmServerlist").gameObject;
        _pmSnsSrc = _panelGameObj.transform.Find("pmSnsSrc").gameObject;
        _pmUserList = _panelGameObj.transform.Find("pmUserList").gameObject;
        _UIPopupList = _pmServerlist.GetComponent<UIPopupList>();
        _PopupSnsSrc = _pmSnsSrc.GetComponent<UIPopupList>();
        _UIUserList = _pmUserList.GetComponent<UIPopupList>();
        _UILabel = _ipAc.transform.Find("Label").GetComponent<UILabel>();

        _langList = _panelGameObj.transform.Find("langPopup").gameObject.GetComponent<UIPopupList>();
        EventDelegate.Add(_langList.onChange, onChangeLanguage);

        for (int i = 0; i < _btDefaultUser.Length; ++i)
        {
            string n = (i + 1).ToString();
            // Child names are numbered from 1, so index 0 maps to btDefaultUesr1 and index 13 to
            // btDefaultUesr14; the name is spelled exactly as the prefab has it.
            _btDefaultUser[i] = _panelGameObj.transform.Find("btDefaultUesr" + n).gameObject;
        }

        _btLogin1 = _panelGameObj.transform.Find("btLogin1").gameObject;
        _btLogin2 = _panelGameObj.transform.Find("btLogin2").gameObject;
        _btLogin3 = _panelGameObj.transform.Find("btLogin3").gameObject;
        _btLogin1.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "登入";
        _btLogin2.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "測試機A";
        _btLogin3.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "測試機B";


        _btDefaultUser[0].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員1";
        _DefaultUserName[0] = "tester01";

        _btDefaultUser[1].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員2";
        _DefaultUserName[1] = "tester02";

        _btDefaultUser[2].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員3";
        _DefaultUserName[2] = "tester03";

        _btDefaultUser[3].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員4";
        _DefaultUserName[3] = "tester04";

        _btDefaultUser[4].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員5";
        _DefaultUserName[4] = "tester05";

        _btDefaultUser[5].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員6";
        _DefaultUserName[5] = "tester06";
        
		_btDefaultUser[6].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員7";
		_DefaultUserName[6] = "tester07";
        
        _btDefaultUser[7].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員8";
        _DefaultUserName[7] = "tester08";
        
        _btDefaultUser[8].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員9";
        _DefaultUserName[8] = "tester09";
        
        _btDefaultUser[9].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員10";
        _DefaultUserName[9] = "tester10";
        
        _btDefaultUser[10].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員11";
        _DefaultUserName[10] = "tester11";
        
        _btDefaultUser[11].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員12";
        _DefaultUserName[11] = "tester12";
        
		_btDefaultUser[12].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員13";
        _DefaultUserName[12] = "tester13";
        
		_btDefaultUser[13].transform.FindChild("Label").GetComponent<UILabel>().text = "測試員14";
        _DefaultUserName[13] = "tester14";


        // Each table is parsed by a coroutine that waits for its XML data; if the resource is
        // missing, only a warning is logged and that table stays empty.
        TextAsset textAsset = (TextAsset)Resources.Load("_serverList.xml", typeof(TextAsset));
        if (textAsset != null)
        {
            Main.Instance.StartCoroutine(LoadServerListXML(XMLDataMgr.Instance.GetXMLData(textAsset)));
        }
        else
        {
            Debug.LogWarning("NG! Resources.Load ServerList");
        }

        textAsset = (TextAsset)Resources.Load("_userList.xml", typeof(TextAsset));
        if (textAsset != null)
        {
            Main.Instance.StartCoroutine(LoadUserListXML(XMLDataMgr.Instance.GetXMLData(textAsset)));
        }
        else
        {
            Debug.LogWarning("NG! Resources.Load UserList");
        }
        
        _userName = DevPrefsMgr.GetAccount();
        // Turns a null saved account into an empty string before it is shown in the input label.
        _userName = string.IsNullOrEmpty(_userName) ? string.Empty : _userName;

        _UILabel.text = _userName;

        // The popup is filled from _serverList as it stands now; since StartCoroutine runs a
        // coroutine body up to its first yield at once, the table holds entries here only if the
        // loader found its data ready on the first check.
        _UIPopupList.items.Clear();
        foreach (string key in _serverList.Keys)
        {
            _UIPopupList.items.Add(key);
        }

        // The placeholder text is ignored by the selection-change handler as long as no server or
        // user key has the same text.
        _UIPopupList.value = "Select Server";
        _PopupSnsSrc.items.Clear();
        foreach (aSrcListItem item in SrcItemList)
        {
            _PopupSnsSrc.items.Add(item.desc);
        }
        _PopupSnsSrc.value = SrcItemList[0].desc;
        _UIUserList.items.Clear();
        foreach (string key in _userList.Keys)
        {
            _UIUserList.items.Add(key);
        }
        _UIUserList.value = "Select User";
        SetOrder(DefWndOrder.SemiHigh);
    }

    protected override void V_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
    }

    /// <summary>
    /// Returns true when the event is handled here and false otherwise, including while input is
    /// locked or when a click comes from an object not listed below.
    /// </summary>
    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        //階段性封鎖input, 鎖住input不處理任何GUI事件
        if (MainBaseBehaviour.procMgr.IsLockInput())
        {
            return false;
        }

        if (e.eventType == NguiEventType.onClick)
        {
            // The click sound plays for every click that gets past the input lock, even ones no
            // branch below handles.
            AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);
            if (_btSingleMode.Equals(e.fromGameObj))
            {
                // 封包測試
                GlobalData.instance.USE_NETWORK = false;
                // Server time is set from the local clock before the simulated data load, since no
                // server will supply it once the network is off.
                GameTime.instance.serverTime = GameTime.instance.getNowTimeStamp();
                MainBaseBehaviour.procMgr.simulateLoadingData();
                Main.Instance.StartCoroutine(MainBaseBehaviour.procMgr.CheckPreLoadPrefabFinish());
                return true;
            }
            else if (_btPaste.Equals(e.fromGameObj))
            {
                // An empty clipboard leaves the current account text untouched.
                if (ClipboardHelper.clipBoard.Length > 0)
                {
                    _UILabel.text = ClipboardHelper.clipBoard;
                }
                return true;
            }
            else if (_btLogin1.Equals(e.fromGameObj))
            {
                doLogin(UjApplicationSetting.LoginPath);
                return true;
            }
            else if (_btLogin2.Equals(e.fromGameObj))
            {
                doLogin(GlobalData.instance.AUTO_LOGIN_SERVER_INFO_NICK);
                return true;
            }
            else if (_btLogin3.Equals(e.fromGameObj))
            {
                doLogin(GlobalData.instance.AUTO_LOGIN_SERVER_INFO_TRY);
                return true;
            }

            // A preset button overwrites the input label and logs in at once with the default
            // login path, skipping the source-kind name check.
            for (int i = 0; i < _btDefaultUser.Length; ++i)
            {
                if (_btDefaultUser[i].Equals(e.fromGameObj))
                {
                    _UILabel.text = _DefaultUserName[i];
                    _procServerList._go_step_3(_UILabel.text, UjApplicationSetting.LoginPath);
                    return true;
                }
            }

            return false;
        }
        else if (e.eventType == NguiEventType.onSelect)
        {
        }
        else if (e.eventType == NguiEventType.onSelectionChange)
        {
            // The selected value is looked up in the user table first, then in the server table; a
            // matching user name logs in straight away with the default login path.
            string strData = e.value as string;
            if (_userList.ContainsKey(strData))
            {
                _UILabel.text = strData;
                _procServerList._go_step_3(_UILabel.text, UjApplicationSetting.LoginPath);
                return true;
            }
            if (_serverList.ContainsKey(strData))
            {
                // selKind starts at 0 and takes the kind whose desc equals the source popup's
                // value; with the second entry selected it becomes 1.
                string selKind = 0.ToString();
                foreach (aSrcListItem item in SrcItemList)
                {
                    if (_PopupSnsSrc.value == item.desc)
                    {
                        selKind = item.kind.ToString();
                        break;
                    }
                }
                bool bFB = true;
                if (selKind == 0.ToString() )
                {
                    // Kind 0 accepts letters, digits and underscores, kind 1 only digits; both
                    // patterns use *, so an empty name passes. For example, tester01 passes kind 0
                    // but fails kind 1.
                    if (System.Text.RegularExpressions.Regex.IsMatch(_UILabel.text, @"^[0-9a-zA-Z_]*$",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase) == false)
                    {
                        bFB = false;
                    }
                }
                else if (selKind == 1.ToString() )
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(_UILabel.text, @"^[0-9]*$",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase) == false)
                    {
                        bFB = false;
                    }
                }
                
                if (bFB)
                {
                    _userName = _UILabel.text;
                    string serverInfo = _serverList[strData];
                    _procServerList._go_step_3(_userName, serverInfo);
                }
                else
                {
                    // Resetting the popup lets the same server be picked again after the name is
                    // corrected; the event counts as handled either way.
                    _UIPopupList.value = "Select Server";
                }
                return true;
            }
        }
        return false;
    }

    private void onChangeLanguage()
    {
        // curLang is the index of the selected item, or 0 if no item matches the popup value.
        int curLang = 0;
        for (int i = 0; i < _langList.items.Count; ++i)
        {
            if (_langList.value == _langList.items[i])
            {
                curLang = i;
                break;
            }
        }
        switch (curLang)
        {
            case 0: // zh_tw
                break;
            case 1: // zh_cn
                break;
            case 2: // en
                break;
        }              
    }

    private IEnumerator LoadUserListXML(XMLData oXData)
    {
        // Yields one frame at a time until the XML data reports ready, passing 100 to
        // IsReadyQuantum on each check.
        while (!oXData.IsReadyQuantum(100))
        {
            yield return 0;
        }
        _userList.Clear();
        List<string> dataList = oXData.readStrings("root/data");
        foreach (string strv in dataList)
        {
            string line = strv.Trim();
            // Each entry must be exactly key,value after trimming; a value containing a comma
            // splits into more than two parts and the entry is skipped with a warning. The first
            // occurrence of a key wins and later duplicates are logged as errors.
            string[] strvs = line.Split(',');
            if (strvs.Length == 2)
            {
                if (!_userList.ContainsKey(strvs[0]))
                {
                    _userList.Add(strvs[0], strvs[1]);
                }
                else
                {
                    Debug.LogError(string.Format("duplicate {0}", strvs[0]));
                }
            }
            else
            {
                Debug.LogWarning("userList length isn't 3, strv=" + strv);
            }
        }
    }

    /// <summary>
    /// Shared by the three login buttons: the account is whatever the input label holds, with no
    /// pattern check, and only the server info differs.
    /// </summary>
    private void doLogin(string serverInfo)
    {
        _userName = _UILabel.text;
        string sv = serverInfo;
        _procServerList._go_step_3(_userName, sv);
    }

    private IEnumerator LoadServerListXML(XMLData oXData)
    {
        while (!oXData.IsReadyQuantum(100))
        {
            yield return 0;
        }
        _serverList.Clear();
        // Same format and duplicate rules as the user list: key is the name shown in the server
        // popup, value is the server info passed on login.
        List<string> dataList = oXData.readStrings("root/data");
        foreach (string strv in dataList)
        {
            string line = strv.Trim();
            string[] strvs = line.Split(',');
            if (strvs.Length == 2)
            {
                if (!_serverList.ContainsKey(strvs[0]))
                {
                    _serverList.Add(strvs[0], strvs[1]);
                }
                else
                {
                    Debug.LogError(string.Format("duplicate {0}", strvs[0]));
                }
            }
            else
            {
                Debug.LogWarning("serverlist length isn't 3, strv=" + strv);
            }
        }

        // test auto start
        if (GlobalData.instance.AUTO_LOGIN)
        {
            // Auto login is started only after the server table is built, so it never runs if the
            // server list resource failed to load.
            Main.Instance.StartCoroutine(Test_AutoStart_1());
        }
    }

    private IEnumerator Test_AutoStart_1()
    {
        // Waits half a second before the login step runs.
        yield return new WaitForSeconds(0.5f);
        Main.Instance.StartCoroutine(Test_AutoStart_2());
    }

    private IEnumerator Test_AutoStart_2()
    {
        // Uses the configured auto-login name rather than the input label, with the default login
        // path.
        _procServerList._go_step_3(GlobalData.instance.AUTO_LOGIN_USER_NAME, UjApplicationSetting.LoginPath);
        yield break;
    }
}
