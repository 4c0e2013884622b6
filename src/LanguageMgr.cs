/*
 * Loads the list of available languages from an XML resource and tracks the current one. The
 * coroutine loadLanguageList fills two maps: display label to language code, and code to a
 * LanguageData with path and font. It then sets isDone and runs the handler. Until that load has
 * run, setLanguageDef returns false, and the path and font getters return empty strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanguageMgr {
	
	private bool _isDone = false;

	private Dictionary<string,LanguageData> _languageDataMap = new Dictionary<string, LanguageData>();
	public delegate void loadHandler();
	private Dictionary<string, string> _languageShowMap = new Dictionary<string, string>();
	public Dictionary<string, string> languageShowMap
	{
		get { return _languageShowMap; }
	}

	private string _nowLanguage = string.Empty;
	
	private static LanguageMgr _instance = null;
	public static LanguageMgr instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LanguageMgr();
			}
			return _instance;
		}
	}
	
	private LanguageMgr()
	{
	}
	
	public bool isDone
	{
		get { return _isDone; }
	}
	
	public bool setLanguageDef(string lang)
	{
		// 檢查語系是否存在
		if (!_languageDataMap.ContainsKey(lang))
		{
			return false;
		}

		_nowLanguage = lang;
		return true;
	}

	/// <summary>
	/// Reverse lookup: returns the label of the first entry whose code equals the current language,
	/// or an empty string if no entry matches.
	/// </summary>
	public string getLanguageShowString()
	{
		foreach(KeyValuePair<string, string> item in _languageShowMap)
		{
			if(item.Value == _nowLanguage) return item.Key;
		}
		
		return string.Empty;
	}

	public string getLanguageDef()
	{
		return _nowLanguage;
	}

	public string getLanguagePath()
	{
		if (!_languageDataMap.ContainsKey(_nowLanguage))
		{
			return string.Empty;
		}

		return _languageDataMap[_nowLanguage].path;
	}

	public string getLanguageFont()
	{
		if (!_languageDataMap.ContainsKey(_nowLanguage))
		{
			return string.Empty;
		}
		return _languageDataMap[_nowLanguage].font;
	}

	public int Count
	{
		get {
			return _languageDataMap.Count;
		}
	}

	// 載入語系清單
	public IEnumerator loadLanguageList(loadHandler handler)
	{
		// Once a load has completed, later calls only run the handler and do not reread the file.
		if(_isDone)
		{
			if(handler != null) {
				handler();
			}
			yield break;
		}
		
		var oTxtAsset = Resources.Load("_languageList.xml", typeof(TextAsset)) as TextAsset;
		if(oTxtAsset == null)
		{			
			Debug.LogError(" Load file [_languageList.xml] fail! ");
			yield break;
		}
		var oXData = XMLDataMgr.Instance.GetXMLData(oTxtAsset);
		if(oXData == null)
		{			
			Debug.LogError(" XMLDataMgr.Instance.GetXMLData() error ! ");

			if(handler != null) {
				handler();
			}
			
			yield break;
		}
		
		_isDone = false;
		
		// Yields one frame at a time until IsReadyQuantum(100) reports the XML data ready.
		while( !oXData.IsReadyQuantum(100) ) 
			yield return 0;
		
		_languageDataMap.Clear();
		_languageShowMap.Clear();
		LanguageData langData = null;
		List<string> dataList = oXData.readStrings("root/data");
		// xml檔異常判斷
		if(dataList.Count == 0)
		{
			Debug.LogError(" parsing file [_languageList.xml] error ! ");
		}
		else 
		{
			foreach(string strv in dataList)
			{
				strv.Trim();
				string[] strvs = strv.Split(',');

				// 檢查長度
				if(strvs.Length == 5) {
					// 顯示語系
					if (!_languageShowMap.ContainsKey(strvs[0]))
					{
						_languageShowMap.Add(strvs[0], strvs[1]);
					}

					// 語系
					if (!_languageDataMap.ContainsKey(strvs[1]))
					{
						langData = new LanguageData(strvs[2], strvs[3]);
						_languageDataMap.Add(strvs[1], langData);
					}
					else
					{
						Debug.LogError(string.Format("duplicate {0}", strvs[0]));
					}

					// 設定預設語系
					if (strvs[4] == "1")
					{
						setLanguageDef(strvs[1]);
					}
				}
				else {
					Debug.LogWarning("languagelist length isn't 5, strv=" + strv);
				}
			}
		}
		
		// This is set even when the file yielded no rows, so a later call will not retry.
		_isDone = true;
		
		if(handler != null) {
			handler();
		}
	}


}

public class LanguageData
{
	public string path = string.Empty;
	public string font = string.Empty;

	public LanguageData(string setPath, string setFont)
	{
		path = setPath;
		font = setFont;
	}
}
