/*
 * Runs a single code-entry screen in one of two modes held in wndType: redeeming a reward code or
 * entering an inviter's code. A Submit click goes to the matching onClick handler, which rejects
 * empty text or opens a confirm box whose callback sends the trimmed code. The server reply comes
 * back through V_onNetReplySubjectNotify, using observers attached in Show and removed in Hide.
 * That method shows the result and also resets wndType and the page. An invite reply can chain
 * into a second prompt that sends a friend invitation to the stored recommender code.
 */
using LitJson;
using System;
using System.Collections;
using EldaTor;
using UnityEngine;

public class ProcCodeInput : ProcBase
{
    
    /// <summary>
    /// The single window of this proc; its StrInputCode is read on submit, at send time and again
    /// when the invite reply arrives.
    /// </summary>
    private CodeInputWnd _codeInputWnd;

    /// <summary>
    /// Set from the first parameter in ReadParamater and overwritten by each reply; SetPage and the
    /// Submit handler both branch on it.
    /// </summary>
    public DefConst.CodeInputType wndType;

    /// <summary>
    /// Friend flag taken from args[0] of the invite reply; PopWndFriendInvite only offers a friend
    /// invitation when it is 0.
    /// </summary>
    private int isFriend;

    protected override void V_Proc_Create()
    {
        // The window is registered under "aCodeInputWnd" between enabling and disabling
        // bEnableAddWnd, the same bracket the other procs use.
        base.bEnableAddWnd = true;
        this._codeInputWnd = new CodeInputWnd(this);
        base.AddWnd("aCodeInputWnd", this._codeInputWnd);
        base.bEnableAddWnd = false;
    }

    protected override void V_Create_End()
    {
    }

    public override void ReadParamater(ArrayList tmpParList)
    {
        // Index 0 must hold the mode as a boxed int; an empty list throws
        // ArgumentOutOfRangeException.
        this.wndType = (DefConst.CodeInputType)(int)tmpParList[0];
    }

