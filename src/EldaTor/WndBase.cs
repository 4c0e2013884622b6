using System;
using System.Collections.Generic;
using UnityEngine;

namespace EldaTor
{
/// <summary>
/// A window of a proc: one prefab (_prefabName) instantiated as its panel under the GUI root at its
/// anchor side, or as a root of its own when it carries its own UIRoot (_bUIRoot). Touches on the
/// objects of the panel arrive in V_OnNguiWndEvent; events a window leaves unhandled go on to its
/// proc.
/// </summary>
public class WndBase
{
	public delegate void WndCallBack();
	public delegate void PlayDefaultSoundHandler(aNguiEvent e);

	public static bool DebugShowWndCreate = false;
	/// <summary>
	/// While set, atlases are taken from the HD set whatever the build's definition is.
	/// </summary>
	public static bool bForceUseHD = false;

	// Depth levels added to a window's widgets by SetOrderWithDepth.
	public const int DEPTH_LEVEL_BOTTOM = 0;
	public const int DEPTH_LEVEL_LAYER_3 = 300;
	public const int DEPTH_LEVEL_TOP_MINUS_1 = 900;

	private const string GUI_ROOT_PATH = "_GameEntry/2dGUIRoot";
	private const string ANCHOR_PREFIX = "2dGUI_Anchor-";

	private static readonly Dictionary<GameObject, WndBase> _wndOfPanel = new Dictionary<GameObject, WndBase>();

	protected string _prefabName = string.Empty;
	protected UIAnchor.Side _anchor = UIAnchor.Side.Center;
	protected bool _bUIRoot = false;
	protected bool _pixelPerfect = true;
	protected GameObject _panelGameObj = null;
	protected ProcBase _proc = null;

	private string _nameID = string.Empty;
	private WndCallBack _createCallBack = null;
	private PlayDefaultSoundHandler _playDefaultSoundHandler = null;
	private bool _createFinished = false;
	private bool _visible = true;

	public WndBase(ProcBase proc)
	{
		_proc = proc;
	}

	public bool createFinished
	{
		get
		{
			return _createFinished;
		}
	}

	/// <summary>
	/// Marks a window that is kept hidden until a show call asks for it.
	/// </summary>
	public bool IsVisibleQueue { get; set; }

	protected GameProcMgr procMgr
	{
		get
		{
			return MainBaseBehaviour.procMgr;
		}
	}

	public GameObject GetPanelGameObj()
	{
		return _panelGameObj;
	}

	/// <summary>
	/// Setting the value it already has does nothing.
	/// </summary>
	public bool visible
	{
		get
		{
			return _visible;
		}
		set
		{
			if (_visible == value)
			{
				return;
			}
			forceVisible = value;
		}
	}

	/// <summary>
	/// Shows or hides the panel and runs V_postVisible even when the value is unchanged.
	/// </summary>
	public bool forceVisible
	{
		set
		{
			_visible = value;
			if (_panelGameObj != null)
			{
				_panelGameObj.SetActive(value);
			}
			V_postVisible(value);
		}
	}

	/// <summary>
	/// With createFinish the window is built at once and calls back; otherwise it is built when the
	/// proc first asks for it (DoCreate).
	/// </summary>
	public void Create(string nameID, bool createFinish, WndCallBack wndCB, PlayDefaultSoundHandler soundCB)
	{
		_nameID = nameID;
		_createCallBack = wndCB;
		_playDefaultSoundHandler = soundCB;
		if (createFinish)
		{
			DoCreate(true);
		}
	}

	public void Create(WndCallBack wndCB, string nameID, PlayDefaultSoundHandler soundCB)
	{
		Create(nameID, true, wndCB, soundCB);
	}

