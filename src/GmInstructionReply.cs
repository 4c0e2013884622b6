using UnityEngine;
using LitJson;
using EldaTor;

/// <summary>
/// Answer to a GM instruction: logged as it came.
/// </summary>
public class GmInstructionReply : NetReplyBase
{
    public override void OnNetReply(JsonData obj)
    {
        Debug.Log(string.Format("GmInstructionReply::OnNetReply {0}", obj.ToJson()));
    }
}
