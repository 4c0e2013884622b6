using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to RequestHashedAccountId and RequestHashedAccountIdBySns: the account to log in with,
/// "accountId" and "playerId". Notifies RequestHashedAccountIdReply [accountId, playerId].
/// </summary>
public class RequestHashedAccountIdReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            MainBaseBehaviour.netMgr.ReportNetworkError(NetErrorType.ON_NET_REPLY_ERROR, string.Format("RequestHashedAccountId, status={0}", status));
            return;
        }

        string accountId = (string)obj["accountId"];
        string playerId = (string)obj["playerId"];
        SubjectNotify((eSubjectKind)eSubjectKind_Shared.RequestHashedAccountIdReply, new ArrayList() { accountId, playerId });
    }
}
