/*
 * Runs the title screen window. It has a main page with a blinking touch prompt and a language
 * button, plus one shared popup (background, frame and title) that is resized and refilled to show
 * a language list, a quick-or-platform login choice, or a grid of platform login buttons. V_Create
 * clones hidden template buttons into one list per page, tags each clone with a KeyDataScript key,
 * and reads stored preferences for login type, nickname, music and sound. Clicks reach
 * V_OnNguiWndEvent, which dispatches on _nowTitlePageType. Every page change goes through
 * ShowDisplay, which hides all pages before opening one. Login actions set the game server URL and
 * call LoginManager; Facebook results come back through handlers that unsubscribe themselves after
 * one call, and the chosen login type is kept on the parent ProcTitlePage.
 */
using Prime31;
using System;
using System.Collections.Generic;
using EldaTor;
using UnityEngine;


public class TitlePageWnd : WndBase {
    /// <summary>
    /// Wraps the shared popup's child widgets, found by fixed child names. If a child is missing,
    /// Find returns null and the constructor throws. The background size and title position are
    /// captured once here, before any Open method resizes them, so the Hide methods can restore
    /// them later.
    /// </summary>
    public class TitlePagePopup {
        public GameObject gameObj;
        public UISprite background;
        public UISprite frame;
        public GameObject btnArea;
        public GameObject baseBtn;
        public GameObject baseLoginOptionBtn;
        public UILabel title;
        public Vector3 login_BgOriginalScale;
        public Vector3 login_TitleOriginalPos;

        public TitlePagePopup( GameObject parentObj ) {
            gameObj = parentObj;
            background = gameObj.transform.Find ( "Background" ).GetComponent<UISprite> ();
            frame = gameObj.transform.Find ( "Frame" ).GetComponent<UISprite> (); ;
            btnArea = gameObj.transform.Find ( "BtnArea" ).gameObject;
            baseBtn = gameObj.transform.Find ( "BaseBtn" ).gameObject;
            title = gameObj.transform.Find ( "Title" ).GetComponent<UILabel> ();
            baseLoginOptionBtn = gameObj.transform.Find ( "BaseLoginOption" ).gameObject;

            // Holds the background's width and height in x and y, with z unused. It is a size in
            // widget pixels, not a transform scale. The Open and Hide methods restore the
            // background from it, and SettingLoginOption uses it as the base height.
            login_BgOriginalScale = new Vector3 ( background.width, background.height, 0 );
            login_TitleOriginalPos = title.transform.localPosition;
        }
    }

    /// <summary>
    /// One language choice. langId is a LanguageOption value that is copied into the option
    /// button's KeyDataScript.key and mapped back to a language code in ChangeLanguage.
    /// </summary>
    public class LangData {
        public int langId;
        public string langText;

        public LangData ( int langId, string langText ) {
            this.langId = langId;
            this.langText = langText;
        }
    }

    /// <summary>
    /// One entry on the quick-or-platform choice popup. LoginTypeId is a LoginType value that
    /// becomes the button key read by ChooseLogin.
    /// </summary>
    public class LoginTypeData {
        public int LoginTypeId;
        public string LoginTypeText;

        public LoginTypeData ( int LoginTypeId, string LoginTypeText ) {
            this.LoginTypeId = LoginTypeId;
            this.LoginTypeText = LoginTypeText;
        }
    }

    /// <summary>
    /// One platform login button. loginId becomes the button key passed to ChangeLogin. loginText
    /// builds the icon sprite name "login_icon_" + loginText and is shown as a label when the atlas
    /// has no such sprite.
    /// </summary>
    public class LoginData {
        public int loginId;
        public string loginText;
        public string spriteName;

        public LoginData ( int loginId , string loginText , string loginSpriteName ) {
            this.loginId = loginId;
            this.loginText = loginText;
            spriteName = loginSpriteName;
        }
    }

    /// <summary>
    /// V_OnNguiWndEvent dispatches clicks on this value. ShowDisplay maps LOGIN_TYPE_PAGE to the
    /// quick/platform choice popup and LOGIN_PAGE to the platform button grid.
    /// </summary>
    public enum TitlePageWndType {
        MAIN_PAGE,
        LOGIN_TYPE_PAGE,
        LANGUAGE_PAGE,
        LOGIN_PAGE
    }

    /// <summary>
    /// Values 0 and 1 serve as langId in _langOptionData, and ChangeLanguage turns them into the
    /// codes "TW" and "CN".
    /// </summary>
    private enum LanguageOption {
        LANG_ZHTW,
        LANG_ZHCN
    }

    /// <summary>
    /// Keys of the two choice buttons, handled by ChooseLogin. This numbering is separate from the
    /// login type ids 1, 9 and 10 that are stored in _loginTypeId.
    /// </summary>
    public enum LoginType {
        QUICK_LOGIN,
        SNS_LOGIN
    }

    private ProcTitlePage _parentProc;
    /// <summary>
    /// Reads and writes go straight to the parent proc, so the chosen login type lives outside this
    /// window. Any access throws if _parentProc is null.
    /// </summary>
    private int _loginTypeId {
        get {
            return _parentProc.loginTypeId;
        }
        set {
            _parentProc.loginTypeId = value;
        }
    }

    private GameObject _mainPage;
    private UISprite _touchText;
    private GameObject _btnLanguage;
    private GameObject _popup;
    private GameObject _playerUidPopup;
    private UILabel _playerUidInfo;

    private UIButton _langUIBtn;
    private UISprite _langBtnSprite;
    private UISprite _baseBtnSprite;
    private UISprite _baseLoginOptionBtnSprite;
    private UIAtlas _commonAtlas;

    /// <summary>
    /// Cloned option buttons for each page. The click handler matches the clicked object against
    /// these lists, and the Open/Hide methods toggle them as a group.
    /// </summary>
    private List<GameObject> _langOptionObjList = new List<GameObject> ();
    private List<GameObject> _loginTypeObjList = new List<GameObject> ();
    private List<GameObject> _loginOptionObjList = new List<GameObject> ();

