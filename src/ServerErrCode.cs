using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// The server's report that it could not serve a command: {"status": error code, "msg": text}.
/// Screens waiting on it get ServiceError_code [code, text]; the error also goes to the network
/// error handler, which offers a new login.
/// </summary>
public class ServerErrCode : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        string msg = (string)obj["msg"];

        SubjectNotify((eSubjectKind)eSubjectKind_Shared.ServiceError_code, new ArrayList() { status, msg });
        MainBaseBehaviour.netMgr.ReportNetworkError(NetErrorType.ON_NET_REPLY_ERROR, string.Format("code={0}, {1}", status, msg));
    }
}