	/// <summary>
	/// Builds the window if it is not built yet: the prefab's copy becomes the panel, V_Create and
	/// V_Create_End run, and with bCallBack the creation callback is called once.
	/// </summary>
	public void DoCreate(bool bCallBack)
	{
		if (!_createFinished)
		{
			if (DebugShowWndCreate)
			{
				Debug.Log(string.Format("WndBase::Create: {0} ({1})", _nameID, _prefabName));
			}

			_panelGameObj = UnityEngine.Object.Instantiate(FindObjectDynamic(_prefabName, string.Empty)) as GameObject;
			if (!_bUIRoot)
			{
				_panelGameObj.transform.parent = GetAnchor(_anchor);
			}
			_panelGameObj.transform.localPosition = Vector3.zero;
			_panelGameObj.transform.localScale = Vector3.one;
			_wndOfPanel[_panelGameObj] = this;
			_panelGameObj.AddComponent<UjAddon_ForwardEvents>().bWndRoot = true;

			V_Create();
			V_Create_End();
			foreach (UILabel label in _panelGameObj.GetComponentsInChildren<UILabel>(true))
			{
				label.trueTypeFont = FontMgr.TrueTypeFont;
			}

			UjAddon_ForwardEvents.AddToChildren(_panelGameObj.transform);
			_createFinished = true;
		}

		if (bCallBack && _createCallBack != null)
		{
			WndCallBack cb = _createCallBack;
			_createCallBack = null;
			cb();
		}
	}

	public void Destroy()
	{
		if (_panelGameObj != null)
		{
			V_Destroy();
			_wndOfPanel.Remove(_panelGameObj);
			if (UjApplicationSetting.IsLoadFromAssetBundle)
			{
				AtlasMgr.Instance.ReleaseAtlas(_panelGameObj.name.Replace(ProcBase.CLONE_STR, string.Empty));
			}
			UnityEngine.Object.Destroy(_panelGameObj);
		}
		_panelGameObj = null;
		_createFinished = false;
	}

	/// <summary>
	/// A window with its own UIRoot follows the UI height worked out for the new screen size.
	/// </summary>
	public void Wnd_onWindowSizeChange()
	{
		if (_bUIRoot && _panelGameObj != null)
		{
			_panelGameObj.GetComponent<UIRoot>().manualHeight = GameProcMgrBase.nCurrentManualHeight;
		}
	}

	/// <summary>
	/// Called by UjAddon_ForwardEvents: the default sound handler hears every event first, and an
	/// event the window does not take goes on to its proc.
	/// </summary>
	internal void OnNguiWndEvent(aNguiEvent e)
	{
		if (_playDefaultSoundHandler != null)
		{
			_playDefaultSoundHandler(e);
		}
		if (!V_OnNguiWndEvent(e))
		{
			_proc.OnNguiEvent(e);
		}
	}

	internal static WndBase FindWndByPanel(GameObject panelObj)
	{
		WndBase wnd;
		if (panelObj != null && _wndOfPanel.TryGetValue(panelObj, out wnd))
		{
			return wnd;
		}
		return null;
	}

	protected virtual void V_Create()
	{
	}

	protected virtual void V_Create_End()
	{
	}

	protected virtual void V_Destroy()
	{
	}

	protected virtual void V_postVisible(bool bVisible)
	{
	}

	/// <summary>
	/// Returns true when the window took the event; false passes it to the proc.
	/// </summary>
	protected virtual bool V_OnNguiWndEvent(aNguiEvent e)
	{
		return false;
	}

	protected UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}

	/// <summary>
	/// Higher orders sit nearer the camera.
	/// </summary>
	protected void SetOrder(int order)
	{
		Vector3 pos = _panelGameObj.transform.localPosition;
		_panelGameObj.transform.localPosition = new Vector3(pos.x, pos.y, -order);
	}

	/// <summary>
	/// Raises the depth of every widget of the window by the given level.
	/// </summary>
	protected void SetOrderWithDepth(int depthLevel)
	{
		foreach (UIWidget widget in _panelGameObj.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth += depthLevel;
		}
	}

	protected void SetUILabel(string path, DefStringsMap strID)
	{
		_panelGameObj.transform.Find(path).GetComponent<UILabel>().text = Main.GetDefString(strID);
	}

