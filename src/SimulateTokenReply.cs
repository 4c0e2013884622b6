using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to SimulateToken (a test account name): the login session to send with Login, in
/// "session". Notifies SimulateToken_gotLoginToken [session].
/// </summary>
public class SimulateTokenReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            MainBaseBehaviour.netMgr.ReportNetworkError(NetErrorType.ON_NET_REPLY_ERROR, string.Format("SimulateToken, status={0}", status));
            return;
        }

        string session = (string)obj["session"];
        SubjectNotify((eSubjectKind)eSubjectKind_Shared.SimulateToken_gotLoginToken, new ArrayList() { session });
    }
}