    protected override void V_onNetReplySubjectNotify(UjSubject suject, eSubjectKind notifyKind, ArrayList args)
    {
        switch (notifyKind)
        {
            // args[0] is the friend flag and args[1] the message text; closing the box calls
            // PopWndFriendInvite, which may open the friend prompt.
            case eSubjectKind.ON_GET_INVITE_RESPONSE_REPLY:
                this.wndType = DefConst.CodeInputType.CODE_INPUT_TYPE_INVITE_PEOPLE;
                this.isFriend = (int)args[0];
                MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, (string)args[1], new string[]
                {
                    DefConst.DefString.Confirm
                }, new ProcMessageBox.CB_messageBoxBtn(this.PopWndFriendInvite), null, 0);
                // The recommender is read from the window text at reply time, so the code typed
                // before sending must still be in the field.
                PlayerData.instance.recommender = this._codeInputWnd.StrInputCode.Trim();
                // Sets the last mail request time to eleven minutes before now.
                PlayerData.instance.LastMailSystemRequestTime = DateTime.Now.AddMinutes(-11.0);
                this.SetPage();
                break;
            case eSubjectKind.ON_GET_DRAW_REWARD_REPLY:
                MainBaseBehaviour.procMgr.HideLoadingCircle(false);
                this.wndType = DefConst.CodeInputType.CODE_INPUT_TYPE_DRAW_REWARD;
                JsonData jsonData = (JsonData)args[0];
                // Status 0 takes the success branch; each nonzero status picks a text entry, and
                // 61001 and 61002 share one.
                int status = (int)jsonData["status"];
                if (status != 0)
                {
                    string message = string.Empty;
                    switch (status)
                    {
                        case 61001:
                        case 61002:
                            message = DesignTableMgr.Instance.GetOthersStrData(274u).stringName;
                            break;
                        case 61003:
                            message = DesignTableMgr.Instance.GetOthersStrData(260u).stringName;
                            break;
                        case 61004:
                            message = DesignTableMgr.Instance.GetOthersStrData(261u).stringName;
                            break;
                        default:
                            // Unlisted statuses fill the number into a template, so status 5 is
                            // shown as that template with {0} replaced by 5.
                            message = string.Format(DesignTableMgr.Instance.GetOthersStrData(399u).stringName, status);
                            break;
                    }
                    MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, message, new string[]
                    {
                        DefConst.DefString.Confirm
                    }, null, null, 0);
                }
                else
                {
                    // JSON numbers are read as int and then cast to uint, so a negative value
                    // becomes a large unsigned number.
                    uint itemId = (uint)(int)jsonData["itemId"];
                    uint itemAmount = (uint)(int)jsonData["itemAmount"];
                    uint itemParam = (uint)(int)jsonData["itemParam1"];
                    uint itemParam2 = (uint)(int)jsonData["itemParam2"];
                    JsonData itemData = jsonData["itemData"];
                    // systemNoticeSent picks the result: 0 adds the item directly, 1 reports that
                    // it went to mail, and any other value shows no box.
                    uint systemNotice = (uint)(int)jsonData["systemNoticeSent"];
                    Item item = ItemManager.CreateItem(itemId, itemAmount, itemParam, itemParam2, itemData);
                    string text = string.Empty;
                    string[] btnText = new string[]
                    {
                        DefConst.DefString.Confirm
                    };
                    if (systemNotice == 0u)
                    {
                        // When AddItem returns false, an error box is shown instead of the reward
                        // text.
                        if (ItemManager.AddItem(item))
                        {
                            // Type 2 items add their star count from extraRarity[0]: name "A",
                            // extraRarity[0] 3 and amount 1 give "A(3" + Star + ") * 1".
                            if (item.type == 2)
                            {
                                text = item.name + "(" + item.extraRarity[0] + DefConst.DefString.Star + ") * " + item.amount;
                            }
                            else
                            {
                                text = item.name + " * " + item.amount;
                            }
                            MainBaseBehaviour.procMgr.ShowMsgBox(DefConst.DefString.CongratulationsGetItem, text, btnText, null, null, 0);
                        }
                        else
                        {
                            MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DefConst.DefString.UseItemError, btnText, null, null, 0);
                        }
                    }
                    else if (systemNotice == 1u)
                    {
                        text = DefConst.DefString.HasMovedToMail;
                        MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, text, btnText, null, null, 0);
                    }
                }
                break;
            default:
                // Any other notify kind is only logged as an error.
                UnityEngine.Debug.LogError("CodeInput Reply Error");
                break;
        }
    }

    public override void InitSetting()
    {
        Main.Instance.backgroundMgr.ShowByProcID();
        this.SetPage();
    }

    public override void Show()
    {
        this._codeInputWnd.visible = true;
        // Existing observer links are dropped before the invite and redeem reply subjects are
        // attached, so the replies reach V_onNetReplySubjectNotify.
        base.ObserverLinker_Destroy();
        base.attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd.NC_ENTER_INVITE_CODE_REPLY).observer);
        base.attachNetReplyObserver(NetReplyCollect.GetReplySubject(eNetCmd_Shared.EnterRedeemCode_reply).observer);
    }

    public override void Hide()
    {
        this._codeInputWnd.visible = false;
        base.ObserverLinker_Destroy();
    }

    protected override void V_Proc_Destroy()
    {
    }

    public void SetPage()
    {
        // A mode outside these two cases leaves the page as it is.
        switch (this.wndType)
        {
            case DefConst.CodeInputType.CODE_INPUT_TYPE_DRAW_REWARD:
                this._codeInputWnd.SetPage_DrawReward();
                break;
            case DefConst.CodeInputType.CODE_INPUT_TYPE_INVITE_PEOPLE:
                this._codeInputWnd.SetPage_Invite();
                break;
        }
    }

    protected override void V_OnNguiEvent(aNguiEvent e)
    {
        if (e.eventType == NguiEventType.onClick && e.fromGameObj.name == "Submit_Btn")
        {
            switch (this.wndType)
            {
                case DefConst.CodeInputType.CODE_INPUT_TYPE_DRAW_REWARD:
                    this.onClick_DrawReward();
                    break;
                case DefConst.CodeInputType.CODE_INPUT_TYPE_INVITE_PEOPLE:
                    this.onClick_Invite();
                    break;
            }
        }
    }

    public void onClick_DrawReward()
    {
        string strInputCode = this._codeInputWnd.StrInputCode;
        // Only an exactly empty string is rejected; a code of spaces passes here and is sent as an
        // empty string after Trim.
        if (strInputCode == string.Empty)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DesignTableMgr.Instance.GetOthersStrData(254u).stringName, new string[]
            {
                DefConst.DefString.Confirm
            }, null, null, 0);
        }
        else
        {
            // The confirm box shows the code itself as its body; its first button triggers
            // sendRequest_DrawReward.
            MainBaseBehaviour.procMgr.ShowMsgBox(DesignTableMgr.Instance.GetOthersStrData(277u).stringName, strInputCode, new string[]
            {
                DefConst.DefString.Confirm,
                DefConst.DefString.Cancel
            }, new ProcMessageBox.CB_messageBoxBtn(this.sendRequest_DrawReward), null, 0);
        }
    }

    public void onClick_Invite()
    {
        string strInputCode = this._codeInputWnd.StrInputCode;
        if (strInputCode == string.Empty)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DesignTableMgr.Instance.GetOthersStrData(665u).stringName, new string[]
            {
                DefConst.DefString.Confirm
            }, null, null, 0);
        }
        else
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(DesignTableMgr.Instance.GetOthersStrData(138u).stringName, strInputCode, new string[]
            {
                DefConst.DefString.Confirm,
                DefConst.DefString.Cancel
            }, new ProcMessageBox.CB_messageBoxBtn(this.sendRequest_Invite), null, 0);
        }
    }

    public void sendRequest_Invite(DefConst.MsgBoxBtnID clickID)
    {
        // BTN_1 is the first button, Confirm; any other button clears the input field instead of
        // sending.
        if (clickID == DefConst.MsgBoxBtnID.BTN_1)
        {
            NetRequest.instance.requestGetInviteResponse(this._codeInputWnd.StrInputCode.Trim());
        }
        else
        {
            this._codeInputWnd.StrInputCode = string.Empty;
        }
    }

    public void sendRequest_DrawReward(DefConst.MsgBoxBtnID clickID)
    {
        if (clickID == DefConst.MsgBoxBtnID.BTN_1)
        {
            NetRequest.instance.requestGetDrawRewardResponse(this._codeInputWnd.StrInputCode.Trim());
        }
        else
        {
            this._codeInputWnd.StrInputCode = string.Empty;
        }
    }

    public void PopWndFriendInvite(DefConst.MsgBoxBtnID clickID)
    {
        // The clicked button is ignored; only the friend flag decides whether the follow-up prompt
        // appears.
        if (this.isFriend == 0)
        {
            MainBaseBehaviour.procMgr.ShowMsgBox(string.Empty, DesignTableMgr.Instance.GetOthersStrData(133u).stringName, new string[]
            {
                DesignTableMgr.Instance.GetOthersStrData(207u).stringName,
                DefConst.DefString.Cancel
            }, new ProcMessageBox.CB_messageBoxBtn(this.sendFriendInvite), null, 0);
        }
    }

    public void sendFriendInvite(DefConst.MsgBoxBtnID clickID)
    {
        if (clickID == DefConst.MsgBoxBtnID.BTN_1)
        {
            // Uses the recommender stored when the invite reply arrived, not the current window
            // text.
            NetRequest.instance.requestSendFriendInvitation(PlayerData.instance.recommender);
            UnityEngine.Debug.Log(PlayerData.instance.recommender);
        }
    }

    public void onClickBack()
    {
        MainBaseBehaviour.procMgr.popAndSwitchToProc(null, false);
    }

    protected override void V_TransformSceneOut()
    {
        // With only one window, its finish callback goes straight to the manager without a
        // counter.
        this._codeInputWnd.transformSceneOut(new CodeInputWnd.FuncPtr(this.finishTransformSceneOut));
    }

    private void finishTransformSceneOut()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneOut();
    }

    protected override void V_TransformSceneIn()
    {
        this._codeInputWnd.transformSceneIn(new CodeInputWnd.FuncPtr(this.finishTransformSceneIn));
    }

    private void finishTransformSceneIn()
    {
        MainBaseBehaviour.procMgr.finishTransformSceneIn();
    }
}
