using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UjAb;

public class AtlasMgr
{
	class Soloist
	{
		public static readonly AtlasMgr instance = new AtlasMgr();
	}

	public const string NullIcon = "icon_generic@IconGeneric_TextureNotFound";

	private Dictionary<string, int> _atlasMapCount = new Dictionary<string, int>();
	private Dictionary<string, HashSet<string>> panelUsedAtlas = new Dictionary<string, HashSet<string>>();

	public AtlasMgr()
	{
		
	}

	public static AtlasMgr Instance
	{
		get{ return Soloist.instance; }
	}

	public void FetchAtlas(string atlasName, UIAtlas atlas)
	{
		GameObject obj = GameObject.Instantiate(atlas.gameObject) as GameObject;
		UIAtlas at = obj.GetComponent<UIAtlas>();
		AtlasFetcherMgr.Instance.FetchAtlas(atlasName, at);
		obj.SetActive(false);
	}

	// 基本圖集
	public UIAtlas GetCommonAtlas()
	{
		return GetAtlasbyName("common_01");
	}
	public bool HasSpriteInCommon(string sprite)
	{
		return GetAtlasbyName("common_01").GetListOfSprites().Contains(sprite);
	}
	
	// 主圖集
	public UIAtlas GetMainAtlas()
	{
		return GetAtlasbyName("gui_up1_main");
	}
	public bool HasSpriteInMain(string sprite)
	{
		return GetAtlasbyName("gui_up1_main").GetListOfSprites().Contains(sprite);
	}
	
	// 道具圖集
	public UIAtlas GetIconItemAtlas()
	{
		return GetAtlasbyName("icon_item");
	}
	public bool HasSpriteInIconItem(string sprite)
	{
		var icon = GetAtlasbyName("icon_item");
		return icon != null && icon.GetListOfSprites().Contains(sprite);
	}
	
	// 建築圖集
	public UIAtlas GetIconBuildingAtlas()
	{
		return GetAtlasbyName("icon_building");
	}
	public bool HasSpriteInIconBuilding(string sprite)
	{
		return GetAtlasbyName("icon_building").GetListOfSprites().Contains(sprite);
	}
	
	// 產物圖集
	public UIAtlas GetIconProductAtlas()
	{
		return GetAtlasbyName("icon_produdct");
	}
	public bool HasSpriteInIconProduct(string sprite)
	{
		return GetAtlasbyName("icon_produdct").GetListOfSprites().Contains(sprite);
	}
	
	// 通用資料圖集 
	public UIAtlas GetIconGeneralAtlas()
	{
		return GetAtlasbyName("icon_generic");
	}
	public bool HasSpriteInIconGeneral(string sprite)
	{
		var icon = GetAtlasbyName("icon_generic");
		if(icon != null)
		{
			return icon.GetListOfSprites().Contains(sprite);
		}
		return false;
	}
	
	// 遠征小人
	public UIAtlas GetDeployAtlas()
	{
		return GetAtlasbyName("deploy");
	}

	public UIAtlas GetAtlasbyName(string atlasName)
	{
		return AtlasFetcherMgr.Instance.GetAtlasByName(atlasName);
	}

	public static string GetIconSeperateAtlasName(string atlasName, uint iconID, string spriteName)
	{
		return string.Format("{0}_{1:00}@{2}", atlasName, iconID/100+1, spriteName);
	}

	public bool AssignUISpriteAtlas(UISprite uiSprite, string spriteName, bool setNullIsFail = true)
	{
		if(uiSprite == null)
		{
			Debug.LogWarning("Null uiSprite, spriteName=" + spriteName);
			return false;
		}

		// 取路徑最後一段作為圖片名稱. 例：ui/gui_up1_season --> gui_up1_season
		int index = spriteName.LastIndexOf("/");
		string tmpName = spriteName;
		spriteName = spriteName.Substring(index+1);
		
		// 取得Atlas
		UIAtlas atlas = AtlasFetcherMgr.Instance.GetAtlas(spriteName);
		if(atlas != null)
		{
			uiSprite.atlas = atlas;
			uiSprite.spriteName = spriteName;
			AtlasFetcherMgr.Instance.RemoveRegistSprite(uiSprite.GetInstanceID());

			if(!_atlasMapCount.ContainsKey(atlas.name))
			{
				_atlasMapCount[atlas.name] = 0;
			}
			
			string parentName = FindWndParentName(uiSprite.gameObject);
			if(!panelUsedAtlas.ContainsKey(parentName))
			{
				panelUsedAtlas[parentName] = new HashSet<string>();
			}

			if(!panelUsedAtlas[parentName].Contains(atlas.name))
			{
				panelUsedAtlas[parentName].Add(atlas.name);
				_atlasMapCount[atlas.name] += 1;
			}
			return true;
		}

		AtlasFetcherMgr.Instance.DownLoadAtlas(uiSprite, tmpName, setNullIsFail);

		return false;
    
	}

