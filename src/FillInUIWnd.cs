/*
 * Shows a UI prefab as a window. When given a root name, it also finds an existing scene object by
 * that name, points its anchor at the shared UI camera and keeps the first sprite under its panel
 * as the background. That object is then turned on and off with the window's visibility. The
 * constructors set base-class fields that choose the prefab and center the anchor.
 */
using UnityEngine;
using EldaTor;

class FillInUIWnd : WndBase
{
    private GameObject _Root;
    private string _strRootName;
    private GameObject _bg;

    public FillInUIWnd(ProcBase proc) : base(proc)
    {
        _prefabName = "Fight/BGRoot";
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = true;
        _pixelPerfect = false;
    }

    public FillInUIWnd(ProcBase proc, string strPrefabName, string strRootName) : base(proc)
    {
        _prefabName = strPrefabName;
        _anchor = UIAnchor.Side.Center;
        _bUIRoot = true;
        _pixelPerfect = false;
        _strRootName = strRootName;
    }

    protected override void V_Create()
    {
        // With the single-argument constructor _strRootName is null, so no lookup is done and
        // _Root stays null.
        _Root = _strRootName != null ? GameObject.Find(_strRootName) : null;
        if (_Root)
        {
            // Each lookup step stops at the first missing piece and leaves _bg null, so GetBg
            // returns null unless the anchor, panel and sprite are all found.
            UIAnchor anc = _Root.GetComponentInChildren<UIAnchor>();
            if (anc == null)
            {
                return;
            }
            // The anchor has to track the shared UI camera, or the panel would be placed against
            // the wrong camera.
            anc.uiCamera = MainBaseBehaviour.procMgr.UICamera;

            UIPanel panel = anc.gameObject.GetComponentInChildren<UIPanel>();
            if (panel == null)
            {
                return;
            }

            UISprite bg = panel.GetComponentInChildren<UISprite>();
            if (bg == null)
            {
                return;
            }
            _bg = bg.gameObject;
        }

    }

    protected override void V_Destroy()
    {
    }

    /// <summary>
    /// Needs V_Create to have found the root; with a null _Root nothing is changed.
    /// </summary>
    protected override void V_postVisible(bool bVisible)
    {
        if (_Root)
        {
            _Root.SetActive(bVisible);
        }
    }

    protected override bool V_OnNguiWndEvent(aNguiEvent e)
    {
        return false;
    }

    /// <summary>
    /// Returns the background sprite object found in V_Create, or null when none was found.
    /// </summary>
    public GameObject GetBg()
    {
        return _bg;
    }
}
