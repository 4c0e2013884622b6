using UnityEngine;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to VerifyDesignVersion: a status other than 0 means the design files differ from the
/// server's; the answer is logged as a warning then.
/// </summary>
public class VerifyDesignVersionReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        int status = (int)obj["status"];
        if (status != 0)
        {
            Debug.LogWarning(string.Format("VerifyDesignVersionReply::OnNetReply - design version differs: {0}", obj.ToJson()));
        }
    }
}
