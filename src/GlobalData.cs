using UnityEngine;
using System;

/// <summary>
/// Game-wide values: the settings of section "GlobalData" in the settings file, the sub-zone and
/// helper of the battle being entered, and the screen layout measured by ProcMain.
/// </summary>
public class GlobalData {
	private const string SECTION = "GlobalData";

	private static GlobalData _instance = null;
	public static GlobalData instance {
		get {
			if (_instance == null) {
				_instance = new GlobalData();
			}
			return _instance;
		}
	}

	#region settings
	/// <summary>
	/// True sends requests to the game server; false answers them with SimulateNetMgr.
	/// </summary>
	public bool USE_NETWORK;
	/// <summary>
	/// True makes the title page's dev button log in at once as AUTO_LOGIN_USER_NAME instead of
	/// opening the server list.
	/// </summary>
	public bool SKIP_SELECT_SERVER;
	/// <summary>
	/// True makes the server list log in as AUTO_LOGIN_USER_NAME once it has loaded.
	/// </summary>
	public bool AUTO_LOGIN;
	public string AUTO_LOGIN_USER_NAME;
	/// <summary>
	/// Server addresses behind the server list's second and third login buttons.
	/// </summary>
	public string AUTO_LOGIN_SERVER_INFO_NICK;
	public string AUTO_LOGIN_SERVER_INFO_TRY;
	public bool DEBUG_DISABLE_MUSIC;
	/// <summary>
	/// True times each scene transition step.
	/// </summary>
	public bool SHOW_TRANS_TIME;
	#endregion

	#region battle entry
	public int enterZoneID = 0;
	public int enterSubzoneID = 0;
	/// <summary>
	/// 1 zone map, 2 activity, 3 tutorial (see GameProcMgr.CB_LeaveBattle).
	/// </summary>
	public int enterSubzoneType = 0;
	/// <summary>
	/// Event id of the ranking shown on the activity pages.
	/// </summary>
	public int enterRankID = 0;
	/// <summary>
	/// Player id of the friend helping in battle; "0" means none.
	/// </summary>
	public string battleHelperUID = "0";
	public int useDeckID = 0;
	/// <summary>
	/// How the last battle continue was paid (DefConst.PAY_TYPE_*).
	/// </summary>
	public int payType = 0;
	#endregion

	/// <summary>
	/// True while a MyCard deposit is in progress.
	/// </summary>
	public bool bUseMyCard = false;
	public DateTime AchievementNextRequestTime;

	#region layout (set by ProcMain)
	public Vector3 TopLeftLocalPos;
	public Vector3 BottomRightLocalPos;
	public Vector3 BottonRightPos;
	public int ScrollViewHeight = 0;
	public int ScrollViewWidth = 0;
	public int TopBackgroundScaleY = 0;
	public int BottomBackgroundScaleY = 0;
	public int TitleBackgroundScaleY = 0;
	public UISprite TitleBg = null;
	public UIAtlas CommonAtlas = null;
	#endregion

	private GlobalData() {
		ProjSettingReader reader = ProjSettingReader.Instance;
		USE_NETWORK = reader.getBool(SECTION, "USE_NETWORK", true);
		SKIP_SELECT_SERVER = reader.getBool(SECTION, "SKIP_SELECT_SERVER", false);
		AUTO_LOGIN = reader.getBool(SECTION, "AUTO_LOGIN", false);
		AUTO_LOGIN_USER_NAME = reader.getString(SECTION, "AUTO_LOGIN_USER_NAME", string.Empty);
		AUTO_LOGIN_SERVER_INFO_NICK = reader.getString(SECTION, "AUTO_LOGIN_SERVER_INFO_NICK", string.Empty);
		AUTO_LOGIN_SERVER_INFO_TRY = reader.getString(SECTION, "AUTO_LOGIN_SERVER_INFO_TRY", string.Empty);
		DEBUG_DISABLE_MUSIC = reader.getBool(SECTION, "DEBUG_DISABLE_MUSIC", false);
		SHOW_TRANS_TIME = reader.getBool(SECTION, "SHOW_TRANS_TIME", false);
	}
}