	public void DownLoadReply(UISprite uiSprite, string spriteName)
	{
		// spriteName可能是Atlas後面的圖名，也可能是Atlas名稱
		UIAtlas atlas = AtlasFetcherMgr.Instance.GetAtlas(spriteName);
		if(atlas != null)
		{
			uiSprite.atlas = atlas;
			uiSprite.spriteName = spriteName;

			if(!_atlasMapCount.ContainsKey(atlas.name))
			{
				_atlasMapCount[atlas.name] = 0;
			}

			string parentName = FindWndParentName(uiSprite.gameObject);
			if(!panelUsedAtlas.ContainsKey(parentName))
			{
				panelUsedAtlas[parentName] = new HashSet<string>();
			}

			if(!panelUsedAtlas[parentName].Contains(atlas.name))
			{
				panelUsedAtlas[parentName].Add(atlas.name);
				_atlasMapCount[atlas.name] += 1;
			}
		}
		else
		{
			atlas = AtlasFetcherMgr.Instance.GetAtlas(AtlasFetcherMgr.Instance.textureNotFound);
			if(atlas != null)
			{
				uiSprite.atlas = atlas;
				uiSprite.spriteName = AtlasFetcherMgr.Instance.textureNotFound;
			}
			Debug.LogWarning("can't find Atlas, spriteName=" + spriteName);
		}
	}

	// ------- 釋放資源
	public void ReleaseAtlas(string panelname)
	{
		if(_atlasMapCount.Count < 1) return;
		if(panelUsedAtlas.ContainsKey(panelname))
		{
			foreach(string s in panelUsedAtlas[panelname])
			{
				_atlasMapCount[s] -= 1;
			}
			panelUsedAtlas.Remove(panelname);
		}

		List<string> keys = new List<string>(_atlasMapCount.Keys);
		for(int index=0; index<keys.Count; index++)
		{
			string key = keys[index];
			if(_atlasMapCount[key] <= 0)
			{
				AtlasFetcherMgr.Instance.RemoveAtlas(key);
				_atlasMapCount.Remove(key);
			}
		}
	}

	private string FindWndParentName(GameObject go)
	{
		Transform parent = go.transform.parent;
		Transform findP = go.transform;
		while(parent != null && !parent.name.Contains("2dGUI"))
		{
			findP = parent;
			parent = findP.parent;
		}

		string windowName = findP.name;
		int index = findP.name.IndexOf("(Clone)");
		if(index!=-1)
		{
			windowName = findP.name.Substring(0, index);
		}
		
		return windowName;
	}

}

/*
* 圖集下載管理
* 
* 在執行期動態下載圖集, 並在完成時設置由該圖集引用的精靈
* 
* 比較 Unity 內建下載機制, 會有幾個附加功能
* 1. 不重複下載
* 2. 已下載過的會快取
* 3. 集中管理已下載的圖集
* 
* 基本使用流程
* 
* 1. 準備下載圖集的精靈元件
* UISprite img = xxx as UISprite;
* 
* 2. 準備圖集路徑
* string spriteName  = "icon_item_01";
* 
* 3. 開始下載
* AtlasFetcherMgr.Instance.DownLoadAtlas( img,	spriteName );
* 
* 預設情況下會清空精靈的圖集
*/
public class AtlasFetcherMgr
{
	class AtlasFetcher
	{
		private abFetcher _fetcher;
		public Dictionary<int, AssignSpriteAtlas> Sprite = new Dictionary<int, AssignSpriteAtlas>();
		
		public AtlasFetcher(string fileName) 
		{
			_fetcher = new abFetcher(AssetbundlePath.PatchHost + fileName, -1, false);
		}
		public abFetcher fetcher 
		{		
			get { return _fetcher; }
		}
		public void Destory()
		{
			foreach(int key in Sprite.Keys)
			{
				Sprite[key].Destory();
			}
			Sprite.Clear();

			_fetcher = null;
		}

		~AtlasFetcher()
		{
		}
	}
	
