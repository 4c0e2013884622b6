using UnityEngine;
using EldaTor;

public class BgWnd : WndBase
{
    private ProcBackground _parentProc = null;

    private GameObject bgObj;
    UISprite sprite_MainBg;
    UIAtlas defaultBgAtlas;
    string defaultBgSpriteName;
    UISprite[] _wndBgSprite;
    Color _nowColor;

    int _orignalWidth;

    public BgWnd(ProcBase proc)
        : base(proc)
    {
        _prefabName = "Background_Root";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = true;
        _pixelPerfect = false;
        _parentProc = _proc as ProcBackground;
    }

    public UISprite Sprite_MainBg
    {
        get { return sprite_MainBg; }
    }

    public int OrignalWidth
    {
        get { return _orignalWidth; }
    }

    protected override void V_Create()
    {
        SetOrderWithDepth(EldaTor.WndBase.DEPTH_LEVEL_BOTTOM);

        bgObj = _panelGameObj.transform.FindChild("MainBackGround").gameObject;
        sprite_MainBg = bgObj.GetComponent<UISprite>();
        defaultBgAtlas = sprite_MainBg.atlas;
        defaultBgSpriteName = sprite_MainBg.spriteName;

        _wndBgSprite = new UISprite[bgObj.transform.childCount];
        for (int i = 0; i < bgObj.transform.childCount; i++)
        {
            _wndBgSprite[i] = bgObj.transform.GetChild(i).GetComponent<UISprite>();
        }

        UIRoot uiRoot = _panelGameObj.GetComponent<UIRoot>();
        uiRoot.manualHeight = GameProcMgr.ManualHeight;
        // Scales the main sprite so its height matches the root's manual height and its width
        // keeps the aspect ratio; for example, a manual height of 720 over a 1080-high sprite
        // gives scale 0.667, so a width of 1920 becomes 1280.
        float scale = (float)uiRoot.manualHeight / (float)sprite_MainBg.height;
        sprite_MainBg.height = uiRoot.manualHeight;
        sprite_MainBg.width = (int)(sprite_MainBg.width * scale);

        for (int i = 0; i < _wndBgSprite.GetLength(0); i++)
        {
            // Each child sprite is sized to half the root height plus 4 pixels, e.g. 720 gives
            // 364.
            _wndBgSprite[i].height = 4 + uiRoot.manualHeight / 2;
            _wndBgSprite[i].width = 4 + (int)(sprite_MainBg.width * scale / 2f);
        }
        // Records the main sprite's width after the height fit, not the prefab's authored width.
        _orignalWidth = sprite_MainBg.width;
    }

    protected override void V_postVisible(bool isVisible)
    {
        bgObj.SetActive(isVisible);
    }

    /// <summary>
    /// Switches to solid-colour mode by hiding the main sprite and showing the child sprites, then
    /// tweens every child to the requested colour over the given duration.
    /// </summary>
    public void SetBackgroundByColor(Color color, float changeColorDuration = 0.3f)
    {
        bgObj.SetActive(true);
        sprite_MainBg.enabled = false;
        foreach (UISprite sprite in _wndBgSprite)
        {
            sprite.enabled = true;
        }

        // A repeated colour still re-enables the child sprites but starts no new tween, because
        // _nowColor holds the last colour tweened to.
        if (color == _nowColor)
        {
            return;
        }
        foreach (UISprite sprite in _wndBgSprite)
        {
            TweenColor.Begin(sprite.gameObject, changeColorDuration, color);
        }
        _nowColor = color;

    }

    /// <summary>
    /// Switches to picture mode by showing the main sprite and hiding the child sprites, then
    /// assigns the named sprite from the "Map" atlas.
    /// </summary>
    public void SetBackgroundBySprite( string spriteName, bool fromResources)
    {
        bgObj.SetActive(true);
        
        sprite_MainBg.enabled = true;
        foreach (UISprite sprite in _wndBgSprite)
        {
            sprite.enabled = false;
        }

        // Only the sprite name is compared, so the same name is skipped even if it would come from
        // a different atlas.
        if(spriteName == sprite_MainBg.spriteName)
        {
            return;
        }
        if (!fromResources)
        {
            AssignUISpriteAtlas(spriteName, "Map", sprite_MainBg, true);
        }
        else
        {
            // When the atlas object is not found, the error is logged and the previous atlas and
            // sprite stay in place.
            GameObject obj = FindAtlasDynamic(spriteName, "Map");
            if (obj != null)
            {
                UIAtlas atlas = obj.GetComponent<UIAtlas>();
                sprite_MainBg.atlas = atlas;
                sprite_MainBg.spriteName = spriteName;
            }
            else
            {
                Debug.LogError("找不到" + spriteName + "的Atlas");
            }
        }
    }
}