    private TitlePagePopup _titlePagePopup;
    /// <summary>
    /// Popup height and title position for the platform button grid. SettingLoginOption computes
    /// them from the row count and OpenLoginTypePopup applies them.
    /// </summary>
    private int _loginOptionBgHeight;
    private Vector3 _loginOptionTitlePos = Vector3.zero;

    /// <summary>
    /// Drives the blinking touch prompt: the alpha falls while textAlphaState is true and rises
    /// while it is false.
    /// </summary>
    private float textAlpha = 1f;
    private bool textAlphaState = true;

    private TitlePageWndType _nowTitlePageType;
    private string _nowLanguageStr;
    /// <summary>
    /// Display text for each language. Each entry's langId matches a LanguageOption case in
    /// ChangeLanguage.
    /// </summary>
    private List<LangData> _langOptionData = new List<LangData> {
        new LangData((int)LanguageOption.LANG_ZHTW,"Traditional Chinese"),
        new LangData((int)LanguageOption.LANG_ZHCN,"Simplified Chinese")
    };
    /// <summary>
    /// Stays null until the login type page is first shown. SettingLoginTypeOption uses this null
    /// as its build-once guard.
    /// </summary>
    private List<LoginTypeData> _loginTypeData;
    /// <summary>
    /// Only the Facebook entry with id 1 exists. ChangeLogin handles ids 1 and 10, and any other id
    /// only logs an error.
    /// </summary>
    private List<LoginData> _loginOptionData = new List<LoginData> {
        new LoginData ( 1 , "fb" , string.Empty )
    };

    private string _nickName;
    private string _serverInfo;

    public TitlePageWnd( ProcBase proc ) : base( proc ) {
        _prefabName = "TitlePage_Center_Main";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = false;
        _pixelPerfect = false;

        // The as-cast yields null when the proc is not a ProcTitlePage. Every later use of
        // _loginTypeId then throws a NullReferenceException, so this window needs a ProcTitlePage
        // owner.
        _parentProc = _proc as ProcTitlePage;
    }

    /// <summary>
    /// Order matters here. The popup wrapper must capture the background size before anything
    /// resizes it. _baseBtnSprite and _commonAtlas must be set before the option builders read
    /// them. The saved nickname must be loaded before SettingAccountInfo runs on the main page.
    /// </summary>
    protected override void V_Create() {

        SetOrderWithDepth ( DEPTH_LEVEL_TOP_MINUS_1 );


        _mainPage = _panelGameObj.transform.Find ( "Main_Page" ).gameObject;
        _touchText = _panelGameObj.transform.Find ( "Touch_Screen_Text" ).GetComponent<UISprite> ();
        _btnLanguage = _panelGameObj.transform.Find ( "Btn_Language" ).gameObject;
        _popup = _panelGameObj.transform.Find ( "Popup" ).gameObject;
        _playerUidPopup = _panelGameObj.transform.Find ( "PlayerUID" ).gameObject;
        _playerUidInfo = _playerUidPopup.GetComponent<UILabel> ();


        _langUIBtn = _btnLanguage.GetComponent<UIButton> ();
        _langBtnSprite = _btnLanguage.GetComponent<UISprite> ();


        // The templates are hidden so that only their clones appear. Each builder activates its
        // own clones.
        _titlePagePopup = new TitlePagePopup ( _popup );

        _titlePagePopup.baseBtn.SetActive ( false );
        _titlePagePopup.baseLoginOptionBtn.SetActive ( false );
        _baseBtnSprite = _titlePagePopup.baseBtn.transform.Find ( "Sprite" ).GetComponent<UISprite> ();
        _baseLoginOptionBtnSprite = _titlePagePopup.baseLoginOptionBtn.transform.Find ( "Sprite" ).GetComponent<UISprite> ();

        // The touch prompt's atlas serves as the fallback atlas for login buttons that have no
        // platform icon and for the dev button.
        _commonAtlas = _touchText.atlas;

        SettingLanguageOption ( _titlePagePopup.baseBtn , _titlePagePopup.btnArea );
        SettingLoginOption ( _titlePagePopup.baseLoginOptionBtn , _titlePagePopup.btnArea );

        // Loads the saved login type and nickname, and applies or seeds the music and sound
        // settings.
        SetLoginInfo ();
        SettingMusic ();


        // This only records the state. The main page widgets keep whatever visibility the prefab
        // gave them until ShowDisplay runs.
        _nowTitlePageType = TitlePageWndType.MAIN_PAGE;


        float fScale = GameProcMgrBase.fManualHeightScale;

        // Shifts the prompt, the language button and the account label down by 80 units times the
        // manual height scale. With a scale of 1.5 each one moves down 120 units.
        _touchText.gameObject.transform.localPosition -= new Vector3 ( 0 , 80 * fScale , 0 );
        _btnLanguage.transform.localPosition -= new Vector3 ( 0 , 80 * fScale , 0 );
        _playerUidInfo.transform.localPosition -= new Vector3 ( 0 , 80 * fScale , 0 );


        // The dev button is created only when the stored value is exactly the string "1".
        if ( PlayerPrefsManager.HasPlayerPrefsData ( "_dev/showDevBtn" ) == true ) {
            if ( PlayerPrefsManager.GetPlayerPrefsData ( "_dev/showDevBtn" ).Equals ( "1" ) ) {
                SettingDevBtn ( _titlePagePopup.baseLoginOptionBtn );
            }
        }
    }