	class AssignSpriteAtlas
	{
		UISprite _sprite;
		GameObject _tmpObj = new GameObject();
		string name = string.Empty;
		public AssignSpriteAtlas(UISprite sprite, bool resetData = true)
		{
			_sprite = sprite;
			if(resetData)
			{
				_sprite.atlas = null;
				_sprite.spriteName = string.Empty;
			}
			
			_tmpObj.transform.parent = _sprite.transform.parent;
			_tmpObj.transform.localScale = new Vector3(64,64);
			_tmpObj.transform.localPosition = _sprite.transform.localPosition;
			_tmpObj.layer = _sprite.gameObject.layer;
			_tmpObj.AddComponent<UISprite>();
			_tmpObj.SetActive(false);
			name = sprite.transform.parent.name;
		}
		
		// finish:下載完成
		// fileName; 圖集名稱或是已改為圖檔名稱
		public bool SetAtlas(bool finish, string fileName)
		{
			if(_sprite != null) 
			{
				if(finish)
				{
					AtlasMgr.Instance.DownLoadReply(_sprite, fileName);
					return true;
				}
			}
			else 
			{
				Debug.LogWarning(string.Format("the sprite({0}) is destroyed", name));
			}
			return false;
		}
		public void Destory()
		{
			if(_tmpObj != null)
			{
				GameObject.Destroy(_tmpObj);
			}
			
			if(_sprite != null)
			{
				_sprite = null;
			}
			name = string.Empty;
		}
		~AssignSpriteAtlas()
		{
			
		}
	}
	GameObject _parentObj ;
	
	public AtlasFetcherMgr()
	{
		_parentObj = GameObject.Find("_AtlasMgr");
		if(_parentObj == null)
		{
			_parentObj = new GameObject("_AtlasMgr");
			_parentObj.SetActive(false);
		}
		
		if(_parentObj != null)
		{
			GameObject.DontDestroyOnLoad(_parentObj);
		}
	}
	
	class Soloist
	{
		public static readonly AtlasFetcherMgr instance = new AtlasFetcherMgr();
	}
	
	//正在等待下載圖集的陣列
	public int DownloadListSize
	{
		get 
		{
			return fetchingTex.Count;
		}
	}
	//下載的圖集陣列
	public int FetchingTexSize
	{
		get
		{
			return fetchingTex.Count;
		}
	}
	
	
	public static AtlasFetcherMgr Instance
	{
		get{ return Soloist.instance; }
	}
	
	
	/**
	 * 圖集資源載入必須使用此方法
	 * 1. 發行模式(WebPlayer、AssetBundle、Android、iPhone)
	 *   由 AssetbundlePath.PatchHost + 圖集路徑 下載圖集包
	 * 
	 * 2. Editor 模式
	 *   讀取路徑 Resources.LoadAssetAtPath "Assets/{spriteName}.prefab"
	 * 
	 * 参数：
	 *   UISprite uiSprite 需要設置圖集的精靈元件
	 *   string spriteName 圖集路徑
	 */
	public void DownLoadAtlas(UISprite uiSprite, string spriteName, bool setNullIsFail = true)
	{
		// 取路徑最後一段作為圖集名稱. 例：ui/gui_up1_season --> gui_up1_season
		int index = spriteName.LastIndexOf("/");
		string name = spriteName;
		spriteName = spriteName.Substring(index+1);
		if(UjApplicationSetting.isWebPlayer || UjApplicationSetting.IsLoadFromAssetBundle || UjApplicationSetting.isAndroid || UjApplicationSetting.isIPHONE)
		{
			// 圖片資料
			AssignSpriteAtlas assignData;
			if(registSprite.ContainsKey(uiSprite.GetInstanceID()))
			{
				var fileName = registSprite[uiSprite.GetInstanceID()];
				assignData = fetchingTex[fileName].Sprite[uiSprite.GetInstanceID()];
				fetchingTex[fileName].Sprite.Remove(uiSprite.GetInstanceID());
			}
			else 
			{
				assignData = new AssignSpriteAtlas(uiSprite, setNullIsFail);
			}
			
			if(!fetchingTex.ContainsKey(spriteName))
			{
				var tmp = new AtlasFetcher(name);
				fetchingTex.Add(spriteName, tmp);
			}
			fetchingTex[spriteName].Sprite.Add(uiSprite.GetInstanceID(), assignData);
			RegistSprite(uiSprite.GetInstanceID(), spriteName);
			

			if(!Main.Instance.IkContain("AtlasFetcherMgr"))
			{
				Main.Instance.IkRegInvoke(new EldaTor.NetLibBehaviour.RegInvokeData("AtlasFetcherMgr", 0.001f, IK_WaitDownloadAtlas));
			}
		}
		else if(UjApplicationSetting.isEditor)
		{
			string resPath = string.Format("Assets/{0}.prefab", name);
			
			GameObject loadResourceComponent = Resources.LoadAssetAtPath(resPath, typeof(GameObject)) as GameObject;
			if(loadResourceComponent != null)
			{
				GameObject loadComponent = GameObject.Instantiate(loadResourceComponent) as GameObject;
				if(!atlasMap.ContainsKey(spriteName))
				{
					UIAtlas atlas = loadComponent.GetComponent<UIAtlas>();
					atlas.name = loadResourceComponent.name;
					if(atlas != null)
					{
						FetchAtlas(atlas.name, atlas);
					}
				}
			}
			else 
			{
				Debug.LogWarning("can't find Atlas, spriteName=" + spriteName);
			}
			AtlasMgr.Instance.DownLoadReply(uiSprite, spriteName); 
		}
	}
	
