/*
 * A lazily created singleton that loads a list of strings once from the "_systemTextList.xml" text
 * resource in a coroutine and serves them by index; DefSystemTextMap names the first indices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SystemTextMgr {
	private static SystemTextMgr _instance = null;	
	public static SystemTextMgr instance {
		get {
			if(_instance == null) {
				_instance = new SystemTextMgr();
			}
			return _instance;
		}
	}
    public enum DefSystemTextMap {
        NO_NETWORK = 0,
        NEW_APK,
        LOADING_BAR_TIP,
    }

    public delegate void loadHandler();

    private bool _isDone = false;
    private SystemTextMgr(){}

    public bool isDone{
        get{ return _isDone; }
    }

    private List<string> systemTextList;
	public IEnumerator loadSystemTextList(loadHandler handler){	
        // Once loaded, later calls run the handler at once without reloading.
        if(_isDone){
            if(handler != null){handler();}
            yield break;
        }
    TextAsset oTxtAsset = Resources.Load("_systemTextList.xml", typeof(TextAsset)) as TextAsset;
		if (oTxtAsset == null) {
            Debug.LogError(" Load file [_systemTextList.xml] fail! ");
			yield break;
        }
				
		XMLData oXData = XMLDataMgr.Instance.GetXMLData(oTxtAsset);	
		if (oXData == null) {
			Debug.LogError(" XMLDataMgr.Instance.GetXMLData() error ! ");
            if(handler != null){handler();}
			yield break;
		}

        _isDone = false;
        // Yields a frame between each IsReadyQuantum(100) call until the XML is ready.
        while(!oXData.IsReadyQuantum(100)){yield return 0;}
        systemTextList = oXData.readStrings("root/data");
        if (systemTextList.Count == 0) {
            Debug.LogError(" parsing file [_systemTextList.xml] error ! ");
        }
        
        // Marked done even when the list is empty, so later calls skip the reload.
        _isDone = true;
        if(handler != null){handler();}
	}
	public string GetSystemText(int ID){
		// Valid only after loading, for IDs from 0 to Count-1 (NEW_APK is 1). Before loading, the
		// list is null; past the end, List throws ArgumentOutOfRangeException.
		return systemTextList[ID];
	}
}