    /// <summary>
    /// Builds one clone of optionObj per _langOptionData entry and stacks them vertically, starting
    /// a quarter of the background height above the background's centre. Each clone is named, keyed
    /// with its langId and labelled, then added to _langOptionObjList. Buttons are placed under
    /// parent when it is given, otherwise beside the template.
    /// </summary>
    private void SettingLanguageOption( GameObject optionObj , GameObject parent = null ) {

        int offset = 0;
        int textOffset = 10;
        int optionHigh = _baseBtnSprite.height;

        int langId = 0;
        GameObject optionButton = null;
        UILabel optionText = null;
        KeyDataScript keyDataScript = null;
        _langOptionObjList.Clear ();
        for ( int i = 0 ; i < _langOptionData.Count ; i++ ) {
            langId = _langOptionData[i].langId;

            optionButton = CloneObj ( optionObj , parent != null ? parent.transform : optionObj.transform.parent );
            optionButton.SetActive ( true );

            // Each row sits textOffset + optionHigh lower than the one before. With a background
            // height of 400 and a template height of 60, row 0 is at background y + 100 and row 1
            // at background y + 30. Because height / 4 is integer division, a height of 402 also
            // gives 100.
            optionButton.transform.localPosition = new Vector3 ( _titlePagePopup.background.transform.localPosition.x ,
                                                                 _titlePagePopup.background.transform.localPosition.y +
                                                                 _titlePagePopup.background.height / 4 -
                                                                 offset -
                                                                 i * ( textOffset + optionHigh ) ,
                                                                 0 );


            optionText = optionButton.transform.FindChild ( "Text" ).GetComponent<UILabel> ();

            optionButton.name = "LangOption" + langId;


            // A clone keeps the template's KeyDataScript if the template has one. Otherwise the
            // script is added so that every option button carries its key.
            keyDataScript = optionButton.GetComponent<KeyDataScript> ();
            if ( keyDataScript == null ) {
                optionButton.AddComponent<KeyDataScript> ();
                keyDataScript = optionButton.GetComponent<KeyDataScript> ();
            }

            keyDataScript.key = langId;

            optionText.text = _langOptionData[i].langText;

            keyDataScript.stringKey = _langOptionData[i].langText;

            _langOptionObjList.Add ( optionButton );
        }
    }

    /// <summary>
    /// Same vertical layout as SettingLanguageOption, but for the quick-login and platform-login
    /// choices. ShowDisplay calls it on every visit to LOGIN_TYPE_PAGE.
    /// </summary>
    private void SettingLoginTypeOption(GameObject optionObj , GameObject parent = null) {
        // After the first build, later calls return here, so repeated visits reuse the same
        // buttons instead of cloning more. The texts are read from DefConst.DefString only once,
        // on that first build.
        if ( _loginTypeData != null ) {
            return;
        }

        _loginTypeData = new List<LoginTypeData> {
            new LoginTypeData((int)LoginType.QUICK_LOGIN,DefConst.DefString.QuickLogin),
            new LoginTypeData((int)LoginType.SNS_LOGIN,DefConst.DefString.PlatformLogin)
        };


        int offset = 0;
        int textOffset = 10;
        int optionHigh = _baseBtnSprite.height;

        int loginTypeId = 0;
        GameObject optionButton = null;
        UILabel optionText = null;
        KeyDataScript keyDataScript = null;
        _loginTypeObjList.Clear ();
        for ( int i = 0 ; i < _loginTypeData.Count ; i++ ) {
            loginTypeId = _loginTypeData[i].LoginTypeId;

            optionButton = CloneObj ( optionObj , parent != null ? parent.transform : optionObj.transform.parent );
            optionButton.SetActive ( true );

            optionButton.transform.localPosition = new Vector3 ( _titlePagePopup.background.transform.localPosition.x ,
                                                                 _titlePagePopup.background.transform.localPosition.y +
                                                                 _titlePagePopup.background.height / 4 -
                                                                 offset -
                                                                 i * ( textOffset + optionHigh ) ,
                                                                 0 );


            optionText = optionButton.transform.FindChild ( "Text" ).GetComponent<UILabel> ();

            optionButton.name = "LoginTypeOption" + loginTypeId;


            keyDataScript = optionButton.GetComponent<KeyDataScript> ();
            if ( keyDataScript == null ) {
                optionButton.AddComponent<KeyDataScript> ();
                keyDataScript = optionButton.GetComponent<KeyDataScript> ();
            }

            keyDataScript.key = loginTypeId;

            optionText.text = _loginTypeData[i].LoginTypeText;

            keyDataScript.stringKey = _loginTypeData[i].LoginTypeText;

            _loginTypeObjList.Add ( optionButton );
        }
    }
    /// <summary>
    /// Lays the platform login buttons out in a grid of up to four per row, centred vertically
    /// around 0. It also computes how tall the popup and how high its title must be for that row
    /// count, and stores both for OpenLoginTypePopup.
    /// </summary>
    private void SettingLoginOption(GameObject optionObj , GameObject parent = null) {
        int optionAmount = _loginOptionData.Count;

        int textOffset = 146;
        int heightOffset = 64;
        int columnSignInOptionAmount = 4;
        int signInOptionPaddingH = 30;
        int signInOptionPaddingV = 20;
        int rowAmount = 0;

        // Rounds up to whole rows: one option gives 1 row, four give 1, five give 2. With no
        // options rowAmount is 0, so the loops never run and the stored height and title position
        // stay 0 and Vector3.zero.
        rowAmount = optionAmount / columnSignInOptionAmount;

        if ( optionAmount % columnSignInOptionAmount != 0 ) {
            rowAmount++;
        }


        // The first row starts 80 units higher for each extra row. With 2 rows the top row sits at
        // y = 80, and each later row moves down by the sprite height plus 20.
        Vector3 firstRowFirstOptionPos = new Vector3 ( -205 , 80 * ( rowAmount - 1 ) , 0 );
        int loginId = 0;
        GameObject optionButton = null;
        UISprite optionSprite = null;
        UILabel optionText = null;
        string loginSpriteName = null;
        KeyDataScript keyDataScript = null;

        int _loginOptionBgOriginalScaleY = 0;
        Vector3 _loginTitleOriginalPos = Vector3.zero;

        _loginOptionObjList.Clear ();
        for ( int j = 0 ; j < rowAmount ; j++ ) {
            for ( int i = 1 ; i <= columnSignInOptionAmount ; i++ ) {
                // Stops the last row once the running index passes the option count. For example,
                // with 5 options row 1 places only one button.
                if ( columnSignInOptionAmount * j + i > optionAmount ) {
                    break;
                }
                loginId = _loginOptionData[i - 1].loginId;

                optionButton = CloneObj ( optionObj , parent != null ? parent.transform : optionObj.transform.parent );
                optionButton.SetActive ( true );

                optionSprite = optionButton.transform.FindChild ( "Sprite" ).GetComponent<UISprite> ();
                optionText = optionButton.transform.FindChild ( "Text" ).GetComponent<UILabel> ();
                optionButton.name = "LoginOption" + loginId;

                // Columns step right by the sprite width plus 30. With a sprite width of 120, the
                // columns sit at x = -205, -55, 95 and 245.
                optionButton.transform.localPosition = new Vector3 ( firstRowFirstOptionPos.x + ( optionSprite.width + signInOptionPaddingH ) * ( i - 1 ) ,
                                                                     firstRowFirstOptionPos.y - ( optionSprite.height + signInOptionPaddingV ) * j ,
                                                                     firstRowFirstOptionPos.z );


                keyDataScript = optionButton.GetComponent<KeyDataScript> ();
                if ( keyDataScript == null ) {
                    optionButton.AddComponent<KeyDataScript> ();
                    keyDataScript = optionButton.GetComponent<KeyDataScript> ();
                }
                keyDataScript.key = loginId;
                // The string key is the PlatformDefinition enum name for this id. For an id that
                // is not defined in the enum, ToString gives the number as text.
                keyDataScript.stringKey = ( ( PlatformDefinition ) loginId ).ToString ();

                loginSpriteName = "login_icon_" + _loginOptionData[i - 1].loginText;
                optionText.enabled = true;
                optionSprite.enabled = true;
                // When the atlas has a platform icon such as "login_icon_fb", only the icon shows.
                // Otherwise the generic bind icon is used from the common atlas, with the login
                // text shown as a label over it.
                if ( optionSprite.atlas.GetSprite ( loginSpriteName ) != null ) {
                    optionText.gameObject.SetActive ( false );
                    optionSprite.gameObject.SetActive ( true );
                    optionSprite.spriteName = loginSpriteName;
                }
                else {
                    optionText.gameObject.SetActive ( true );
                    optionSprite.gameObject.SetActive ( true );
                    optionSprite.atlas = _commonAtlas;
                    optionSprite.spriteName = "other_bind_icon";
                    optionText.text = _loginOptionData[i - 1].loginText;
                }

                _loginOptionObjList.Add ( optionButton );
            }

            // Each extra row adds 146 to the popup height and raises the title by 64. With 2 rows
            // the height is the original height + 146 and the title sits 64 above its original
            // position. The values from the last row processed win.
            _loginOptionBgOriginalScaleY = ( int ) ( _titlePagePopup.login_BgOriginalScale.y + ( textOffset * j ) );
            _loginTitleOriginalPos = new Vector3 ( _titlePagePopup.login_TitleOriginalPos.x , _titlePagePopup.login_TitleOriginalPos.y + heightOffset * j , _titlePagePopup.login_TitleOriginalPos.z );
        }

        _loginOptionBgHeight = _loginOptionBgOriginalScaleY;
        _loginOptionTitlePos = _loginTitleOriginalPos;
    }

