/*
 * Wraps one background window and exposes its sprite, original width and two ways to set it, by
 * sprite name or by color, passing each call on to BgWnd. The window starts hidden, and after that
 * its visibility follows the proc's visibility.
 */
using UnityEngine;
using EldaTor;
using System;


public class ProcBackground : ProcBase
{
    private BgWnd _BgWnd;

    protected override void V_Proc_Create()
    {
        bEnableAddWnd = true;

        _BgWnd = new BgWnd(this);
        AddWnd("ScreenName_MainBackgroundWnd", _BgWnd);

        bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
        _BgWnd.visible = false;
    }

    protected override void V_onProcUpdate()
    {
    }

    protected override void V_Proc_Destroy()
    {
    }

    protected override void V_postVisible(bool bVisible)
    {
        // Each visibility change of the proc is pushed into forceVisible, so the window hidden at
        // creation appears only when the proc is shown.
        _BgWnd.forceVisible = bVisible;
    }

    public int GetBackgroundOrignalWidth()
    {
        return _BgWnd.OrignalWidth;
    }

    public UISprite GetBackground()
    {
        return _BgWnd.Sprite_MainBg;
    }
    
    public void SetBackground(String spriteName, bool fromResources)
    {
        _BgWnd.SetBackgroundBySprite(spriteName, fromResources);
    }


    /// <summary>
    /// The color change is spread over changeColorDuration, which defaults to 0.3.
    /// </summary>
    public void SetBackground(Color color, float changeColorDuration = 0.3f)
    {
        _BgWnd.SetBackgroundByColor(color, changeColorDuration);
    }
}