	public void DownLoadAtlas(string spriteName)
	{
		if(UjApplicationSetting.isWebPlayer || UjApplicationSetting.IsLoadFromAssetBundle || UjApplicationSetting.isAndroid || UjApplicationSetting.isIPHONE)
		{
			if(!fetchingTex.ContainsKey(spriteName))
			{
				var tmp = new AtlasFetcher(spriteName);
				fetchingTex.Add(spriteName, tmp);
			}
			
			if(!Main.Instance.IkContain("AtlasFetcherMgr"))
			{
				Main.Instance.IkRegInvoke(new EldaTor.NetLibBehaviour.RegInvokeData("AtlasFetcherMgr", 0.05f, IK_WaitDownloadAtlas));
			}
		}
		else
		{
			string resPath =  string.Format("Assets/{0}/atlases/single_atlases/{1}.prefab", gDefines.NguiPath, spriteName);
			GameObject atlasResourceObj = Resources.LoadAssetAtPath(resPath, typeof(GameObject)) as GameObject;
			if(atlasResourceObj != null)
			{
				GameObject atlasObj = GameObject.Instantiate(atlasResourceObj) as GameObject;
				UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
				atlas.name = atlasResourceObj.name;
				if(atlas != null)
				{
					FetchAtlas(atlas.name, atlas);
				}
			}
		}
	}

	public UIAtlas GetAtlas(string spriteName)
	{
		string atlasName = string.Empty;
		if(_spriteMapAtlas.ContainsKey(spriteName))
		{
			atlasName = _spriteMapAtlas[spriteName];
		}
		else 
		{
			atlasName = spriteName;
		}
		
		// 回報down失敗的圖集
		if(errorDownloadAtlas.Contains(atlasName))
		{
#if UNITY_EDITOR
			Debug.LogWarning("error atlas name(image component not found):" + atlasName);
#endif
			
			// 該圖集下載失敗時，應該回報圖檔未找到
			return GetAtlasByName(Instance.textureNotFound);
		}
		
		// 當圖集包確實存在且貼圖不為空才分配
		if(atlasMap.ContainsKey(atlasName) && atlasMap[atlasName].spriteMaterial.mainTexture != null)
		{
			return atlasMap[atlasName];
		}
		return null;
  
	}
	
	public UIAtlas GetAtlasByName(string atlasName)
	{
		if(atlasMap.ContainsKey(atlasName) && atlasMap[atlasName].spriteMaterial.mainTexture != null)
		{
			return atlasMap[atlasName];
		}
		return null;
	}
	
	public void FetchAtlas(string atlasName, UIAtlas atlas)
	{
		if(!atlasMap.ContainsKey(atlasName))
		{
			atlas.gameObject.transform.parent = _parentObj.transform;
			atlasMap.Add(atlasName, atlas);
			if(atlas.spriteList.Count > 1)
			{
				foreach(string sprite in atlas.GetListOfSprites())
				{
					if(!_spriteMapAtlas.ContainsKey(sprite))
					{
						_spriteMapAtlas.Add(sprite, atlasName);
					}
				}
			}
		}
	}
	
	public void RemoveAtlas(string atlasName)
	{
		Resources.UnloadAsset(atlasMap[atlasName].spriteMaterial.mainTexture);
		atlasMap[atlasName].spriteMaterial.mainTexture = null;
		atlasMap.Remove(atlasName);
	}

	public void RemoveRegistSprite(int objID)
	{
		if(registSprite.ContainsKey(objID))
		{
			var sprite = registSprite[objID];
			fetchingTex[sprite].Sprite.Remove(objID);
			registSprite.Remove(objID);
		}
	}

	void RegistSprite(int objID, string fileName)
	{
		if(registSprite.ContainsKey(objID))
		{
			registSprite.Remove(objID);
		}
		
		registSprite.Add(objID, fileName);
	}
	