    /// <summary>
    /// Applies the stored music and sound switches. The stored text is converted to an int and then
    /// to a bool, so any non-zero value enables the channel. When a key is missing, "1" is written
    /// for it and AudioMgr is not called on that run.
    /// </summary>
    private void SettingMusic() {
        int music;
        if ( PlayerPrefsManager.HasPlayerPrefsData ( "_dev/music" ) ) {
            music = Convert.ToInt32 ( PlayerPrefsManager.GetPlayerPrefsData ( "_dev/music" ) );
            AudioMgr.Instance.MusicEnable ( Convert.ToBoolean ( music ) );
        }
        else {
            PlayerPrefsManager.SetPlayerPrefsData ( "1" , "_dev/music" );
        }


        int sound;
        if ( PlayerPrefsManager.HasPlayerPrefsData ( "_dev/sound" ) ) {
            sound = Convert.ToInt32 ( PlayerPrefsManager.GetPlayerPrefsData ( "_dev/sound" ) );
            AudioMgr.Instance.SoundEnable ( Convert.ToBoolean ( sound ) );
        }
        else {
            PlayerPrefsManager.SetPlayerPrefsData ( "1" , "_dev/sound" );
        }
    }

    protected override void V_Destroy() {
        if ( _fbEventListenerObj != null ) {
            UnityEngine.Object.Destroy ( _fbEventListenerObj );
        }
    }

