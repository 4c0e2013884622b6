using UnityEngine;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to GetWebviewUjToken: the "token" that opens the deposit web page through UJPlugin.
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
        UJPlugin.Instance.OpenWebView((string)obj["token"]);
    }
}
