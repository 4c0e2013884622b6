/*
 * A window for the bottom cat-say panel. The constructor sets the prefab name and root options.
 * V_Create hides the panel once it is built. TransformSceneIn and TransformSceneOut only show or
 * hide it, with no tween.
 */
using UnityEngine;
using EldaTor;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Main_Bottom_CatSay
/// </summary>
public class MainCatSayBottomWnd : WndBase 
{
    //========
    // Define
    //========
    private ProcMain _parentProc;

    //==========
    // Public
    //==========
    public MainCatSayBottomWnd(ProcBase proc) :
        base(proc)
    {
        _prefabName = "Main_Bottom_CatSay";
        _bUIRoot = false;
        _pixelPerfect = false;

        // The as cast yields null rather than throwing when the owning proc is not a ProcMain.
        _parentProc = _proc as ProcMain;
    }
    protected override void V_Create()
    {
        // The panel starts hidden, so it appears only after TransformSceneIn is called.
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
    public void TransformSceneIn()
    {
        _panelGameObj.SetActive(true);
    }
    public void TransformSceneOut()
    {
        _panelGameObj.SetActive(false);
    }
}