    /// <summary>
    /// Runs the page state machine. Clicking _mainPage acts as a back action inside the popups:
    /// from LOGIN_PAGE it goes back to LOGIN_TYPE_PAGE, and from the other popups it returns to
    /// MAIN_PAGE. The method always returns false.
    /// </summary>
    protected override bool V_OnNguiWndEvent( aNguiEvent e ) {
        // While input is locked, every click is ignored.
        if ( MainBaseBehaviour.procMgr.IsLockInput () ) {
            return false;
        }

        if ( e.eventType == NguiEventType.onClick ) {

            // The dev button is checked before the page dispatch, so it works on any page. If the
            // button was never created, _testBtn is null and this comparison is false.
            if ( e.fromGameObj.Equals ( _testBtn ) ) {
                SwitchToServerList ();
                return false;
            }


            if ( _nowTitlePageType == TitlePageWndType.MAIN_PAGE ) {
                if ( e.fromGameObj.Equals ( _mainPage ) ) {
                    // With stored login info, a tap on the main page logs in straight away using
                    // the saved type. Without it, the tap opens the quick/platform choice popup.
                    if ( LoginManager.HasInfoForLogin () ) {
                        LoginByOnClickHasAccount ();
                    }
                    else {
                        _nowTitlePageType = TitlePageWndType.LOGIN_TYPE_PAGE;
                        ShowDisplay ( _nowTitlePageType );
                    }
                }
                else if ( e.fromGameObj.Equals ( _btnLanguage ) ) {
                    _nowTitlePageType = TitlePageWndType.LANGUAGE_PAGE;
                    ShowDisplay ( _nowTitlePageType );
                }

            }
            else if ( _nowTitlePageType == TitlePageWndType.LOGIN_TYPE_PAGE ) {
                if ( e.fromGameObj.Equals ( _mainPage ) ) {
                    _nowTitlePageType = TitlePageWndType.MAIN_PAGE;
                    ShowDisplay ( _nowTitlePageType );
                }
                else {
                    for ( int i = 0 ; i < _loginTypeObjList.Count ; i++ ) {
                        if ( e.fromGameObj.Equals ( _loginTypeObjList[i] ) ) {
                            KeyDataScript keyDataScript = e.fromGameObj.GetComponent<KeyDataScript> ();
                            ChooseLogin ( keyDataScript.key );
                        }
                    }
                }
            }
            else if ( _nowTitlePageType == TitlePageWndType.LANGUAGE_PAGE ) {
                if ( e.fromGameObj.Equals ( _mainPage ) ) {
                    _nowTitlePageType = TitlePageWndType.MAIN_PAGE;
                    ShowDisplay ( _nowTitlePageType );
                }
                else {
                    for ( int i = 0 ; i < _langOptionObjList.Count ; i++ ) {
                        if ( e.fromGameObj.Equals ( _langOptionObjList[i] ) ) {
                            // The language is applied first, and then the window returns to the
                            // main page, which refreshes the language button sprite.
                            KeyDataScript keyDataScript = e.fromGameObj.GetComponent<KeyDataScript> ();
                            ChangeLanguage ( keyDataScript.key );

                            _nowTitlePageType = TitlePageWndType.MAIN_PAGE;
                            ShowDisplay ( _nowTitlePageType );
                        }
                    }
                }
            }
            else if ( _nowTitlePageType == TitlePageWndType.LOGIN_PAGE ) {
                if ( e.fromGameObj.Equals ( _mainPage ) ) {
                    _nowTitlePageType = TitlePageWndType.LOGIN_TYPE_PAGE;
                    ShowDisplay ( _nowTitlePageType );
                }
                else {
                    for ( int i = 0 ; i < _loginOptionObjList.Count ; i++ ) {
                        if ( e.fromGameObj.Equals ( _loginOptionObjList[i] ) ) {
                            KeyDataScript keyDataScript = e.fromGameObj.GetComponent<KeyDataScript> ();
                            ChangeLogin ( keyDataScript.key );
                        }
                    }
                }
            }
            else {
                Debug.LogError ( "Error: The type isn't exist.(TitlePageType)" );
            }
        }
        return false;
    }

    /// <summary>
    /// The blink callback is registered under the key "aLoadingScreen" only while the window is
    /// visible. The FuContain checks prevent a double registration and an unregister of a missing
    /// key.
    /// </summary>
    protected override void V_postVisible( bool bVisible ) {
        if ( bVisible == true ) {
            if ( Main.Instance.FuContain ( "aLoadingScreen" ) == false ) {
                Main.Instance.FuRegCb ( "aLoadingScreen" , new MainBaseBehaviour.CB_FixedUpdate ( LoadingScreenUpdate ) );
            }
        }
        else {
            if ( Main.Instance.FuContain ( "aLoadingScreen" ) == true ) {
                Main.Instance.FuUnRegCb ( "aLoadingScreen" );
            }
        }
    }

    /// <summary>
    /// Called on each fixed update while the window is visible. Alpha moves by 0.03 per call and
    /// reverses once it passes a bound: from 1 it takes 34 calls to reach -0.02, and then it starts
    /// rising.
    /// </summary>
    public void LoadingScreenUpdate() {

        if ( textAlphaState == true ) {
            textAlpha -= 0.03f;
        }
        else if ( textAlphaState == false ) {
            textAlpha += 0.03f;
        }

        if ( textAlpha > 1 ) {
            textAlphaState = true;
        }
        else if ( textAlpha < 0 ) {
            textAlphaState = false;
        }

        if ( _touchText != null ) {
            _touchText.alpha = textAlpha;
        }
    }

    /// <summary>
    /// HideDisplay runs first so that exactly one page's widgets end up active. Every Hide method
    /// disables the shared background and frame and resets its size, and only the chosen Open
    /// method turns them back on.
    /// </summary>
    public void ShowDisplay( TitlePageWndType titlePageWndType ) {
        HideDisplay ();

        switch ( titlePageWndType ) {
            case TitlePageWndType.MAIN_PAGE:
                ShowFunctionWnd ();
                break;
            case TitlePageWndType.LANGUAGE_PAGE:
                OpenLanguagePopup ();
                break;
            case TitlePageWndType.LOGIN_TYPE_PAGE:
                SettingLoginTypeOption ( _titlePagePopup.baseBtn , _titlePagePopup.btnArea );
                OpenLoginPopup ();
                break;
            case TitlePageWndType.LOGIN_PAGE:
                OpenLoginTypePopup ();
                break;
            default:
                Debug.LogError ( "The Type is not exist." );
                break;
        }
    }
    public void HideDisplay() {
        HideFunctionWnd ();
        HideLanguagePopup ();
        HideLoginPopup ();
        HideLoginTypePopup ();
    }

    /// <summary>
    /// Shows the main page widgets, rebuilds the welcome text from the saved nickname, and picks
    /// the language button sprite from the current language code. Any code other than "TW" or "CN"
    /// leaves the sprite unchanged.
    /// </summary>
    private void ShowFunctionWnd() {
        _touchText.gameObject.SetActive ( true );
        _touchText.alpha = 1;
        _playerUidPopup.SetActive ( true );
        SettingAccountInfo ();
        _langUIBtn.isEnabled = true;
        _btnLanguage.SetActive ( true );

        _nowLanguageStr = LanguageMgr.instance.getLanguageDef ();
        if ( _nowLanguageStr == "TW" ) {
            _langBtnSprite.spriteName = "login_btn_lan_tw";
        }
        else if ( _nowLanguageStr == "CN" ) {
            _langBtnSprite.spriteName = "login_btn_lan_cn";
        }
    }
    /// <summary>
    /// Hides the main page widgets and disables the language button, so clicks on it have no effect
    /// while a popup is open.
    /// </summary>
    private void HideFunctionWnd() {
        _touchText.gameObject.SetActive ( false );
        _touchText.alpha = 0;
        _playerUidPopup.SetActive ( false );
        _langUIBtn.isEnabled = false;
        _btnLanguage.SetActive ( false );
    }