	Dictionary<string, UIAtlas> atlasMap = new Dictionary<string, UIAtlas>();
	Dictionary<string, string> _spriteMapAtlas = new Dictionary<string, string>();
	
	HashSet<string> errorDownloadAtlas = new HashSet<string>();
	Dictionary<string, AtlasFetcher> fetchingTex = new Dictionary<string, AtlasFetcher>();
	public List<string> loadingSprite;
	Dictionary<int, string> registSprite = new Dictionary<int, string>();

	public string textureNotFound = "IconGeneric_TextureNotFound";


	bool _bDownloadNext = true;
	KeyValuePair<string, AtlasFetcher> _AFdata;
	bool _bDownloadComplit = false;
	void IK_WaitDownloadAtlas(object args)
	{
		List<string> completeList = new List<string>();
		var iter = fetchingTex.GetEnumerator();
		if(_bDownloadNext)
		{
			if(!iter.MoveNext())
			{
				_bDownloadComplit = true;
			}
			else
			{
				_bDownloadNext = false;
				_AFdata = iter.Current;
			}
		}

		if(fetchingTex.Count <= 0)
		{
			// 所有需下載圖集已完成
		}
		else if(!_AFdata.Value.fetcher.error.Equals(string.Empty))
		{
			_bDownloadNext = true;
			// 將該AtlasFetcher先的Sprite分配textureNotFound圖集
			foreach(var con in fetchingTex[_AFdata.Key].Sprite)
			{
				if(atlasMap.ContainsKey(textureNotFound))
				{
					if(!errorDownloadAtlas.Contains(_AFdata.Key))
					{
						errorDownloadAtlas.Add(_AFdata.Key);
					}
					con.Value.SetAtlas(true, _AFdata.Key);
				}
				registSprite.Remove(con.Key);
			}
			
			fetchingTex[_AFdata.Key].Destory();
			fetchingTex[_AFdata.Key] = null;
			fetchingTex.Remove(_AFdata.Key);
		}
		else if(_AFdata.Value.fetcher.IsDone())
		{
			_bDownloadNext = true;
			if(_AFdata.Value.fetcher.usable)
			{
				completeList.Add(_AFdata.Key);
				var arr = _AFdata.Value.fetcher.assetBundle.LoadAll();
				for(var i = 0; i < arr.Length; i++)
				{
					if(!atlasMap.ContainsKey(_AFdata.Key))
					{
						GameObject obj = arr[i] as GameObject;
						if(obj != null)
						{
							UIAtlas atlas = obj.GetComponent<UIAtlas>();
							if(atlas != null)
							{
								GameObject tmpAtlas = GameObject.Instantiate(arr[i]) as GameObject;
								tmpAtlas.name = arr[i].name;	// for reset of instantiate
								FetchAtlas(atlas.name, tmpAtlas.GetComponent<UIAtlas>());
							}
						}
					}
				}
				
				// 下載完成設置精靈
				foreach(var con in _AFdata.Value.Sprite)
				{
					if(con.Value.SetAtlas(true, _AFdata.Key))
					{
						registSprite.Remove(con.Key);
					}
  
				}
				
				fetchingTex[_AFdata.Key].fetcher.unload();
				
				fetchingTex[_AFdata.Key].Destory();
				fetchingTex[_AFdata.Key] = null;
				fetchingTex.Remove(_AFdata.Key);
				
			}
			else
			{
				// 將該AtlasFetcher先的Sprite分配textureNotFound圖集
				foreach(var con in fetchingTex[_AFdata.Key].Sprite)
				{
					if(atlasMap.ContainsKey(textureNotFound))
					{
						if(!errorDownloadAtlas.Contains(_AFdata.Key))
						{
							errorDownloadAtlas.Add(_AFdata.Key);
						}
						con.Value.SetAtlas(true, _AFdata.Key);
					}
					registSprite.Remove(con.Key);
				}
				fetchingTex[_AFdata.Key].Destory();
				fetchingTex[_AFdata.Key] = null;
				fetchingTex.Remove(_AFdata.Key);
			}
		}
		else
		{
			// 下載中不答應訊息
			foreach(var con in _AFdata.Value.Sprite)
			{
				con.Value.SetAtlas(false, _AFdata.Key);
			}
		}

		if(!_bDownloadComplit) 
			return;

		_bDownloadNext = true;
		_bDownloadComplit = false;
		if(fetchingTex.Count < 1)
		{
			Main.Instance.IkUnRegInvoke("AtlasFetcherMgr");
		}
		
	}
}
