/*
 * Runs a warning dialog and a full-screen blocking panel for this process. Both are built hidden
 * in V_Proc_Create and drawn at the Warning window order. Callers show a message through one of
 * the ShowWarningMessage overloads, which fill the dialog through ShowContent and then make it
 * visible. Pressing OK first runs a hide callback, chosen by the refresh flag, and then the
 * caller's optional click handler. IsBlock lets other code ask whether either panel is on screen,
 * and ShowBlockScreen turns the blocking panel on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using EldaTor;


public class ProcWarningWnd : ProcBase
{
    /// <summary>
    /// Signature of the internal confirm callback that showWarningMessage builds; it runs before
    /// any caller-supplied ClickEventHandler.
    /// </summary>
    private delegate void Cb_Button();
    public delegate void ClickEventHandler();

    /// <summary>
    /// Both windows are created in V_Proc_Create, so every member below depends on that having run.
    /// </summary>
    aWarningWnd _warningWnd;
    aBlockWnd _blockWnd;

    //==================================
    public ProcWarningWnd()
    {
    }

    //為true時代表目前解除警告視窗存在，或是黑屏是存在
    public bool IsBlock
    {
        // True while either panel is shown, e.g. warning dialog hidden but block panel visible
        // still gives true.
        get
        {
            if (_warningWnd.visible || _blockWnd.visible)
            {
                return true;
            }
            return false;
        }
    }

    protected override void V_Proc_Create()
    {
        _warningWnd = new aWarningWnd(this);
        this.AddWnd("_warningWnd", _warningWnd);
        // Starts hidden; only showWarningMessage makes it visible.
        _warningWnd.visible = false;
        _warningWnd.IsVisibleQueue = true;

        _blockWnd = new aBlockWnd(this);
        this.AddWnd("_blockWnd", _blockWnd);
        _blockWnd.visible = false;
        _blockWnd.IsVisibleQueue = true;
    }

    protected override void V_Proc_Destroy()
    {

    }

    public void ShowWarningMessage(string content)
    {
        // Without a flag, the message takes the refreshing path in showWarningMessage.
        showWarningMessage(content, true, null);
    }

    public void ShowWarningMessage(string content, bool bRefresh)
    {
        showWarningMessage(content, bRefresh, null);
    }

    public void ShowWarningMessage(string content, ClickEventHandler clickEvent)
    {
        // Passing a click handler selects the non-refreshing path, so the handler runs after the
        // dialog only hides.
        showWarningMessage(content, false, clickEvent);
    }

    //顯示警告訊息
    void showWarningMessage(string content, bool bRefresh, ClickEventHandler clickEvent)
    {

        // Empty text is only logged; the dialog is still filled and shown.
        if (content.Equals(string.Empty))
        {
            UnityEngine.Debug.LogWarning("empty warnign message");
        }
        //有些情況不需要重新整理遊戲
        if (bRefresh)
        {
            // The refreshing path appends the Cmd_VisitCatcafe default string to the message, and
            // its OK callback hides the dialog before calling Main.Instance.RefreshUnity.
            _warningWnd.ShowContent(content + Main.GetDefString(DefStringsMap.Cmd_VisitCatcafe), delegate
            {
                _warningWnd.visible = false;
                Main.Instance.RefreshUnity();
            }, clickEvent);
        }
        else
        {
            _warningWnd.ShowContent(content, delegate
            {
                _warningWnd.visible = false;
            }, clickEvent);
        }
        // Set after ShowContent so that V_postVisible replays the tweens with the new text already
        // in the label.
        _warningWnd.visible = true;
    }


    //顯示block
    public void ShowBlockScreen(bool bVisible)
    {
        // Independent of the warning dialog; IsBlock reports either one.
        _blockWnd.visible = bVisible;
    }

    //解除警告
    public bool IsWarningWndVisible
    {
        get
        {
            return _warningWnd.visible;
        }
    }

    //==================================================================
    //警告視窗
    sealed class aWarningWnd : WndBase
    {
        /// <summary>
        /// Looked up in V_Create from fixed child paths of the Panel_WarningWnd prefab; renaming
        /// those children breaks the lookups.
        /// </summary>
        UILabel _label_msg;

        GameObject _bt_OK;

        /// <summary>
        /// Both callbacks are replaced by every ShowContent, so a newer message discards the
        /// handlers of one that was never confirmed.
        /// </summary>
        Cb_Button _cb_confirm;
        ClickEventHandler _clickEvent;

        List<UITweener> _tweenList;

        public aWarningWnd(ProcBase proc)
            : base(proc)
        {
            _anchor = UIAnchor.Side.Center;
            _prefabName = "Panel_WarningWnd";
            _pixelPerfect = false;

            _tweenList = new List<UITweener>();
        }

        protected override void V_Create()
        {
            _label_msg = _panelGameObj.transform.Find("Panel_Windows/Tween_Message/Label_Message").GetComponent<UILabel>();
            _label_msg.text = string.Empty;

            _bt_OK = _panelGameObj.transform.Find("Panel_Windows/Tween_Message/Button_Ok").gameObject;

            SetUILabel("Panel_Windows/Tween_Message/Button_Ok/Label", DefStringsMap.WndWarningOk);

            // Every tweener under the panel is collected once so that each showing can restart all
            // of them.
            foreach (UITweener tw in _panelGameObj.GetComponentsInChildren<UITweener>())
            {
                _tweenList.Add(tw);
            }
            SetOrder(DefWndOrder.Warning);
        }

        //---------------------
        protected override void V_postVisible(bool isVisible)
        {
            if (isVisible)
            {
                foreach (UITweener tw in _tweenList)
                {
                    // Reset before Play so a tween that already finished starts again from its
                    // beginning.
                    tw.Reset();
                    tw.Play(true);
                }
            }
        }

        //------------------------
        protected override bool V_OnNguiWndEvent(aNguiEvent e)
        {
            // Every click plays the sound, even clicks on objects other than the OK button.
            if (e.eventType == NguiEventType.onClick)
            {
                AudioMgr.Instance.Play2DSound(DefConst.GUI_Sound_OnClick);

                // Only OK consumes the event; the internal callback runs first, so on the
                // refreshing path the dialog is hidden and the refresh is requested before the
                // caller's handler.
                if (e.fromGameObj.Equals(_bt_OK))
                {
                    if (_cb_confirm != null)
                    {
                        _cb_confirm();
                    }
                    if (_clickEvent != null)
                    {
                        _clickEvent();
                    }
                    return true;
                }
            }
            return false;
        }

        //----------------------------
        public void ShowContent(string content, Cb_Button cb, ClickEventHandler clickEvent)
        {
            // Stores text and callbacks only; making the dialog visible is left to the caller.
            _label_msg.text = content;
            _cb_confirm = cb;
            _clickEvent = clickEvent;
        }
    }

    //=====================================================================
    //黑屏
    sealed class aBlockWnd : WndBase
    {
        public aBlockWnd(ProcBase proc)
            : base(proc)
        {
            _anchor = UIAnchor.Side.Center;
            _prefabName = "Panel_BlockWnd";
        }

        protected override void V_Create()
        {
            // Uses the same order as the warning dialog.
            SetOrder(DefWndOrder.Warning);
        }
    } 
}