    /// <summary>
    /// Restores the popup to its captured size and draws the frame 40 units larger than the
    /// background, so a 500x300 background gets a 540x340 frame. The box collider is resized to
    /// match the background.
    /// </summary>
    private void OpenLanguagePopup() {
        _titlePagePopup.background.enabled = true;
        _titlePagePopup.background.width = ( int ) _titlePagePopup.login_BgOriginalScale.x;
        _titlePagePopup.background.height = ( int ) _titlePagePopup.login_BgOriginalScale.y;

        _titlePagePopup.frame.width = _titlePagePopup.background.width + 40;
        _titlePagePopup.frame.height = _titlePagePopup.background.height + 40;

        BoxCollider boxCollider = _titlePagePopup.background.gameObject.collider as BoxCollider;
        if ( boxCollider != null ) {
            boxCollider.size = new Vector3 ( _titlePagePopup.background.width ,
                                             _titlePagePopup.background.height ,
                                             0 );
        }
        _titlePagePopup.frame.enabled = true;

        _titlePagePopup.title.text = null;

        foreach ( GameObject optionObj in _langOptionObjList ) {
            optionObj.SetActive ( true );
        }
    }
    private void HideLanguagePopup() {
        _titlePagePopup.background.enabled = false;
        _titlePagePopup.frame.enabled = false;

        _titlePagePopup.title.text = null;

        foreach ( GameObject optionObj in _langOptionObjList ) {
            optionObj.SetActive ( false );
        }
    }

    /// <summary>
    /// Sizes the popup the same way as OpenLanguagePopup, clears the title and shows the
    /// quick/platform choice buttons.
    /// </summary>
    private void OpenLoginPopup() {
        _titlePagePopup.background.enabled = true;
        _titlePagePopup.frame.enabled = true;

        _titlePagePopup.title.text = null;

        _titlePagePopup.background.width = ( int ) _titlePagePopup.login_BgOriginalScale.x;
        _titlePagePopup.background.height = ( int ) _titlePagePopup.login_BgOriginalScale.y;
        _titlePagePopup.frame.width = _titlePagePopup.background.width + 40;
        _titlePagePopup.frame.height = _titlePagePopup.background.height + 40;

        BoxCollider boxCollider = _titlePagePopup.background.gameObject.collider as BoxCollider;
        if ( boxCollider != null ) {
            boxCollider.size = new Vector3 ( _titlePagePopup.background.width ,
                                             _titlePagePopup.background.height ,
                                             0 );
        }

        foreach ( GameObject optionObj in _loginTypeObjList ) {
            optionObj.SetActive ( true );
        }
    }
    /// <summary>
    /// Besides hiding the choice buttons, this resets the background size but leaves the frame size
    /// as it is.
    /// </summary>
    private void HideLoginPopup() {
        _titlePagePopup.background.enabled = false;
        _titlePagePopup.frame.enabled = false;

        _titlePagePopup.title.text = null;

        _titlePagePopup.background.width = ( int ) _titlePagePopup.login_BgOriginalScale.x;
        _titlePagePopup.background.height = ( int ) _titlePagePopup.login_BgOriginalScale.y;

        foreach ( GameObject optionObj in _loginTypeObjList ) {
            optionObj.SetActive ( false );
        }
    }

    /// <summary>
    /// Shows the platform button grid. The background is 610 wide and uses the height computed in
    /// SettingLoginOption, the frame is 40 larger, and the title moves to the position computed
    /// there.
    /// </summary>
    private void OpenLoginTypePopup() {
        _titlePagePopup.background.enabled = true;
        _titlePagePopup.frame.enabled = true;

        _titlePagePopup.title.text = DefConst.DefString.LoginByPlatform;
        _titlePagePopup.title.gameObject.transform.localPosition = _loginOptionTitlePos;

        _titlePagePopup.background.width = 610;
        _titlePagePopup.background.height = _loginOptionBgHeight;

        _titlePagePopup.frame.width = _titlePagePopup.background.width + 40;
        _titlePagePopup.frame.height = _titlePagePopup.background.height + 40;

        BoxCollider boxCollider = _titlePagePopup.background.gameObject.collider as BoxCollider;
        if ( boxCollider != null ) {
            boxCollider.size = new Vector3 ( _titlePagePopup.background.width ,
                                             _titlePagePopup.background.height ,
                                             0 );
        }

        foreach ( GameObject optionObj in _loginOptionObjList ) {
            optionObj.SetActive ( true );
        }
    }
    /// <summary>
    /// Moves the title back to its captured position. This is the only Hide method that does so,
    /// undoing the move made in OpenLoginTypePopup.
    /// </summary>
    private void HideLoginTypePopup() {
        _titlePagePopup.background.enabled = false;
        _titlePagePopup.frame.enabled = false;

        _titlePagePopup.title.text = null;
        _titlePagePopup.title.gameObject.transform.localPosition = _titlePagePopup.login_TitleOriginalPos;

        _titlePagePopup.background.width = ( int ) _titlePagePopup.login_BgOriginalScale.x;
        _titlePagePopup.background.height = ( int ) _titlePagePopup.login_BgOriginalScale.y;

        foreach ( GameObject optionObj in _loginOptionObjList ) {
            optionObj.SetActive ( false );
        }
    }

    /// <summary>
    /// Instantiates baseObj under parentTran, or under baseObj's own parent when parentTran is
    /// null. The clone's local scale, position and rotation are copied from baseObj's parent
    /// transform, not from baseObj itself. Callers overwrite the position afterwards.
    /// </summary>
    private GameObject CloneObj( GameObject baseObj , Transform parentTran = null ) {
        GameObject obj = ( ( UnityEngine.GameObject ) ( UnityEngine.GameObject.Instantiate ( baseObj ) ) );

        obj.transform.parent = parentTran != null ? parentTran : baseObj.transform.parent;
        obj.transform.localScale = baseObj.transform.parent.localScale;
        obj.transform.localPosition = baseObj.transform.parent.localPosition;
        obj.transform.localRotation = baseObj.transform.parent.localRotation;

        return obj;
    }

