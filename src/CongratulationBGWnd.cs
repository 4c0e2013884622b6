/*
 * Two nearly identical windows: one loads the top background prefab and the other loads the bottom
 * one. Each starts hidden on creation and is then shown or hidden only through its own Show and
 * Hide calls. Neither uses a UI root or pixel-perfect scaling.
 */
using UnityEngine;

public class CongratulationTopBGWnd : EldaTor.WndBase
{
    public CongratulationTopBGWnd(EldaTor.ProcBase proc) : base(proc)
    {
        _prefabName = "Congratulation_Top_Background";
        _bUIRoot = false;
        _pixelPerfect = false;
    }

    protected override void V_Create()
    {
        // The panel is hidden on creation, so the background stays invisible until a caller runs
        // Show.
        _panelGameObj.SetActive(false);
    }
    protected override void V_Create_End() { }
    protected override void V_Destroy() { }


    public void Show()
    {
        _panelGameObj.SetActive(true);
    }
    public void Hide()
    {
        _panelGameObj.SetActive(false);
    }

}

public class CongratulationBottomBGWnd : EldaTor.WndBase
{
    public CongratulationBottomBGWnd(EldaTor.ProcBase proc)
        : base(proc)
    {
        _prefabName = "Congratulation_Bottom_Background";
        _bUIRoot = false;
        _pixelPerfect = false;
    }

    protected override void V_Create()
    {
        _panelGameObj.SetActive(false);
    }
    protected override void V_Create_End() { }
    protected override void V_Destroy() { }


    public void Show()
    {
        _panelGameObj.SetActive(true);
    }
    public void Hide()
    {
        _panelGameObj.SetActive(false);
    }

}
