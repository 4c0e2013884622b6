/*
 * Handles the reply to a friend invitation. Status 0, 319012 and 319007 take the success path,
 * which shows a fixed confirmation string. Any other status shows a message chosen by its code.
 * Either box receives afterClick as its button callback, and afterClick broadcasts
 * SEND_FRIEND_INVITATION with the stored status.
 */
using System.Collections;
using LitJson;
using EldaTor;

public class SendFriendInvitationReply : NetReplyBase
{
    /// <summary>
    /// result is kept in a field so the button callback, which runs after OnNetReply has returned,
    /// can still send it.
    /// </summary>
    private int result;
    private uint uid;

    public SendFriendInvitationReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        MainBaseBehaviour.procMgr.HideLoadingCircle();

        result = (int)obj["status"];

        // These three statuses skip the error branch and fall through to the same success box.
        if (result != 0 && result != 319012 && result != 319007)
        {

            string _str = string.Empty;
            // Codes 319003 through 319010 each map to a fixed string. Any other code shows the
            // error-code prefix plus the number.
            switch (result)
            {
                case 319003:
                    _str = DefConst.DefString.defaultStr0682;
                    break;

                case 319004:
                    _str = DefConst.DefString.defaultStr0683;
                    break;

                case 319005:
                    _str = DefConst.DefString.defaultStr0684;
                    break;

                case 319006:
                    _str = DefConst.DefString.defaultStr0685;
                    break;

                case 319007:
                    _str = DefConst.DefString.defaultStr0686;
                    break;

                case 319008:
                    _str = DefConst.DefString.defaultStr0687;
                    break;

                case 319009:
                    _str = DefConst.DefString.defaultStr0688;
                    break;

                case 319010:
                    _str = DefConst.DefString.defaultStr0689;
                    break;

                default:
                    _str = DefConst.DefString.ErrorCode + result;
                    break;
            }
            
            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
            new string[] { DefConst.DefString.Confirm },
            new ProcMessageBox.CB_messageBoxBtn(afterClick), null);
            return;
        }

        MainBaseBehaviour.procMgr.ShowMsgBox(null, DefConst.DefString.defaultStr0691,
                new string[] { DefConst.DefString.Confirm },
                new ProcMessageBox.CB_messageBoxBtn(afterClick), null);
    }

    /// <summary>
    /// The button id argument is not used, so every button press produces the same notification.
    /// </summary>
    void afterClick(DefConst.MsgBoxBtnID id = DefConst.MsgBoxBtnID.BTN1)
    {
        eSubjectKind enumValue = eSubjectKind.SEND_FRIEND_INVITATION;

        ArrayList objectList = new ArrayList();
        objectList.Add(result);
        SubjectNotify(enumValue, objectList);
    }
}
