/*
 * Holds a black sprite on the left of the main screen. It stays hidden from creation until a
 * caller sets its width or calls TransformSceneIn, and TransformSceneOut hides it again.
 */
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Main_Left_BlackMask
/// </summary>
public class MainLeftBlackWnd : WndBase
{
    //========
    // Define
    //========
    private ProcMain _parentProc;

    // Component
    private UISprite _blackMask;
    
    //==========
    // Public
    //==========
    public MainLeftBlackWnd(ProcBase proc) :
        base(proc)
    {
        _prefabName = "Main_Left_BlackMask";
        _bUIRoot = false;
        _pixelPerfect = false;

        _parentProc = _proc as ProcMain;
    }

    //==========
    // Impl
    //==========
    protected override void V_Create()
    {
        // The mask is looked up only here, so SetBlackMaskWidth and the scene calls need V_Create
        // to have run first.
        _blackMask = _panelGameObj.transform.FindChild("BlackMask").GetComponent<UISprite>();

        _panelGameObj.SetActive(false);
    }
    protected override void V_Create_End()
    {

    }
    protected override void V_Destroy()
    {

    }
    protected override void V_postVisible(bool bVisible)
    {

    }

    public void SetBlackMaskWidth(float width)
    {
        // The float width is truncated to whole pixels, so 120.7 becomes 120. Setting it also
        // shows the mask.
        _blackMask.width = (int)width;
        _panelGameObj.SetActive(true);
    }
    public void TransformSceneIn()
    {
        _panelGameObj.SetActive(true);
    }
    public void TransformSceneOut()
    {
        _panelGameObj.SetActive(false);
    }
}
