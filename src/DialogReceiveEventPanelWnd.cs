/*
 * Wraps the centered dialog prefab and puts its root panel in popUpPanel on creation; until then
 * the field is null.
 */
using UnityEngine;

public class DialogReceiveEventPanelWnd : EldaTor.WndBase
{
    public GameObject popUpPanel;
    public DialogReceiveEventPanelWnd(EldaTor.ProcBase proc) : base(proc)
    {
        _prefabName = "Dialog_Center";
        _anchor = UIAnchor.Side.Center;

        _bUIRoot = false;
        _pixelPerfect = false;
    }

    protected override void V_Create()
    {
        popUpPanel = _panelGameObj;
    }

    protected override void V_Destroy() { }
}
