/*
 * One instance is built the first time Instance is read, and it loads and parses the text once
 * into _root. Each typed getter asks getNode for the section and then the key, and returns the
 * caller's default unless that node has exactly the requested JSON type.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Reads the project's one settings file, Resources/ProjSetting.json: an object of sections, each
/// an object of keys. A missing file, section or key gives the caller's default.
/// </summary>
public class ProjSettingReader {
	private const string SETTING_FILE = "ProjSetting.json";

	private static ProjSettingReader _instance = null;
	public static ProjSettingReader Instance {
		get {
			if (_instance == null) {
				_instance = new ProjSettingReader();
			}
			return _instance;
		}
	}

	private JsonData _root = null;

	private ProjSettingReader() {
		TextAsset oTxtAsset = Resources.Load(SETTING_FILE, typeof(TextAsset)) as TextAsset;
		// On a failed load _root stays null and the load is never retried, so every getter returns
		// its default for the rest of the run.
		if (oTxtAsset == null) {
			Debug.LogError(" Load file [" + SETTING_FILE + "] fail! ");
			return;
		}
		_root = JsonMapper.ToObject(oTxtAsset.text);
	}

	private JsonData getNode(string section, string key) {
		if (_root == null || !_root.ContainsKey(section)) {
			return null;
		}
		JsonData jdSection = _root[section];
		if (!jdSection.IsObject || !jdSection.ContainsKey(key)) {
			return null;
		}
		return jdSection[key];
	}

	public int getValue(string section, string key, int defaultValue) {
		JsonData jd = getNode(section, key);
		// The type must match exactly. A value stored as "5" or as 5.0 gives the default here, not
		// 5.
		if (jd == null || !jd.IsInt) {
			return defaultValue;
		}
		return (int)jd;
	}

	public bool getBool(string section, string key, bool defaultValue) {
		JsonData jd = getNode(section, key);
		if (jd == null || !jd.IsBoolean) {
			return defaultValue;
		}
		return (bool)jd;
	}

	public string getString(string section, string key, string defaultValue) {
		JsonData jd = getNode(section, key);
		if (jd == null || !jd.IsString) {
			return defaultValue;
		}
		return (string)jd;
	}
}
