using UnityEngine;

/// <summary>
/// Application settings, read once from section "AppSetting" of the settings file. The platform
/// flags come from the build's platform defines.
/// </summary>
public static class UjApplicationSetting {
	private const string SECTION = "AppSetting";

	/// <summary>
	/// True: bundles, design data and panels come from the patch host. False: everything is loaded
	/// from the build's own resources.
	/// </summary>
	public static readonly bool IsLoadFromAssetBundle = ProjSettingReader.Instance.getBool(SECTION, "IsLoadFromAssetBundle", false);
	/// <summary>
	/// URL of the game server that the title page and the dev server list log in to.
	/// </summary>
	public static readonly string LoginPath = ProjSettingReader.Instance.getString(SECTION, "LoginPath", string.Empty);
	/// <summary>
	/// Base URL of the patch host (bundles, fonts, APKLink.txt, the version holder). Ends in "/".
	/// </summary>
	public static readonly string PatchHost = ProjSettingReader.Instance.getString(SECTION, "PatchHost", string.Empty);
	/// <summary>
	/// Version of this app; a newer one in the version holder asks the player to update.
	/// </summary>
	public static readonly string ApkVersion = ProjSettingReader.Instance.getString(SECTION, "ApkVersion", "0");
	/// <summary>
	/// True skips the tutorial set-up after login.
	/// </summary>
	public static readonly bool PassTutorial = ProjSettingReader.Instance.getBool(SECTION, "PassTutorial", false);
	public static readonly string GoogleRSA = ProjSettingReader.Instance.getString(SECTION, "GoogleRSA", string.Empty);
	/// <summary>
	/// Player level from which the shop offers MyCard; 0 turns MyCard off.
	/// </summary>
	public static readonly int ShowMyCard = ProjSettingReader.Instance.getValue(SECTION, "ShowMyCard", 0);
	/// <summary>
	/// Folder under Assets that holds the NGUI prefabs and atlases.
	/// </summary>
	public static readonly string DefaultNguiPath = ProjSettingReader.Instance.getString(SECTION, "DefaultNguiPath", "_gui");
	/// <summary>
	/// True uses the HD battle pictures, false the SD ones.
	/// </summary>
	public static readonly bool ABDefinitionISHD = ProjSettingReader.Instance.getBool(SECTION, "ABDefinitionISHD", true);
	public static readonly int TargetFps = ProjSettingReader.Instance.getValue(SECTION, "TargetFps", 30);
	public static readonly bool ShowFPS = ProjSettingReader.Instance.getBool(SECTION, "ShowFPS", false);
	public static readonly bool ShowVersion = ProjSettingReader.Instance.getBool(SECTION, "ShowVersion", false);

	public static bool isEditor {
		get { return Application.isEditor; }
	}

	public static bool isAndroid {
		get {
#if UNITY_ANDROID
			return true;
#else
			return false;
#endif
		}
	}

	public static bool isIPHONE {
		get {
#if UNITY_IPHONE
			return true;
#else
			return false;
#endif
		}
	}

	public static bool isWebPlayer {
		get {
#if UNITY_WEBPLAYER
			return true;
#else
			return false;
#endif
		}
	}
}