	/// <summary>
	/// The anchor object for a side, e.g. "2dGUI_Anchor-Top", under the GUI root.
	/// </summary>
	private static Transform GetAnchor(UIAnchor.Side side)
	{
		return GameObject.Find(GUI_ROOT_PATH).transform.Find(ANCHOR_PREFIX + side.ToString());
	}

	#region dynamic loaders
	/// <summary>
	/// A prefab under gui_prefabs (subdir such as "fx" for effects). In asset-bundle mode a panel
	/// already downloaded by UIMgr is taken first.
	/// </summary>
	public static GameObject FindObjectDynamic(string name, string subdir)
	{
		if (UjApplicationSetting.IsLoadFromAssetBundle)
		{
			UIMgr.Panel panel = UIMgr.Instance.PanelPool.Find((UIMgr.Panel pl) => { return pl.Panelobj.name.Equals(name); });
			if (panel != null)
			{
				return panel.Panelobj;
			}
		}
		return LoadAsset(AssetPath("gui_prefabs", subdir, name), ".prefab", typeof(GameObject)) as GameObject;
	}

	/// <summary>
	/// The atlas object that holds the sprite, from the category's atlas folder ("Icon", "Card",
	/// "Map").
	/// </summary>
	public static GameObject FindAtlasDynamic(string spriteName, string category)
	{
		return LoadAsset(GetDownloadAtlasPath(spriteName, category), ".prefab", typeof(GameObject)) as GameObject;
	}

	public static Texture FindImgDynamic(string name, string dir)
	{
		return LoadAsset(AssetPath("gui_textures", dir, name), ".png", typeof(Texture)) as Texture;
	}

	public static Font FindFontDynamic(string name, string dir, string ext)
	{
		return LoadAsset(AssetPath("gui_fonts", dir, name), ext, typeof(Font)) as Font;
	}

	/// <summary>
	/// Path of a sprite's atlas, e.g. "gui_atlases/HD/Icon/cp001a": the download path in asset-bundle
	/// mode, the Resources path otherwise.
	/// </summary>
	public static string GetDownloadAtlasPath(string spriteName, string category)
	{
		string definition = (UjApplicationSetting.ABDefinitionISHD || bForceUseHD) ? "HD" : "SD";
		return string.Format("gui_atlases/{0}/{1}/{2}", definition, category, spriteName);
	}

	/// <summary>
	/// Puts the sprite's atlas and name on the UISprite: in asset-bundle mode the atlas is
	/// downloaded through AtlasMgr, otherwise it comes from Resources. dontTrySpecialMat keeps the
	/// atlas's own material instead of trying its special one; materials are not drawn here, so it
	/// changes nothing.
	/// </summary>
	public static void AssignUISpriteAtlas(string spriteName, string category, UISprite uiSprite, bool dontTrySpecialMat = false)
	{
		if (UjApplicationSetting.IsLoadFromAssetBundle)
		{
			AtlasMgr.Instance.AssignUISpriteAtlas(uiSprite, GetDownloadAtlasPath(spriteName, category));
			return;
		}

		GameObject atlasObj = FindAtlasDynamic(spriteName, category);
		if (atlasObj != null)
		{
			uiSprite.atlas = atlasObj.GetComponent<UIAtlas>();
			uiSprite.spriteName = spriteName;
		}
	}

	private static string AssetPath(string folder, string subdir, string name)
	{
		if (string.IsNullOrEmpty(subdir))
		{
			return folder + "/" + name;
		}
		return folder + "/" + subdir + "/" + name;
	}

	/// <summary>
	/// As ScrollList loads its items: the editor's asset path first (outside asset-bundle mode),
	/// then Resources.
	/// </summary>
	private static UnityEngine.Object LoadAsset(string path, string ext, Type type)
	{
		UnityEngine.Object asset = null;
		if (!UjApplicationSetting.IsLoadFromAssetBundle)
		{
			asset = Resources.LoadAssetAtPath(string.Format("Assets/{0}/{1}{2}", UjApplicationSetting.DefaultNguiPath, path, ext), type);
		}
		if (asset == null)
		{
			asset = Resources.Load(path, type);
		}
		return asset;
	}
	#endregion
}
}
