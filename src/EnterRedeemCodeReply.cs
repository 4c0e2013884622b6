using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to EnterRedeemCode: the reward of the code (itemId, itemAmount, itemParam1, itemParam2,
/// itemData, systemNoticeSent) or an error status. Notifies EnterRedeemCodeReply [the answer].
/// </summary>
public class EnterRedeemCodeReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        SubjectNotify((eSubjectKind)eSubjectKind_Shared.EnterRedeemCodeReply, new ArrayList() { obj });
    }
}
