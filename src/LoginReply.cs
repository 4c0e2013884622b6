using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to Login and LoginByHashedAccountId: the connection's "session" and "passkey", which every
/// later command carries. Notifies OnLoginReply [session, passkey].
/// </summary>
public class LoginReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            MainBaseBehaviour.netMgr.ReportNetworkError(NetErrorType.ON_NET_REPLY_ERROR, string.Format("Login, status={0}", status));
            return;
        }

        string session = (string)obj["session"];
        int passkey = (int)obj["passkey"];
        LoginManager.network_agent.SetConnSession(session);
        LoginManager.network_agent.SetConnPasskey(passkey);

        SubjectNotify((eSubjectKind)eSubjectKind_Shared.OnLoginReply, new ArrayList() { session, passkey });
    }
}