    /// <summary>
    /// Reads the login server path and the saved login type and nickname. A missing or empty login
    /// type only logs a warning and leaves _loginTypeId unchanged on the parent proc.
    /// </summary>
    private void SetLoginInfo() {
        _serverInfo = UjApplicationSetting.LoginPath;

        if ( PlayerPrefsManager.HasPlayerPrefsData ( "_dev/loginType" ) ) {
            string loginType = PlayerPrefsManager.GetPlayerPrefsData ( "_dev/loginType" );
            if ( string.IsNullOrEmpty ( loginType ) ) {
                Debug.LogWarning ( "loginType is null" );
            }
            else {
                // Convert.ToInt32 throws a FormatException if the stored text is not a number.
                _loginTypeId = Convert.ToInt32 ( loginType );
            }
        }
        else {
            Debug.LogWarning ( string.Format ( "The PlayerPrefs is not exist(Key:{0})" , "_dev/loginType" ) );
        }

        if ( PlayerPrefsManager.HasPlayerPrefsData ( "_dev/nickName" ) ) {
            string nickName = PlayerPrefsManager.GetPlayerPrefsData ( "_dev/nickName" );
            // The nickname is stored URL-escaped and decoded here. A missing entry gives an empty
            // name, which SettingAccountInfo turns into the welcome text for new players.
            _nickName = WWW.UnEscapeURL ( nickName );
        }
        else {
            _nickName = string.Empty;
        }
    }

    /// <summary>
    /// An empty nickname gets the generic welcome text. Otherwise the nickname is formatted into
    /// the welcome-back text.
    /// </summary>
    private void SettingAccountInfo() {
        string infoMsg = null;
        if ( string.IsNullOrEmpty ( _nickName ) ) {
            infoMsg = DefConst.DefString.WelcomeToDcatWorld;
        }
        else {
            infoMsg = string.Format ( DefConst.DefString.WelcomeBack , _nickName );
        }

        _playerUidInfo.text = infoMsg;
    }

    #region Login Option
    /// <summary>
    /// Works only when the proc manager reports that loading is possible. Otherwise it shows the
    /// NowLoading message box. The server URL is set before LoginManager.LoginByOneClick is called.
    /// </summary>
    private void LoginByOnClickNoAccount() {
        if ( MainBaseBehaviour.procMgr.CanLoadIn ) {
            AudioMgr.Instance.Play2DSound ( DefConst.GUI_Sound_SignIn );
            MainBaseBehaviour.procMgr.ShowLoadingCircle ( DefConst.DefString.NowLoading , false );

            // don't has platform , use quick login
            _loginTypeId = 9;

            MainBaseBehaviour.netMgr.SetGameServerURL ( _serverInfo );
            LoginManager.LoginByOneClick ();
        }
        else {
            MainBaseBehaviour.procMgr.ShowMsgBox ( null , DefConst.DefString.NowLoading , new string[] { DefConst.DefString.Confirm } );
        }
    }
    /// <summary>
    /// Re-reads the saved login type and routes it: 9 goes to one-click login and 1 to Facebook
    /// login. The server URL is set before either call.
    /// </summary>
    private void LoginByOnClickHasAccount() {
        if ( MainBaseBehaviour.procMgr.CanLoadIn ) {
            AudioMgr.Instance.Play2DSound ( DefConst.GUI_Sound_SignIn );
            MainBaseBehaviour.procMgr.ShowLoadingCircle ( DefConst.DefString.NowLoading , false );

            _loginTypeId = Convert.ToInt32 ( PlayerPrefsManager.GetPlayerPrefsData ( "_dev/loginType" ) );


            MainBaseBehaviour.netMgr.SetGameServerURL ( _serverInfo );

            if ( _loginTypeId == 9 ) {
                LoginManager.LoginByOneClick ();
            }
            else if ( _loginTypeId == 1 ) {
                LoginManager.LoginByFacebook ( false );
            } else if ( _loginTypeId == 10 ) {
            } else {
                Debug.LogError ( "Error: The login Type is not exist." );
            }
        }
        else {
            MainBaseBehaviour.procMgr.ShowMsgBox ( null , DefConst.DefString.NowLoading , new string[] { DefConst.DefString.Confirm } );
        }
    }

    /// <summary>
    /// The quick choice logs in at once. The platform choice moves the window to the platform
    /// button grid.
    /// </summary>
    private void ChooseLogin( int loginTypeId ) {
        if ( loginTypeId == ( int ) LoginType.QUICK_LOGIN ) {
            LoginByOnClickNoAccount ();
        }
        else if ( loginTypeId == ( int ) LoginType.SNS_LOGIN ) {
            _nowTitlePageType = TitlePageWndType.LOGIN_PAGE;
            ShowDisplay ( _nowTitlePageType );
        }
        else {
            Debug.LogError ( "Do not have this type" );
        }
    }
    #endregion

    /// <summary>
    /// Maps a LanguageOption value to a language code and hands it to the proc manager. Choosing
    /// the language that is already current returns early without reloading.
    /// </summary>
    private void ChangeLanguage( int langId ) {
        string careerStr = null;
        switch ( ( LanguageOption ) langId ) {
            case LanguageOption.LANG_ZHTW:
                careerStr = "TW";
                break;
            case LanguageOption.LANG_ZHCN:
                careerStr = "CN";
                break;
            default:
                Debug.LogError ( "Error: The type isn't exist.(langId)" );
                break;
        }

        if ( _nowLanguageStr.Equals ( careerStr ) ) {
            return;
        }
        _nowLanguageStr = careerStr;

        MainBaseBehaviour.procMgr.ChangeLanguage ( _nowLanguageStr );
    }

