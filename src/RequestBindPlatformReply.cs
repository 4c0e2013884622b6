using System.Collections;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to RequestBindPlatform. Notifies END_REPLY [status] and, when the binding succeeded
/// (status 0), [status, accountId, playerId, platformId, isGameRestart]; the bound account becomes
/// the one saved for the next login.
/// </summary>
public class RequestBindPlatformReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        ArrayList args = new ArrayList() { status };
        if (status == 0)
        {
            string accountId = (string)obj["accountId"];
            string playerId = (string)obj["playerId"];
            LoginManager.SaveInfoForLogin(accountId, playerId);

            args.Add(accountId);
            args.Add(playerId);
            args.Add((int)obj["platformId"]);
            args.Add((int)obj["isGameRestart"]);
        }
        SubjectNotify((eSubjectKind)NetReplyCollect.eKind.END_REPLY, args);
    }
}
