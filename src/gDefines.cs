/*
 * Holds battle constants, fight and effect data types, and a lazily created singleton of launch
 * settings exposed through static properties. The first read of Instance runs the constructor. On
 * a web player it parses, and possibly decrypts, the page URL's query into a key/value map and
 * copies known keys into private fields; on Android it reads a settings section through
 * ProjSettingReader. Static properties then read or write fields on that one instance, while some
 * state, such as machineInfo and activeFont, lives in plain static fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class gDefines
{
    public const int FIGHT_RULE_MAX = 256;
    public const int FIGHT_ROUND_MAX = 30;
    public const int FIGHT_TAG_MAX = 6;
    public const int FIGHT_RESISTANCE_TYPE_MAX = 6;
    public const string FIGHT_TAG_NAME = "tag_";
    public const float FIGHT_DELAY_TIME = 0.5f;
    public const int FIGHT_PANEL_MAX_SIZE = 6;
    public const int FIGHT_BIT_MASK = 1;
    public const int FIGHT_EFFECT_MAX_STEP = 3;
    public const int FIGHT_EFFECT_MAX_PART = 3;
    public const string ATLAS_END_NAME = "";
    public const float EFFECT_SET_GROUND = -0.3f;
    public const int EFFECT_MIRRO = 1;
    public const float EFFECT_SHOOT_DEL_AFTER_SEC = 0.3f;
    public const float EFFECT_CAST_DEL_AFTER_SEC = 2f;
    public const float FIGHT_INFIGHT_MOVE_DURATION = 0.3f;
    public const string FIGHT_ICON_NONE = "none";
    public const string FIGHT_ADDHP_RED = "red_";
    public const string FIGHT_ADDHP_BLUE = "blue_";
    public const int FIGHT_SHOW_HP_MAX = 6;
    public const int FIGHT_TYPE_INFIGHTER = 1;
    public const string KEY_FIGHT_CARDDATA = "cards";
    public const string KEY_FIGHT_SCRIPT = "scripts";
    public const string KEY_FIGHT_WAVEREWARDS = "waveRewards";
    public const string KEY_FIGHT_EXTRA = "extra";
    public const float RATE_CRITICAL_HIT = 1.5f;
    public const int ADDITIONAL_Effect_MAX = 100;
    public const int ADDITIONAL_Effect_MIN = -100;
    public const int RESISTANCE_MAX = 100;
    public const int RESISTANCE_MIN = -400;
    public const int FIGHTCARDMAX = 6;

    #region 预留

    /// <summary>
    /// Several values differ from their constant names; for example, RegKey_CardList holds
    /// "aLoadingCardListWnd". Search by value as well as by name.
    /// </summary>
    public class RegUpdateKey
    {
        public const string RegKey_CardList = "aLoadingCardListWnd";
        public const string Reg_Key_LoadingScreen = "aLoadingScreen";
        public const string RegKey_FightManager = "FightManager";
        public const string RegKey_MessageBox_LoadingCircle = "MessageBox_LoadingCircle";
        public const string RegKey_CheckList = "CheckListRegKey";
        public const string RegKey_CardInfo = "CardInfoRegKey";
        public const string RegKey_MailSystem = "aLoadingMailSysWnd";
        public const string RegKey_VicotrySettlement = "VicotrySettlementRegKey";
        public const string RegKey_GetCardSettlement = "GetCardSettlementRegKey";
        public const string RegKey_BattleEventGetCardSettlement = "BattleEventGetCardSettlementRegKey";
        public const string RegKey_Backpack = "BackpackRegKey";
        public const string RegKey_Achievement = "AchievementRegKey";
        public const string RegKey_MainScrollView = "MainScrollViewWnd";
        public const string RegKey_MainInputKey = "MainInputKey";
    }

    /// <summary>
    /// Carries in one object most of what FightEffectHandler takes as separate parameters, plus the
    /// attacker and defender cards and HP sliders. attSprite here is an array, while the handler
    /// takes a single GameObject.
    /// </summary>
    public class CallbackEffectArg
    {
        public EffectPartAll effPartAll;
        public FightShow_Data data;
        public int nAttTag;
        public GameObject[] objAttTag;
        public GameObject[] objDefTag;
        public GameObject[] objAttPos;
        public GameObject[] objDefPos;
        public GameObject[] attSprite;
        public GameObject[] defSprite;
        public FightCard attData;
        public FightCard[] defData;
        public UISlider[] attHpSlider;
        public UISlider[] defHpSlider;
    }

    /// <summary>
    /// Has the same fields as FightShow_Data plus nNextDramaID. The two are separate classes, so
    /// one cannot be passed where the other is expected.
    /// </summary>
    public class FightDrama_Data
    {
        public FightAct act;
        public FightAlign align;
        public FightTag AttTag;
        public int nValue;
        public int nRound;
        public int nDialogID;
        public int nNextDramaID;
        /// <summary>
        /// Holds one flag per FightTag. Tag6 is 5, so each array has 6 entries, indexed by
        /// (int)FightTag.
        /// </summary>
        public bool[] bDefTag = new bool[(int)FightTag.Tag6 + 1];
        public bool[] bCritical = new bool[(int)FightTag.Tag6 + 1];
    }

    public class FightShow_Data
    {
        public FightAct act;
        public FightAlign align;
        public FightTag AttTag;
        public int nValue;
        public int nRound;
        public int nDialogID;
        public bool[] bDefTag = new bool[(int)FightTag.Tag6 + 1];
        public bool[] bCritical = new bool[(int)FightTag.Tag6 + 1];
    }

    public class FightCard
    {
        public uint nCardID;
        public int nLevel;
        public int nHp;
        public int nAtt;
        /// <summary>
        /// FightRule numbering starts at 1, so Rule_Resurrection is 6 and the array holds 6
        /// entries, indices 0 to 5.
        /// </summary>
        public int[] nAttribute = new int[(int)FightRule.Rule_Resurrection];
        public int nSkill_LV_1;
        public int nSkill_LV_2;
        public int nRarity = (int)RARITY.SILVER;
        public int nHurt;
        public int nCurrentHp;
        public int nResistanceHurt;

        /// <summary>
        /// Copies every field into a new FightCard. nAttribute is copied element by element into
        /// the clone's own array, so changing the clone's attributes leaves the source untouched.
        /// The loop uses the source array's length but writes into the clone's fresh 6-entry array,
        /// so it requires nAttribute to keep that length.
        /// </summary>
        public gDefines.FightCard CloneData()
        {
            gDefines.FightCard clone = new gDefines.FightCard();
            clone.nCardID = nCardID;
            clone.nLevel = nLevel;
            clone.nHp = nHp;
            clone.nAtt = nAtt;
            for (int i = 0; i < nAttribute.Length; i++)
            {
                clone.nAttribute[i] = nAttribute[i];
            }
            clone.nSkill_LV_1 = nSkill_LV_1;
            clone.nSkill_LV_2 = nSkill_LV_2;
            clone.nRarity = nRarity;
            clone.nHurt = nHurt;
            clone.nCurrentHp = nCurrentHp;
            clone.nResistanceHurt = nResistanceHurt;
            return clone;
        }
    }

    public class FightWaveRewards
    {
        public uint defTag;
        public bool bGetReward;
        public int gold;
        public int card;
    }

	/// <summary>
	/// Both reward lists start empty rather than null, so callers can add to or iterate them at
	/// once.
	/// </summary>
	public class BattleEventData
	{
		public int	battleEventId;
		public int 	battleEventType;
		public string 	battleEventDescription;
		public List<PC> rewardCardList = new List<PC>();
		public List<Item> rewardItemList = new List<Item>();
	}

    #region EffectControl

    //	缓存效果数据的
    public class EffectStep
    {
        public int nID = 0;		//	效果编号
        public float fDelay = 0.0f;//	多久之后播放
        public int nTarget = 0;//	播放目标
        public int nMiro = 0;		//	镜像
        public float fDuration = 0.0f;		//	显示多久
        public float fDestroyTime = 0.0f;
    }
    public class EffectPart
    {	//	技能前准备阶段预定义一个长度3的数组
        public EffectStep[] steps = new EffectStep[3];
        /// <summary>
        /// Fills every slot with its own EffectStep, so callers can read or set steps[0] to
        /// steps[2] without null checks.
        /// </summary>
        public EffectPart()
        {
            for (int i = 0; i < steps.Length; ++i)
                steps[i] = new EffectStep();
        }
    }
    // 缓存一个技能完整的效果,用于循环使用.   一个字典
    public class EffectPartAll
    {
        public float fBlockDelay_1 = 0.0f; //  攻击阻塞时间1
        public float fBlockDelay_2 = 0.0f; //  攻击阻塞时间2
        /// <summary>
        /// Starts empty. Reading an absent key with the indexer throws KeyNotFoundException, so
        /// guard lookups with ContainsKey or TryGetValue.
        /// </summary>
        public Dictionary<int, EffectPart> parts = new Dictionary<int, EffectPart>();
    }
    
    /// <summary>
    /// KEY_COUNT follows the three real keys and so equals 3.
    /// </summary>
    public enum EffectPartKey
    {
        KEY_BEFOR = 0,
        KEY_CAST,
        KEY_END,
        KEY_COUNT,
    }

    #endregion

    /// <summary>
    /// Values start at 1, so a FightAct field left at its default is 0 and matches no member.
    /// </summary>
    public enum FightAct
    {
        NormalSkill = 1,
        SpecialSkill = 2,
        UniteSkill = 3,
        Dead = 4
    }

    /// <summary>
    /// Challenger is 0, so it is the value of any FightAlign field that is never set.
    /// </summary>
    public enum FightAlign
    {
        Challenger = 0,
        Defender = 1
    }

    /// <summary>
    /// The trailing parameters default to null, so handlers must accept calls that omit attSprite,
    /// effPartAll and objArg.
    /// </summary>
    public delegate bool FightEffectHandler(EffectStep step, FightShow_Data data
        , int nAttTag, GameObject[] objAttTag, GameObject[] objDefTag, GameObject[] objAttPos, GameObject[] objDefPos
        , GameObject attSprite = null, EffectPartAll effPartAll = null, CallbackEffectArg objArg = null/*effect特效信息*/);

    /// <summary>
    /// Values run explicitly from 0 to 14, so Max is 15, one past the last rule.
    /// </summary>
    public enum FightEffectRule
    {
        ONE_ENEMY = 0,
        ONE_ATTACKER = 1,
        SELF = 2,
        ALL_ENEMY = 3,
        ALL_SELF = 4,
        ROW_ENEMY = 5,
        ROW_SELF = 6,
        LINK = 7,
        ROW_SHOOT = 8,
        ONE_SHOOT = 9,
        LASTLAYER_ENEMY = 10,
        LASTLAYER_ALLSELF = 11,
        ONE_SHOOT_NOROTATION = 12,
        ROW_SHOOT_NOROTATION = 13,
        LASTLAYER_SELF = 14,
        Max,
    }

    public enum FightEventType
    {
        NONE = 0,
        GET_ITEM = 1,
        MEET_MONSTER = 2
    }

    public enum FightPanel
    {
        NormalPanel = 1
    }

    public enum FightPositionType
    {
        //攻防方通用
        Pos_Anchor_From = 0,	//锚点：源点
        Pos_Anchor_To,		//锚点：目标点
        //攻击方
        Pos_Anchor_Front,	//锚点：I排
        Pos_Anchor_Middle,	//锚点：II排
        Pos_Anchor_Back,	//锚点：III排
        Pos_Anchor_InfightCenter,	//锚点：IV排
        Pos_Max,
        /// <summary>
        /// An alias rather than a new value: it equals Pos_Anchor_From (0), so a switch cannot have
        /// case labels for both.
        /// </summary>
        Pos_Original = Pos_Anchor_From
    }

    public enum FightRule
    {
        Rule_AttributeAttack = 1,       //属性伤害
        Rule_DoubleHit,                 //双倍攻击
        Rule_ReduceResistanceAttack,	//无视抗性
        Rule_Vampirism,                 //吸血
        Rule_Healing,                   //补血规则
        Rule_Resurrection,              //复活规则
    }

    public delegate bool FightRuleHandler(FightShow_Data data, SkillRow skillData, GameObject[] objAttTag, GameObject[] objDefTag
        , FightCard attData, FightCard[] defData, UISlider[] attHpSlider = null, UISlider[] defHpSlider = null);

    /// <summary>
    /// Tag1 is 0, so (int)tag is a direct index into the per-tag bool arrays above.
    /// </summary>
    public enum FightTag
    {
        Tag1 = 0,
        Tag2,
        Tag3,
        Tag4,
        Tag5,
        Tag6
    }

    #endregion
	public enum eGameMode
	{
		Game,		// 游戏模式
		Develop,	// 开发模式
	}

    private bool _bMouseOnGUI;
    private bool _bMouseOnNGUI;
    private string _sMouseOnCtrl;

    private bool _buildingDebugInfo;

    public static GameObject MouseOnNguiObject = null;

    private bool _showSystemBar = true;

	private Dictionary<string, string> _urlQueryCollection;
    public static bool isEntryScene = false;



	/// <summary>
	/// Starts as Develop. parseUrl and initByProjSetting switch it to Game under their own
	/// conditions; otherwise this default stands.
	/// </summary>
	private eGameMode _gameMode  = eGameMode.Develop;
	private string	_loginSrv = string.Empty;
	private string	_loginName = string.Empty;
    private string _language = string.Empty;
    private string _exchangeScene = "scene_p007";

    /// <summary>
    /// Used when the URL has no snsSrc key: the decimal text of SnsTypeValue.Wild's integer value.
    /// </summary>
    private string _snsSrc = ((int)SnsTypeValue.Wild).ToString();

    public static DateTime recordDate;

    /// <summary>
    /// Filled only by parseUrl, from the patchHost query key; otherwise it stays empty.
    /// </summary>
    private string _patchHost = string.Empty;
	private string  _tokenKey = string.Empty;
	private string  _clientBuildVer = string.Empty;
    private string _ckcode1 = string.Empty;
    private string _ckcode2 = string.Empty;
    private string _nguiPath = string.Empty;

	/// <summary>
	/// Starts true, but both parseUrl and initByProjSetting overwrite it from _loginSrv.
	/// </summary>
	private bool _bIsFBVersion = true;
	private bool _ssl;

    public static bool bSaveUserSetting = false;   //是否保存用户设置

	public static bool showKingdomHinder = false;

    public static bool bDragCamera = false;

    private int _exchangeWaitTime = 10;

    private bool nguiloaded = false;

    private static Font _activeFont = null;

    private bool _isGM = false;

	/// <summary>
	/// Private, so the Instance getter is the only way to create the object. A web player parses
	/// the URL, Android reads the "AndroidArguments_Dev" section and sets the ProcBase and WndBase
	/// create flags, and any other platform keeps the field defaults. Screen sleep is disabled on
	/// every platform.
	/// </summary>
	private gDefines()
	{
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)			
		{
			parseUrl();
		}
		else if (Application.platform == RuntimePlatform.Android) 
		{
			initByProjSetting("AndroidArguments_Dev");
            EldaTor.ProcBase.DebugShowProcCreate = true;
            EldaTor.WndBase.DebugShowWndCreate = true;
		}
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        
	}

	//解析URL角色的所有信息:服务器名、平台、角色名等等
	private void parseUrl()
	{
		// Created before the platform check so the lookups below always have a map, which stays
		// empty when not on a web player.
		_urlQueryCollection = new Dictionary<string, string> ();
		if (UjApplicationSetting.isWebPlayer) 
		{			
			string url = Application.absoluteURL;
			// Exactly one '?' is required. A URL with none, or with a second '?', gives a
			// different part count and no keys are read.
			string[] urlDoc = url.Split('?');
			if(urlDoc.Length == 2)
			{
                string query = urlDoc[1];
                // A "_co_" prefix marks an encrypted query. The four prefix characters are dropped
                // and the rest is decrypted with XXTEA, using as its key the XXTEA encryption of
                // one constant under another.
                if (query.StartsWith("_co_"))
				{
                    query = query.Substring(4);
                    query = XXTEA.decrypt(query, XXTEA.encrypt("SEARCH_KEY_PLACEHOLDER", "BASE_KEY_PLACEHOLDER"));
				}
                string[] queries = query.Split('&');
                foreach (string q in queries)
                {
                    // Splits on every '=', so a value that itself contains '=' gives more than two
                    // parts and the pair is logged and skipped; for example, "a=b=c" gives 3
                    // parts.
                    string[] entity = q.Split('=');
                    if (entity.Length == 2)
                    {
                        string key = entity[0];
                        string value = entity[1];
                        // For a duplicate key the first value is kept, and later ones only log a
                        // warning.
                        if (!_urlQueryCollection.ContainsKey(key))
                        {
                            _urlQueryCollection.Add(key, value);
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("parseUrl:Invalid Key duplicate: {0}", key));
                        }
                    }
                    else
                    {
                        Debug.LogWarning(string.Format("parseUrl:Invalid query: {0}", q));
                    }
                }
			}
		}
		// A gameMode of "0" selects Game and "1" selects Develop; any other value picks Develop in
		// debug builds and Game otherwise. With no gameMode key, release builds switch to Game
		// while debug builds keep the Develop default.
		if(_urlQueryCollection.ContainsKey("gameMode"))
		{
			string gameMode = _urlQueryCollection["gameMode"];
			if(gameMode.Equals("0"))
			{
				_gameMode = eGameMode.Game;
			}
			else if(gameMode.Equals("1"))
			{
				_gameMode = eGameMode.Develop;
			}
            else
            {
                if (Debug.isDebugBuild)
                {
                    _gameMode = eGameMode.Develop;
                }
                else
                {
                    _gameMode = eGameMode.Game;
                }
            }
		}
        else if(!Debug.isDebugBuild)
        {
            _gameMode = eGameMode.Game;
        }



        string gmKey = string.Empty;
        // 必须是字符串格式的“1”或者"0"
        string getCacheType = string.Empty;
        // Absent keys leave the ref argument untouched, so each field keeps its prior value; gmKey
        // and getCacheType stay empty when missing.
        getQueryValue("loginSrv", ref _loginSrv);
        getQueryValue("loginName", ref _loginName);
        getQueryValue("patchHost", ref _patchHost);
        getQueryValue("Language", ref _language);
        getQueryValue("snsSrc", ref _snsSrc);
        getQueryValue("ClientBuildVer", ref _clientBuildVer);
        getQueryValue("gm", ref gmKey);
        getQueryValue("use_player_cache", ref getCacheType);
        getQueryValue("ckcode1", ref _ckcode1);
        getQueryValue("ckcode2", ref _ckcode2);

        PartLanguage();

		_ssl = _loginSrv.StartsWith("https://") ? true : false;
		_bIsFBVersion = (_loginSrv != null) && (_loginSrv.Length > 0);
        // GM status requires the gm value to match exactly the XXTEA output computed here from two
        // constants.
        _isGM = (gmKey == XXTEA.encrypt("GM_KEY_PLACEHOLDER", "GM_BASE_KEY_PLACEHOLDER")) ? true : false;

        // Only the exact string "1" enables the cache; "0", any other text or a missing key gives
        // 0.
        AppConfig.Use_Unity_Cache = (getCacheType == "1") ? 1 : 0;
	}

	/// <summary>
	/// Leaves v unchanged when the key is absent. Needs _urlQueryCollection to exist, which
	/// parseUrl ensures before calling it.
	/// </summary>
	private void getQueryValue(string key, ref string v)
	{
		if(_urlQueryCollection.ContainsKey(key))
		{
			v =  _urlQueryCollection[key];
		}
	}

	/// <summary>
	/// 通过Resources/ProjSetting.txt中的配置参数，决定游戏模式
	/// </summary>
	private void initByProjSetting(string section)
	{
		// The fallback passed to getValue is (int)eGameMode.Game, which is 0. A result of 0 maps
		// to Game and every other number maps to Develop, so 2 also means Develop.
		int gameMode = ProjSettingReader.Instance.getValue(section,"GameDevelopMode", (int)eGameMode.Game);
		_gameMode = (eGameMode)(gameMode == 0 ? eGameMode.Game : eGameMode.Develop);
        // Passes 1 as the fallback value, unlike parseUrl, where a missing key gives 0.
        AppConfig.Use_Unity_Cache = ProjSettingReader.Instance.getValue(section,"UseUnityCache",1);
		_bIsFBVersion = (_loginSrv != null) && (_loginSrv.Length > 0);
        PartLanguage();
	}

    private void PartLanguage()
    {

    }



	/// <summary>
	/// Each static property below goes through Instance, so the first read of any of them triggers
	/// construction and its platform-specific parsing.
	/// </summary>
	public static eGameMode GameMode { get { return Instance._gameMode; } }
	public static string LoginSrv { get { return Instance._loginSrv; } set { Instance._loginSrv = value; } }
    public static string SnsSrc { get { return Instance._snsSrc; } set { Instance._snsSrc = value; } }
	public static string LoginName { get { return Instance._loginName; } set { Instance._loginName = value; } }
	public static string ClientBuildVer { get { return Instance._clientBuildVer; } }

    public static string NguiFilePart { get { return AssetbundlePath.guiPath; } }

    public static string NguiPath { get { return Instance._nguiPath; } }

    public static string PatchHost { get { return Instance._patchHost; } }

	public static string TokenKey {	get { return Instance._tokenKey; } set { Instance._tokenKey = value; } }

	public static bool IsSSL { get { return Instance._ssl; } }
    public static bool IsGM { get { return Instance._isGM; } }
    public static string checkCode1 { get { return Instance._ckcode1; } set { Instance._ckcode1 = value; } }
    public static string checkCode2 { get { return Instance._ckcode2; } set { Instance._ckcode2 = value; } }
	public static bool IsFBVersion { get { return Instance._bIsFBVersion; } }

    /// <summary>
    /// Returns true if either flag is set, so it reports NGUI hover even when _bMouseOnGUI is
    /// false. The setter writes only _bMouseOnGUI.
    /// </summary>
    public static bool IsMouseOnGUI 
    {
        get 
        {
            return (Instance._bMouseOnGUI || IsMouseOnNGUI);
        }
        set 
        {
            if (value != Instance._bMouseOnGUI)
            {
                Instance._bMouseOnGUI = value;
 
                if (Instance._bMouseOnGUI)
                {
                }
            }
        }
    }

    /// <summary>
    /// Forwards to EldaTor.MainBaseBehaviour.netMgr without touching Instance, so netMgr must be
    /// set before this is read or written.
    /// </summary>
    public static bool ProfService
    {
        get { return EldaTor.MainBaseBehaviour.netMgr.ProfService; }
        set { EldaTor.MainBaseBehaviour.netMgr.ProfService = value; }
    }

    public static string NguiLanguage { get { return Instance._language; } }

    public static bool IsMouseOnNGUI
    {
        get { return Instance._bMouseOnNGUI; }
        set 
        {
            if (value != Instance._bMouseOnNGUI)
            {
                Instance._bMouseOnNGUI = value;
            }
        }
    }

    public static string MouseOnCtrl
    {
        get { return Instance._sMouseOnCtrl; }
        set 
        {
            Instance._sMouseOnCtrl = value;
        }
    }

    public static bool buildingDebugInfo
    {
        get { return Instance._buildingDebugInfo; }
        set { Instance._buildingDebugInfo = value; }
    }

    public static bool ShowSystemBar { get { return Instance._showSystemBar; } set { Instance._showSystemBar = value; } }

    private bool _isLoading = false;
    public static bool isLoading { get { return Instance._isLoading; } set { Instance._isLoading = value; } }

    public static bool useDraggable = false;

    public static string ExchangeScene { get { return Instance._exchangeScene; } }
    public static Font activeFont { get { return _activeFont; } set { _activeFont = value; } }

	/// <summary>
	/// Filled by GameQualitySettings.AutoChooseQualityLevel with a formatted hardware summary.
	/// </summary>
	public static string machineInfo = string.Empty;

    public static int ExchangeWaitTime { get { return Instance._exchangeWaitTime; } }

    public static bool PreloadNguiDone { get { return Instance.nguiloaded; } set { Instance.nguiloaded = value; } }

    public static bool enterWorld = false;


    /// <summary>
    /// Created on the first Instance read and then reused; nothing here resets it.
    /// </summary>
    private static gDefines s_instance = null;
    /// <summary>
    /// Creates the instance lazily behind a plain null check, so the constructor's platform work
    /// runs once, at the first access from anywhere.
    /// </summary>
    public static gDefines Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new gDefines();
            }
            return s_instance;
        }
    }

    public static string GetAtlasName(string str)
    {
		return str+"";
    }

  
}