    #region Login & Sign In
    /// <summary>
    /// Handles a platform button. For Facebook, the window subscribes to the session-opened and
    /// login-failed events before the login starts, so the result reaches this window. Both
    /// handlers remove both subscriptions, so a later click subscribes again without doubling them.
    /// </summary>
    private void ChangeLogin( int loginID ) {
        switch ( loginID ) {
            case 1: {
                    FacebookManager.sessionOpenedEvent += titlePageSessionOpenedEvent;
                    FacebookManager.loginFailedEvent += titlePageLoginFailedEvent;

                    _loginTypeId = 1;

                    MainBaseBehaviour.netMgr.SetGameServerURL ( _serverInfo );
                    LoginManager.LoginByFacebook ( false );
                }
                break;
            // Records login type 10, shows a fixed message box and sets the server URL.
            case 10: {
                    string infoMsg = "UJ登入";
                    MainBaseBehaviour.procMgr.ShowMsgBox ( null , infoMsg , new string[] { DefConst.DefString.Confirm } );

                    _loginTypeId = 10;
                    MainBaseBehaviour.netMgr.SetGameServerURL ( _serverInfo );
                }
                break;
            default:
                Debug.LogError ( "Error: The type isn't exist.(LoginOption)" );
                break;
        }
    }

    /// <summary>
    /// After a Facebook session opens, the Android access token is used to request the hashed
    /// account id, a loading circle is shown and the window returns to the main page. Unsubscribing
    /// here keeps the handler from firing on a later session.
    /// </summary>
    private void titlePageSessionOpenedEvent() {
        Debug.Log ( "Successfully logged in to Facebook" );

        string accessToken = FacebookAndroid.getAccessToken ();
        Debug.Log ( "session token received" );

        LoginManager.RequestHashedAccountIdBySns ( PlatformDefinition.Facebook , accessToken );
        MainBaseBehaviour.procMgr.ShowLoadingCircle ( DefConst.DefString.NowLoading , false );

        _nowTitlePageType = TitlePageWndType.MAIN_PAGE;
        ShowDisplay ( _nowTitlePageType );

        FacebookManager.sessionOpenedEvent -= titlePageSessionOpenedEvent;
        FacebookManager.loginFailedEvent -= titlePageLoginFailedEvent;
    }

    /// <summary>
    /// On a Facebook login failure, the window logs the error, returns to the main page, shows the
    /// login failed message and drops both event subscriptions.
    /// </summary>
    private void titlePageLoginFailedEvent( P31Error error ) {
        string infoMsg = string.Format ( "LoginFailed ErrorInfo: {0}" , error );
        Debug.Log ( infoMsg );

        _nowTitlePageType = TitlePageWndType.MAIN_PAGE;
        ShowDisplay ( _nowTitlePageType );
        MainBaseBehaviour.procMgr.ShowMsgBox ( null , DefConst.DefString.loginFailed , new string[] { DefConst.DefString.Confirm } );


        FacebookManager.sessionOpenedEvent -= titlePageSessionOpenedEvent;
        FacebookManager.loginFailedEvent -= titlePageLoginFailedEvent;
    }
    #endregion

    #region Add x Button
    GameObject _testBtn;
    /// <summary>
    /// Clones the login option template into a "Dev" button that uses the generic bind icon. The
    /// button is reparented to the panel root, placed at (260, 350), and stored in _testBtn for the
    /// click handler.
    /// </summary>
    private void SettingDevBtn( GameObject optionObj ) {
        GameObject optionButton = CloneObj ( optionObj , null );
        optionButton.SetActive ( true );

        UISprite optionSprite = optionButton.transform.FindChild ( "Sprite" ).GetComponent<UISprite> ();
        UILabel optionText = optionButton.transform.FindChild ( "Text" ).GetComponent<UILabel> ();
        optionButton.name = "DevBtn";
        optionButton.transform.parent = _panelGameObj.transform;

        optionText.text = "Dev";
        optionSprite.atlas = _commonAtlas;
        optionSprite.spriteName = "other_bind_icon";

        optionButton.transform.localPosition = new Vector3 ( 260 , 350 , 0 );

        _testBtn = optionButton;
    }


    #endregion

    #region Speed for test
    GameObject _fbEventListenerObj;

    /// <summary>
    /// Dev shortcut with three paths. With the network on and server selection on, it switches to
    /// the server list proc. With the network on and selection skipped, it logs in as the
    /// auto-login user. With the network off, it simulates local data loading.
    /// </summary>
    private void SwitchToServerList() {
        if ( MainBaseBehaviour.procMgr.CanLoadIn ) {

            if ( GlobalData.instance.USE_NETWORK == true ) {
                if ( GlobalData.instance.SKIP_SELECT_SERVER == false ) {
                    MainBaseBehaviour.procMgr.switchToProc ( eProcID.ServerList , null );

                    Main.Instance.backgroundMgr.ShowByProcID ();
                    Main.Instance.backgroundMgr.BakcgroundVisable = true;
                }
                else {
                    // The auto-login name and the login path are stored in gDefines and the dev
                    // account prefs. The source field is set to "0", and the server URL is set
                    // before the command is built.
                    string loginName = GlobalData.instance.AUTO_LOGIN_USER_NAME;
                    string loginSrv = UjApplicationSetting.LoginPath;

                    gDefines.LoginName = loginName;
                    gDefines.LoginSrv = loginSrv;
                    gDefines.SnsSrc = "0";

                    DevPrefsMgr.SetAccount ( loginName );

                    MainBaseBehaviour.netMgr.SetGameServerURL ( gDefines.LoginSrv );
                    // The command is built inside a using block, so it is disposed after its
                    // session field is set to the login name.
                    using ( CmdDeliver deliver = new CmdDeliver ( eNetCmd_Shared.SimulateToken ) ) {
                        deliver.JsonSet["session"] = gDefines.LoginName;
                    }
                }
            }
            else {

                // Offline mode: the server time is set to the local timestamp, loading data is
                // simulated, and a coroutine started on Main waits for the prefab preload to
                // finish.
                GameTime.instance.serverTime = GameTime.instance.getNowTimeStamp ();
                MainBaseBehaviour.procMgr.simulateLoadingData ();
                Main.Instance.StartCoroutine ( MainBaseBehaviour.procMgr.CheckPreLoadPrefabFinish () );
            }


        }
        else {
            MainBaseBehaviour.procMgr.ShowMsgBox ( null , DefConst.DefString.NowLoading , new string[] { DefConst.DefString.Confirm } );
        }
    }
    #endregion
}
