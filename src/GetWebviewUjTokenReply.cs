using UnityEngine;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to GetWebviewUjToken: the "token" that opens the deposit web page. This build has no
/// web view to open (see UJPlugin), so the token is only logged.
/// </summary>
public class GetWebviewUjTokenReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            Debug.LogWarning(string.Format("GetWebviewUjTokenReply::OnNetReply - status:{0}", status));
            return;
        }
        Debug.Log(string.Format("GetWebviewUjTokenReply::OnNetReply - token:{0}", (string)obj["token"]));
    }
}
